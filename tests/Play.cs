using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host in this process in a folder of its own, as a new user would, and types commands.
/// </summary>
sealed class Play
{
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    public readonly Host Host;
    public readonly string Folder;

    public Play(string folder = null)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory().FullName;
        Host = new Host(Folder, output, errors, TextWriter.Null);
    }

    /// <summary>A fresh folder whose saved prefs hold these lines.</summary>
    public static Play With(params string[] prefs)
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllLines(Path.Combine(folder, "playerprefs.txt"), prefs);
        return new Play(folder);
    }

    /// <summary>Carries out the commands and returns what they printed.</summary>
    public string Do(params string[] lines)
    {
        var from = output.GetStringBuilder().Length;
        foreach (var line in lines) Host.Execute(line);
        return output.ToString().Substring(from);
    }

    public string Errors => errors.ToString();
    public GameObject this[string name] => Host.Find(name);
    public T Get<T>(string name) => this[name].GetComponent<T>();
    public bool Active(string name) => this[name].activeInHierarchy;
    public string Text(string name) => Get<Text>(name).text;
    public GameObject[] Clones => Player.Objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();

    /// <summary>Chooses the city in the menu and waits for GamePlay; with intro, also for the driver's intro.</summary>
    public Play Level(int city = 2, bool intro = true)
    {
        Do($"click LevelSelection.onClickLevel {city}", "click LevelSelection.OnClickNext", "wait 4.1");
        if (intro) Do("wait 10");
        return this;
    }

    /// <summary>Parks at the start stop, takes route 1 and waits until the passengers are seated.</summary>
    public Play Board(int city = 2)
    {
        Do($"move Bus Start{city} 0 0 5", "wait 0.2", "click LevelSelection.OnClickSelect 1", "wait 21");
        return this;
    }

    /// <summary>Serves both mid stops of route 1, waiting for each panel and continuing.</summary>
    public Play Mids(int city = 2)
    {
        for (int stop = 1; stop <= 2; stop++)
            Do($"move Bus Mid{city}-1-{stop} 0 0 5", "wait 11", "click GameManager.OnClickContinue");
        return this;
    }
}
