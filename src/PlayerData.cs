using UnityEngine;

public class PlayerData : MonoBehaviour
{
   public string Buttcheek;
   public int storyStage;

   public PlayerData(NameController player)
   {
    Buttcheek = player.name;
    storyStage = player.playerStage;
   }
}
