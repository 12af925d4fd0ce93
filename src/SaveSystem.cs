/*
 * Writes and reads a single PlayerData record with BinaryFormatter at a fixed file under
 * Application.persistentDataPath.
 */
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;



public class SaveSystem : MonoBehaviour
{
   public static void SavePlayer(NameController player)
   {
    BinaryFormatter formatter = new BinaryFormatter();
    // FileMode.Create replaces any earlier save, so only the latest record is kept.
    string path = Application.persistentDataPath + "/player.plr";
    using FileStream stream = new FileStream(path, FileMode.Create);

    PlayerData data = new PlayerData(player);


    formatter.Serialize(stream, data);
    stream.Close();
   }


    public static PlayerData LoadPlayer()
    {
        string path = Application.persistentDataPath + "/player.plr";
        // A missing file logs an error and returns null, which NameController.LoadPlayer checks
        // for.
        if(File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new PlayerDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            // The as cast yields null if the deserialized root is not a PlayerData.
            PlayerData data = formatter.Deserialize(stream) as PlayerData;
            stream.Close(); 

            return data; 
        }

        else
        {
            Debug.LogError("Save File not found in" + path);
            return null;
        }
    }

    /// <summary>
    /// Resolves only PlayerData's full type name; any other type name in the stream throws a
    /// SerializationException, which LoadPlayer does not catch.
    /// </summary>
    private sealed class PlayerDataBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            if(typeName == typeof(PlayerData).FullName)
            {
                return typeof(PlayerData);
            }

            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

}
