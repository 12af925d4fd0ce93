/*
 * Drives a click-through dialogue box. StartDialogue grants at most one item flag on the GameLayer
 * object's ItemManager, loads the Dialogue's speaker, portrait and sentences into a queue, and
 * shows the first sentence. Update then advances one sentence per click or new touch while
 * startedDia is true. A sentence containing an OpenLetter1 to OpenLetter8 marker shows the
 * matching Letters entry instead of text and hides the box, and the next ordinary sentence hides
 * that letter again. When the queue runs out, the box closes, and input stops being read half a
 * second later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class DiaManager : MonoBehaviour
{
    public TextMeshProUGUI diaText;
    public TextMeshProUGUI nameText;

    public Image SpeakerImage;

    public GameObject DiaBox;
    public Queue<string> sentences;

    public bool startedDia;

    public Dialogue diaScript;

    public int letter;

    public GameObject[] Letters;

    void Start()
    {
        DiaBox.SetActive(false);
        startedDia = false;
        sentences = new Queue<string>();
    }

    void Update()
    {
        if (startedDia)
        {
            // GetMouseButtonDown and the Began phase fire once per press, so holding the button or
            // finger does not skip sentences.
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                DisplayNextSentence();
            }
        }
    }

    public void StartDialogue(Dialogue dia)
    {
        diaScript = dia;

        // The else-if chain grants at most one item per call, the lowest index set.
        if (dia.items[0] == true)
        {
            // The leading slash makes Find search from the scene root, so a top-level object named
            // GameLayer with an ItemManager must exist.
            transform.Find("/GameLayer").GetComponent<ItemManager>().hasKey = true;
            Debug.Log("Got the key!");
        }
        else if (dia.items[1] == true)
        {
            transform.Find("/GameLayer").GetComponent<ItemManager>().hasJournal = true;
            Debug.Log("Got the Journal!");
        }
        else if (dia.items[2] == true)
        {
            transform.Find("/GameLayer").GetComponent<ItemManager>().hasChem = true;
            Debug.Log("Got the Chemicals!");
        }
        else if (dia.items[3] == true)
        {
            transform.Find("/GameLayer").GetComponent<ItemManager>().hasCombo = true;
            Debug.Log("Got the Locker Combination!");
        }
        else if (dia.items[4] == true)
        {
            transform.Find("/GameLayer").GetComponent<ItemManager>().hasPicture = true;
            Debug.Log("Got the Ripped Picture!");
        }
        else if (dia.items[5] == true)
        {
            transform.Find("/GameLayer").GetComponent<ItemManager>().hasFriendsReport = true;
            Debug.Log("Got the Friend's Report!");
        }

        startedDia = true;

        // Clearing first keeps sentences left from an unfinished conversation from trailing after
        // the new ones.
        sentences.Clear();

        DiaBox.SetActive(true);

        SpeakerImage.sprite = dia.character;

        nameText.text = dia.speakName;

        foreach (string sentence in dia.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();

            return;
        }

        string sentence = sentences.Dequeue();

        // Each marker check returns early, so a sentence holding a marker is never shown as text,
        // and only the first matching marker in this order counts. The letter stays open until the
        // next click.
        if (sentence.Contains("OpenLetter1"))
        {
            letter = 0;

            Letters[letter].SetActive(true);

            DiaBox.SetActive(false);

            return;
        }
        if (sentence.Contains("OpenLetter2"))
        {
            letter = 1;

            Letters[letter].SetActive(true);

            DiaBox.SetActive(false);

            return;
        }
        if (sentence.Contains("OpenLetter3"))
        {
            letter = 2;

            Letters[letter].SetActive(true);

            DiaBox.SetActive(false);

            return;
        }
        if (sentence.Contains("OpenLetter4"))
        {
            letter = 3;

            Letters[letter].SetActive(true);

            DiaBox.SetActive(false);

            return;
        }
        if (sentence.Contains("OpenLetter5"))
        {
            letter = 4;

            Letters[letter].SetActive(true);

            DiaBox.SetActive(false);

            return;
        }
        if (sentence.Contains("OpenLetter6"))
        {
            letter = 5;

            Letters[letter].SetActive(true);

            DiaBox.SetActive(false);

            return;
        }
        if (sentence.Contains("OpenLetter7"))
        {
            letter = 6;

            Letters[letter].SetActive(true);

            DiaBox.SetActive(false);

            return;
        }
        if (sentence.Contains("OpenLetter8"))
        {
            letter = 7;

            Letters[letter].SetActive(true);

            DiaBox.SetActive(false);

            return;
        }
        else
        {
            // letter still holds the index of the last opened letter, or 0 if none was opened yet,
            // so this hides that entry.
            Letters[letter].SetActive(false);

            DiaBox.SetActive(true);

            diaText.text = sentence;
        }
    }

    public void EndDialogue()
    {
        StartCoroutine(EndDia());
    }

    private IEnumerator EndDia()
    {
        DiaBox.SetActive(false);
        // startedDia stays true during this wait, so a click here calls DisplayNextSentence on the
        // empty queue and starts EndDia again.
        yield return new WaitForSeconds(0.5f);
        startedDia = false;
    }
}
