using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example anew in the main menu and drives it with the player's commands. The steps of
/// the story are methods, each starting where the one before leaves the player.
/// </summary>
public abstract class Playthrough
{
    private readonly Commands game;

    protected Playthrough()
    {
        PlayerPrefs.DeleteAll();
        game = new Commands();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) game.Run(line);
    }

    protected static string Screen => Engine.Screen();
    protected static StoryManager Story => StoryManager.Instance;
    protected static float PlayerX => PlayerControl.Instance.transform.position.x;
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static bool Enabled(string name) => GameObject.Find(name).GetComponent<BoxCollider2D>().enabled;

    /// <summary>Space until the dialogue panel closes.</summary>
    protected void Finish()
    {
        for (int i = 0; i < 60 && Shown("DialoguePanel"); i++) Run("press space");
    }

    /// <summary>E, and the first line typed to its end.</summary>
    protected string Talk()
    {
        Run("press e", "press space");
        return GameObject.Find("DialogueText")?.GetComponent<TMPro.TextMeshProUGUI>().text;
    }

    protected void Arrive() => Run("click start", "wait 14", "click continue", "wait 11");

    /// <summary>8 units to the right, to the next villager, and a whole talk.</summary>
    protected void TalkToNext()
    {
        Run("hold d 2", "press e");
        Finish();
    }

    protected void MeetAll()
    {
        Arrive();
        TalkToNext();
        TalkToNext();
        TalkToNext();
    }

    /// <summary>From Melody past the tower thought into the tower.</summary>
    protected void EnterTower()
    {
        Run("hold d 2.5");
        Finish();
        Run("hold d 2", "press e", "wait 2.5");
        Finish();
        Run("wait 7");
    }

    protected void TakePaper()
    {
        Run("hold d 1", "press e", "wait 3");
        Finish();
        Run("wait 0.2");
        Finish();
        Run("press r", "wait 1");
    }

    /// <summary>Out of the tower and back along the street to Bolt.</summary>
    protected void GetGear()
    {
        Run("hold a 1.5", "press e", "wait 3", "hold a 7", "press e");
        Finish();
        Run("wait 8");
        Finish();
    }

    protected void GetPipe()
    {
        TalkToNext();
        Run("wait 7");
        Finish();
    }

    /// <summary>Past the dictaphone thought to the home's door, then to the bed.</summary>
    protected void GoHomeAndSleep()
    {
        Run("hold a 7.5");
        Finish();
        Run("hold a 7", "press e", "wait 3", "hold d 1", "press e", "wait 9");
        Finish();
    }

    protected void FindDictaphone()
    {
        Run("hold d 1.5", "press e", "wait 5");
        Finish();
    }

    protected void Record()
    {
        Run("hold a 3", "press e", "wait 3", "hold d 7", "press e");
        Finish();
        Run("wait 11");
        Finish();
    }

    /// <summary>Past the thought about helping Hope, into the tower and the three repairs.</summary>
    protected void Repair()
    {
        Run("hold d 4");
        Finish();
        Run("hold d 3", "press e", "wait 2.5");
        Finish();
        Run("wait 7", "hold d 2", "press e", "hold d 1", "press e", "hold d 1.2", "press e");
    }

    /// <summary>The sheet, the gear and the pipe, and Melody asked for music.</summary>
    protected void PlayToMusicRequest()
    {
        MeetAll();
        EnterTower();
        TakePaper();
        GetGear();
        GetPipe();
        TalkToNext();
    }

    protected void PlayToRepairs()
    {
        PlayToMusicRequest();
        GoHomeAndSleep();
        FindDictaphone();
        Record();
    }
}
