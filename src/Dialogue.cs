using UnityEngine;

[System.Serializable]
public class Dialogue : MonoBehaviour
{
    public string speakName;
    public bool[] items = new bool[6];

    public string[] sentences;

    public Sprite character;

    void Start()
    {
    }

    void Update()
    {
        UpdateSpeakName();
    }

    /// <summary>
    /// The "playername" placeholder is swapped for IntroCutscene's playerName value; a root object
    /// named IntroCutscene must exist.
    /// </summary>
    private void UpdateSpeakName()
    {
        if (speakName == "playername")
        {
            speakName = transform.Find("/IntroCutscene").GetComponent<IntroCutscene>().playerName;
        }
    }
}
