using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The engine is one static world, so the tests that drive it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One player's device: a data folder, the server stand-in, and the program started on it.</summary>
public sealed class Session
{
    static int port;
    public readonly string Folder = Directory.CreateTempSubdirectory("wordgame").FullName;
    public StringWriter Output;

    public Session()
    {
        if (port == 0)
        {
            port = WordServer.Start(0);
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
            Scenes.Register();
        }
    }

    /// <summary>Starts the program as its user would, with the menu scene.</summary>
    public Session Start()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        Engine.Reset();
        PlayerData.data = null;
        GameData.GAME_blanksEnabled = false; // a new start has its statics fresh
        Output = new StringWriter();
        Console.SetOut(Output);
        Engine.Load("menue");
        Engine.Run(0.1f);
        return this;
    }

    /// <summary>A first start that registers the player through the dialogs, then the menu.</summary>
    public Session Register(string nick = "Anna", string lang = "EN")
    {
        Start();
        Engine.Run(0.5f);
        Do("click " + lang, "type " + nick, "click ok", "click female", "wait 1");
        return this;
    }

    /// <summary>Turns blanks on in level 1 and goes back to the main menu; they stay on in stages and timed.</summary>
    public Session BlanksOn()
    {
        Do("click beginner", "click level1", "wait 2.5", "click blanksOn", "click saveExit", "wait 1", "click back");
        return this;
    }

    public void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(command);
            Engine.Run(0.1f);
        }
    }

    /// <summary>Types a word on the tiles and enters it.</summary>
    public void Enter(string word) => Do("type " + word, "click enter", "wait 0.1");

    public static string Text(string name) => Active(name).GetComponent<UnityEngine.UI.Text>().text;

    public static GameObject Active(string name) => Program.ActiveObjects().FirstOrDefault(go => go.name == name);

    public static T Find<T>() where T : Component => Program.ActiveObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
}
