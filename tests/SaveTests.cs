/*
 * Saves and loads the player name through the host's button command, with
 * Application.persistentDataPath pointed at a fresh temporary folder. xUnit makes a new instance
 * for each test, so the field initializers keep the real path and error writer, the constructor
 * redirects the path and starts the host, and Dispose restores both and deletes the folder.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>Save and load, with the save folder pointed at a temporary one.</summary>
public class SaveTests : IDisposable
{
    private string folder = Directory.CreateTempSubdirectory().FullName;
    private string dataPath = Application.persistentDataPath;
    private TextWriter error = Console.Error;

    public SaveTests()
    {
        Application.persistentDataPath = folder;
        Host.Start();
    }

    public void Dispose()
    {
        Application.persistentDataPath = dataPath;
        Console.SetError(error);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void SavedNameComesBackOnLoad()
    {
        JobTests.Play("button KeyPress J", "button KeyPress O", "button SetName", "button SavePlayer");
        Assert.True(File.Exists(Path.Combine(folder, "player.plr")));

        // Cleared so that only the load can bring the name back.
        NameController.PlayerName = null;
        JobTests.Play("button LoadPlayer");
        Assert.Equal("JO", NameController.PlayerName);
    }

    [Fact]
    public void LoadWithNoFileOrAnotherTypeLogsAnErrorAndChangesNothing()
    {
        StringWriter errors = new StringWriter();
        // Debug.LogError writes to Console.Error, which is captured here.
        Console.SetError(errors);
        NameController.PlayerName = "KEPT";
        JobTests.Play("button LoadPlayer");
        Assert.Contains("Save File not found", errors.ToString());

        using (FileStream stream = File.Create(Path.Combine(folder, "player.plr")))
        {
            // A save file holding another serialized type.
            new BinaryFormatter().Serialize(stream, new Version(1, 2));
        }
        JobTests.Play("button LoadPlayer");
        Assert.Contains("Unexpected type in save file: System.Version", errors.ToString());
        Assert.Equal("KEPT", NameController.PlayerName);
        // Opening the file for exclusive read-write throws if the failed load left a stream open
        // on it.
        File.Open(Path.Combine(folder, "player.plr"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
    }
}
