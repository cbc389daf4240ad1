/*
 * Checks game rules by driving a playthrough through the input commands passed to Run and the
 * helper steps inherited from Playthrough. Each test then asserts on the dialogue text returned by
 * Talk, the counters and flags in Story, the Screen text, and component state found in the scene.
 * The order of helper calls in each test follows the story order the game needs, such as arriving,
 * meeting characters, entering the tower, then sleeping.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the game's features rest on.</summary>
public class RuleTests : Playthrough
{
    private static readonly string[] melodySmallTalk = { "Что-то сказал?", "М-м-м *играет*" };

    [Fact]
    public void EDuringADialogueNeitherRestartsNorConsumesIt()
    {
        Arrive();
        Run("hold d 2");
        Assert.Equal("Вы открыты?", Talk());
        // Pressing e mid-dialogue must not restart it: the first-talk counter stays at 1 and the
        // greeting line is still on screen.
        Run("press space", "press space", "press e");
        Assert.Equal(1, Story.howManyFirstTalks);
        Assert.Contains("text   DialogueText: Здарова, пацан!", Screen);
        Finish();
        Assert.Contains(Talk(), new[] { "Тебе что-то нужно?", "Что-то приглянулось?" });
        Assert.Equal(1, Story.howManyFirstTalks);
    }

    [Fact]
    public void SmallTalkPicksEitherDialogueAtRandom()
    {
        Arrive();
        Run("hold d 2", "press e");
        Finish();
        var seen = new HashSet<string>();
        // The loop stops at 30 talks or once both lines are seen, so the test fails only if one
        // line never appears in 30 random picks.
        for (int i = 0; i < 30 && seen.Count < 2; i++)
        {
            seen.Add(Talk());
            Finish();
        }
        Assert.Equal(new[] { "Тебе что-то нужно?", "Что-то приглянулось?" }.OrderBy(t => t), seen.OrderBy(t => t));
    }

    [Fact]
    public void MelodyAsksForMusicOnceAndMissesTheDictaphoneOnce()
    {
        PlayToMusicRequest();
        Assert.Contains(Talk(), melodySmallTalk);
        Finish();
        GoHomeAndSleep();
        Run("hold a 1.5", "press e", "wait 3", "hold d 7");
        Assert.Equal("Готова записать музыку?", Talk());
        Finish();
        Assert.Contains(Talk(), melodySmallTalk);
    }

    [Fact]
    public void PaperToggleIsRefusedWithoutTheSheetInADialogueAndMidFade()
    {
        Arrive();
        // R pressed before the sheet is taken must leave it hidden.
        Run("press r", "wait 1");
        Assert.False(Shown("InstructionSheet"));
        TalkToNext();
        TalkToNext();
        TalkToNext();
        EnterTower();
        Run("hold d 1", "press e", "wait 3", "press r", "wait 1");
        Assert.True(Shown("InstructionSheet"));
        Finish();
        Run("wait 0.2");
        Finish();
        // Two R presses 0.3 s apart right after the dialogue ends must leave the sheet closed and
        // isPaperOpen false.
        Run("press r", "wait 0.3", "press r", "wait 1");
        Assert.False(Shown("InstructionSheet"));
        Assert.False(PlayerControl.Instance.isPaperOpen);
    }

    [Fact]
    public void VolumeAtZeroIsMinus80Decibels()
    {
        Run("click settings", "slider master 0");
        AudioManager.Instance.audioMixer.GetFloat("MasterParameter", out float db);
        // A master slider at 0 gives -80 dB, and the mixer still holds that value after leaving
        // the menu with start.
        Assert.Equal(-80f, db);
        Run("click close", "click start");
        AudioManager.Instance.audioMixer.GetFloat("MasterParameter", out db);
        Assert.Equal(-80f, db);
    }

    [Fact]
    public void HandoversWithoutTheirClosingTalksStillFreeThePlayer()
    {
        MeetAll();
        // Setting these closing dialogues to null removes the talks, yet the story must still
        // finish with no dialogue left active.
        GameObject.Find("Bolt").GetComponent<BoltDialogueHolder>().needGearPart2 = null;
        GameObject.Find("Lucy").GetComponent<LucyDialogueHolder>().needPipePart2 = null;
        GameObject.Find("Melody").GetComponent<MelodyDialogueHolder>().needMusciPart3 = null;
        EnterTower();
        TakePaper();
        GetGear();
        GetPipe();
        TalkToNext();
        GoHomeAndSleep();
        FindDictaphone();
        Record();
        Assert.True(Story.isHaveEverything);
        Assert.False(DialogueSystem.Instance.isDialogueActive);
    }
}
