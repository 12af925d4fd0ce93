/*
 * Keeps the player's name in a static field shared across objects and saves or reloads it through
 * SaveSystem; loading restores only the name.
 */
using UnityEngine;
using TMPro;

public class NameController : MonoBehaviour
{

    public static string PlayerName;
    public int playerStage;
    public TextMeshProUGUI textName;





    void Update()
    {

    }

    void Start()
    {

    }


    public void SavePlayer()
    {
        SaveSystem.SavePlayer(this);
    }

    public void LoadPlayer()
    {
        PlayerData data = SaveSystem.LoadPlayer();

        if(data != null)
        {
            PlayerName = data.Buttcheek;
        }
    }

}
