/*
 * Serializable save record of NameController's static name and the given controller's playerStage.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
   public string Buttcheek;
   public int storyStage;

   public PlayerData(NameController player)
   {
    Buttcheek = NameController.PlayerName;
    storyStage = player.playerStage;
   }
}
