using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run of the game through the Player's scenes and commands.
public abstract class GameTest
{
    static readonly Lazy<string> server = new Lazy<string>(() =>
    {
        var app = ProfileServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
        app.Start();
        // Kestrel names the port https, for the TLS after CONNECT; the proxy itself is asked over plain http.
        return app.Urls.First().Replace("https://", "http://");
    });

    protected GameTest()
    {
        Host.Start();
        Engine.Reset();
        UseProxy(server.Value);
    }

    // The https_proxy setting that points the game's profile host at the stand-in server.
    protected static void UseProxy(string url) => HttpClient.DefaultProxy = new WebProxy(url);

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Host.Run));

    protected static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

    protected static string Text(string path) => Get<Text>(path).text;

    protected static bool Active(string path) => Host.Find(path) is GameObject go && go.activeInHierarchy;

    // MainMenu with its profile, as a new player finds it; ProfileQuery's first call takes this profile.
    protected static void MainMenu()
    {
        Run("scene TitleScreen", "scene MainMenu");
        ProfileQuery.playerProfile = Profile.profile;
    }

    protected const string Puzzle = "Canvas/CipherBackground/";

    // Through the freeplay instructions to a new cipher of the given settings.
    protected static void CreateCipher(params string[] settings)
    {
        Run("wait 0.6", "click Canvas/DialogueBox/Continue", "click Canvas/DialogueBox/Continue");
        Run(settings.Select(s => "click Canvas/CreateCipherMenu/" + s).ToArray());
        Run("click Canvas/CreateCipherMenu/CreateCipher", "click Canvas/DialogueBox/Continue");
    }

    protected static int Spin(string button)
    {
        Run("click Canvas/CipherDisk/" + button, "wait 2.5", "click " + Puzzle + "LetterPanel", "wait 0.1");
        return int.Parse(Text("Canvas/CipherDisk/Key"));
    }

    protected static string Word(string panel)
    {
        Transform slots = Host.Find(Puzzle + panel).transform;
        return string.Concat(Enumerable.Range(0, slots.childCount).Select(i => slots.GetChild(i).GetComponentInChildren<Text>().text));
    }

    protected static string Shift(string word, int key) => string.Concat(word.Select(c => (char)('A' + (c - 'A' + key) % 26)));

    protected static void Place(string letterPanel, string answerPanel, string letters)
    {
        for (int i = 0; i < letters.Length; i++)
        {
            Run("drag Canvas/" + letterPanel + "/" + letters[i] + "/Block(Clone) " + Puzzle + answerPanel + "/#" + i);
        }
    }

    protected static void CreateAccount(string name, string password)
    {
        Run("type Canvas/LoginBackground/Username " + name, "type Canvas/LoginBackground/Password " + password, "click Canvas/LoginBackground/CreateAccount");
    }
}
