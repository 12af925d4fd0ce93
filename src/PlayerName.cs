/*
 * Builds the player's name from on-screen letter buttons and hands it to the story. KeyPress
 * appends an uppercase letter or removes the last one, and Update copies the growing string into
 * the label every frame. SetName then passes the result to IntroCutscene and to the static
 * NameController.PlayerName and swaps the name screen for the story screen.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PlayerName : MonoBehaviour
{
    /// <summary>
    /// Starts empty, so the name can hold only the uppercase letters A to Z that KeyPress adds.
    /// </summary>
    public string nameOfPlayer = "";
    public string playerName;
    public string currentChar;


    public TextMeshProUGUI playername;
    public TMP_InputField inputText;
    
    public IntroCutscene IC;

    public GameObject NameScene;
    public GameObject storyScreen;

    
    /// <summary>
    /// Tracks the name's length: it goes up by one per letter and down only when Backspace actually
    /// removes a character.
    /// </summary>
    public int keyIndex;




    // Start is called before the first frame update
    void Start()
    {
        keyIndex = 0;
    }


    void Update(){
        playername.text = nameOfPlayer;
    }

    /// <summary>
    /// Takes a key label from a button. Each letter case appends that letter and records it in
    /// currentChar, and any unmatched string is ignored. For example, pressing A, B, Backspace, C
    /// leaves AC with keyIndex at 2.
    /// </summary>
    public void KeyPress(string key){
        switch(key){
        case "A":
            currentChar = "A";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "B":
            currentChar = "B";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "C":
            currentChar = "C";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "D":
            currentChar = "D";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "E":
            currentChar = "E";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "F":
            currentChar = "F";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "G":
            currentChar = "G";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "H":
            currentChar = "H";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "I":
            currentChar = "I";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "J":
            currentChar = "J";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "K":
            currentChar = "K";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "L":
            currentChar = "L";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "M":
            currentChar = "M";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "N":
            currentChar = "N";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "O":
            currentChar = "O";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "P":
            currentChar = "P";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "Q":
            currentChar = "Q";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "R":
            currentChar = "R";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "S":
            currentChar = "S";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "T":
            currentChar = "T";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "U":
            currentChar = "U";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "V":
            currentChar = "V";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "W":
            currentChar = "W";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "X":
            currentChar = "X";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "Y":
            currentChar = "Y";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "Z":
            currentChar = "Z";
            nameOfPlayer += currentChar;
            keyIndex++;

        break;
        case "Backspace":
            // The guard keeps Backspace on an empty name from calling Remove with index -1, which
            // would throw.
            if(nameOfPlayer.Length > 0){
                nameOfPlayer = nameOfPlayer.Remove(nameOfPlayer.Length -1, 1);
                keyIndex-= 1;
            }
        break;


    
        }

        
    }

    /// <summary>
    /// Copies the name to both consumers without checking its length, so an empty name is accepted.
    /// IntroCutscene starts its intro on the first frame its own NameScene is inactive, so when
    /// both fields refer to the same object, hiding it here starts the story on the next Update.
    /// </summary>
    public void SetName(){
        IC.playerName = nameOfPlayer;
        NameController.PlayerName = nameOfPlayer;
        NameScene.SetActive(false);
        storyScreen.SetActive(true);
    }

    
}
