/*
 * Holds the collected-item flags and, each frame, derives two ending flags from them: Ending1Items
 * needs the first five items, and Ending2Items also needs the friend's report.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public bool hasKey;
    public bool hasJournal;
    public bool hasChem;
    public bool hasCombo;
    public bool hasPicture;
    public bool hasFriendsReport;

    public bool Ending1Items;
    public bool Ending2Items;
    void Start()
    {
    }

    void Update()
    {
        // Neither ending flag is cleared here, so once set it stays set.
        if (hasKey == true && hasJournal == true && hasChem == true && hasCombo == true && hasPicture == true)
        {
            Ending1Items = true;
        }

        if (hasKey == true && hasJournal == true && hasChem == true && hasCombo == true && hasPicture == true && hasFriendsReport == true)
        {
            Ending2Items = true;
        }
    }
}
