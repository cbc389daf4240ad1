/*
 * Plays the game one feature per test, as a player would. Each test builds up state with Run steps
 * such as click, wait, hold and press, and with shared helpers like Arrive, TalkToNext, EnterTower
 * or PlayToRepairs. It then checks the Screen printout, the Shown and Enabled lookups and the
 * static story flags. The seconds given to wait and hold are what let typing, fades, timers and
 * animations finish before a check. Screen lines start with a kind such as audio, text, image or
 * sprite, followed by the object's name and its value.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test for each thing the game does, played as a player would.</summary>
public class FeatureTests : Playthrough
{
    [Fact]
    public void MainMenuButtonsAndSettings()
    {
        Assert.Contains("Начать игру", Screen);
        Assert.Contains("audio  MenuMusic: menu_theme -> Music", Screen);
        Assert.False(Shown("Settings"));
        Run("click settings");
        Assert.True(Shown("Settings") && Shown("SettingsBG"));
        Run("click about");
        // The about button sets the trForAuthor bool on the Settings animator and plays the click
        // sound.
        Assert.True(GameObject.Find("Settings").GetComponent<Animator>().GetBool("trForAuthor"));
        Assert.Contains("audio  ClickSound: click", Screen);
        Run("click close");
        Assert.False(Shown("SettingsBG"));
        bool quit = false;
        Action onQuit = () => quit = true;
        // Application.quitting is static, so the handler is removed right after the click to keep
        // it from firing in later tests.
        Application.quitting += onQuit;
        Run("click quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
        Run("click start");
        Assert.True(Shown("Player"));
        Assert.False(Shown("MainMenu"));
    }

    [Fact]
    public void VolumeSlidersAreAppliedAndSaved()
    {
        Run("click settings", "slider music 0.5");
        Assert.True(AudioManager.Instance.audioMixer.GetFloat("MusicParameter", out float db));
        // -6.02 dB is 20 × log10(0.5), the decibel level for a slider value of 0.5, and the
        // tolerance of 0.01 covers float rounding.
        Assert.Equal(-6.02f, db, 0.01f);
        // The preference keeps the linear slider value under the same key as the mixer parameter.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicParameter"));

        // A fresh Commands must restore both the mixer level and the slider position from the
        // saved preference.
        new Commands();
        AudioManager.Instance.audioMixer.GetFloat("MusicParameter", out db);
        Assert.Equal(-6.02f, db, 0.01f);
        Run("click settings");
        Assert.Contains("slider MusicSlider: 0.5", Screen);
    }

    [Fact]
    public void OpeningCaptionWillAndArrival()
    {
        // The caption is on screen 1.5 s after start, and the continue button is up by 14 s (1.5 +
        // 12.5).
        Run("click start", "wait 1.5");
        Assert.Contains("Один день из жизни Сэда", Screen);
        Run("wait 12.5");
        Assert.Contains("text   ContinueButton: Продолжить", Screen);
        // Holding d during the opening must not move the player, who stays at x 0.
        Run("hold d 1");
        Assert.Equal(0f, PlayerX, 0.01f);

        // Eleven seconds after continue, the will scene and its dialogue are over, the main theme
        // plays and the E hint is up. Four seconds later the hint is gone.
        Run("click continue", "wait 11");
        Assert.False(Shown("HopesWill"));
        Assert.False(DialogueSystem.Instance.isDialogueActive);
        Assert.Contains("audio  MainMusic: main_theme", Screen);
        Assert.Contains("PressEHint", Screen);
        Run("wait 4");
        Assert.DoesNotContain("PressEHint", Screen);
    }

    [Fact]
    public void WalkingJumpingAndFootsteps()
    {
        Arrive();
        Run("hold d 0.2");
        // Footsteps sound within 0.2 s of walking.
        Assert.Contains("audio  Footsteps: footstep", Screen);
        Run("hold d 1");
        // About 1.2 s of walking right from x 0 must end between 3 and 6.
        Assert.InRange(PlayerX, 3f, 6f);
        // The sprite faces by the sign of localScale.x: negative after moving right, positive
        // after moving left.
        Assert.True(GameObject.Find("PlayerSprite").transform.localScale.x < 0f);
        Run("hold a 0.5");
        Assert.True(GameObject.Find("PlayerSprite").transform.localScale.x > 0f);

        Run("hold w 0.15");
        // 0.15 s of holding w lifts the player above -2.5, and two seconds later gravity has set
        // them back on the ground at y -3.
        Assert.True(PlayerControl.Instance.transform.position.y > -2.5f);
        Run("wait 2");
        Assert.Equal(-3f, PlayerControl.Instance.transform.position.y, 0.01f);
    }

    [Fact]
    public void PauseStopsTheGameAndResumes()
    {
        Arrive();
        Run("press escape");
        Assert.True(GameManager.Instance.isPaused);
        // Pause sets timeScale to 0, so a second of holding d leaves the player at x 0. After
        // resume the same second carries them past x 2.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Пауза", Screen);
        Run("hold d 1");
        Assert.Equal(0f, PlayerX, 0.01f);

        Run("click resume", "hold d 1");
        Assert.False(GameManager.Instance.isPaused);
        Assert.False(Shown("PauseMenu"));
        Assert.True(PlayerX > 2f);
    }

    [Fact]
    public void EPromptShowsNearAThingAndEUsesIt()
    {
        Arrive();
        // Two seconds right brings the player near Bolt and shows the E prompt. A second back left
        // hides it, and E away from anyone opens no dialogue.
        Run("hold d 2", "wait 0.5");
        Assert.Contains("sprite BoltPrompt: E (1)", Screen);
        Run("hold a 1", "wait 0.5");
        Assert.DoesNotContain("BoltPrompt", Screen);
        Run("press e");
        Assert.False(Shown("DialoguePanel"));

        Run("hold d 1", "press e");
        Assert.True(Shown("DialoguePanel"));
    }

    [Fact]
    public void DialogueIsTypedAndAdvancedWithSpace()
    {
        Arrive();
        Run("hold d 2", "press e");
        // Right after E only the first letter is typed. The first space completes the line instead
        // of advancing, and a later space plus ten seconds reaches Bolt's reply.
        Assert.Contains("text   DialogueText: В", Screen);
        Assert.DoesNotContain("Вы открыты?", Screen);
        Run("press space");
        Assert.Contains("text   DialogueText: Вы открыты?", Screen);
        Run("press space", "wait 10");
        Assert.Contains("text   SpeakerName: БОЛТ", Screen);
        Assert.Contains("Здарова, пацан!", Screen);
        // Finishing the dialogue clears both the active flag and the player's isTalking animator
        // bool.
        Finish();
        Assert.False(DialogueSystem.Instance.isDialogueActive);
        Assert.False(PlayerControl.Instance.playerAnimator.GetBool("isTalking"));
    }

    [Fact]
    public void BoltMeetsSmallTalksAndGivesTheGear()
    {
        Arrive();
        Run("hold d 2");
        Assert.Equal("Вы открыты?", Talk());
        Finish();
        // The first talk counts one first meeting.
        Assert.Equal(1, Story.howManyFirstTalks);
        // Later talks pick one of two small-talk lines, so either is accepted.
        Assert.Contains(Talk(), new[] { "Тебе что-то нужно?", "Что-то приглянулось?" });
        Finish();
        TalkToNext();
        TalkToNext();
        EnterTower();
        TakePaper();

        // Once the paper is taken, Bolt hands over the gear: the icon switches to gear_have and
        // Bolt stays enabled, singing.
        GetGear();
        Assert.True(Story.haveGear);
        Assert.Contains("image  GearIcon: gear_have", Screen);
        Assert.True(Enabled("Bolt"));
        Assert.Contains("audio  BoltVoice: bolt_singing", Screen);
        Assert.Contains(Talk(), new[] { "Тебе что-то нужно?", "Что-то приглянулось?" });
    }

    [Fact]
    public void LucyMeetsSmallTalksAndGivesThePipe()
    {
        Arrive();
        TalkToNext();
        Run("hold d 2");
        Assert.Equal("Добрый день! Меня зовут Люси, чем я могу быть полезна?", Talk());
        Finish();
        Assert.Contains(Talk(), new[] { "Чего желаете?", "Нужна помощь?" });
        Finish();
        TalkToNext();
        EnterTower();
        TakePaper();
        GetGear();

        Run("hold d 2");
        Assert.Equal("Рада снова видеть тебя, дружок! Как твои дела?", Talk());
        Finish();
        // Lucy takes about seven seconds to find the pipe, and havePipe turns true only once that
        // line is finished.
        Run("wait 7");
        Assert.Contains("Нашла! Держи.", Screen);
        Assert.False(Story.havePipe);
        Finish();
        Assert.True(Story.havePipe);
        Assert.Contains("image  PipeIcon: pipe_have", Screen);
    }

    [Fact]
    public void MelodyMeetsSmallTalksAndAsksForARecording()
    {
        Arrive();
        TalkToNext();
        TalkToNext();
        Run("hold d 2");
        Assert.Equal("Что это за мелодия? Звучит знакомо.", Talk());
        Finish();
        Assert.Contains(Talk(), new[] { "Что-то сказал?", "М-м-м *играет*" });
        Finish();
        EnterTower();
        TakePaper();
        GetGear();
        GetPipe();

        // Melody's talk after the pipe is what shows the bed and the dictaphone monologue trigger.
        Assert.False(Shown("Bed"));
        Run("hold d 2");
        Assert.Equal("А, опять ты. Может хватит меня отвлекать?", Talk());
        Finish();
        Assert.True(Shown("Bed"));
        Assert.True(Shown("MonologueDictaphone"));
        Assert.Contains("audio  MelodyGuitar", Screen);
    }

    [Fact]
    public void ThreeFirstTalksOpenTheTowerPath()
    {
        Arrive();
        TalkToNext();
        TalkToNext();
        // Two first talks leave the tower path hidden, and the third shows it and enables the
        // go-to-tower monologue.
        Assert.Equal(2, Story.howManyFirstTalks);
        Assert.False(Shown("TowerPath"));
        TalkToNext();
        Assert.True(Shown("TowerPath"));
        Assert.True(Enabled("MonologueGoToTower"));
    }

    [Fact]
    public void TowerEntranceAndTeleportZones()
    {
        MeetAll();
        // This hold crosses the MonologueGoToTower trigger, whose monologue is finished before
        // walking on to the tower door.
        Run("hold d 2.5");
        Finish();
        // E at the door shows the tower view after 2.5 s, and space then reaches the closer
        // description.
        Run("hold d 2", "press e", "wait 2.5");
        Assert.Contains("image  TowerView: tower_view", Screen);
        Run("press space");
        Assert.Contains("Вблизи она выглядит ещё более зловещей. Такая огромная", Screen);
        Finish();
        // Seven seconds after the dialogue the fade is done: the player stands at x 203 in the
        // Tower, only the tower camera is printed and the fade image is fully clear.
        Run("wait 7");
        Assert.Equal("Tower", LocationManager.Instance.currentLocation);
        Assert.Contains("camera Tower", Screen);
        Assert.DoesNotContain("camera Town", Screen);
        Assert.Equal(203f, PlayerX, 0.01f);
        Assert.Equal(0f, ScreenFader.Instance.fadeImage.color.a);

        // 0.6 s back left reaches the exit, and E leads to Town at x 36 within three seconds.
        Run("hold a 0.6", "press e", "wait 3");
        Assert.Equal("Town", LocationManager.Instance.currentLocation);
        Assert.Equal(36f, PlayerX, 0.01f);
        // The way back into the tower opens no dialogue panel and has the player in the Tower 3.5
        // s after E.
        Run("hold d 1", "press e", "wait 1.5");
        Assert.False(Shown("DialoguePanel"));
        Run("wait 2");
        Assert.Equal("Tower", LocationManager.Instance.currentLocation);
    }

    [Fact]
    public void TakingTheSheetAndR()
    {
        MeetAll();
        EnterTower();
        // Taking the sheet sets havePaper and shows it at once. The two Finish calls 0.2 s apart
        // close the dialogue and hide the Instruction object.
        Run("hold d 1", "press e", "wait 2.5");
        Assert.Contains("image  InstructionSheet: instruction_sheet", Screen);
        Assert.True(Story.havePaper);
        Finish();
        Run("wait 0.2");
        Finish();
        Assert.False(Shown("Instruction"));
        // With the paper in hand the gear icon shows gear_needed.
        Assert.Contains("image  GearIcon: gear_needed", Screen);
        Assert.Contains("image  PaperIcon: paper_icon", Screen);
        Run("hold d 1");
        Assert.Equal(206.4f, PlayerX, 0.5f);

        // R toggles the sheet: the first press hides it, and the second shows it again and sets
        // isPaperOpen.
        Run("press r", "wait 1");
        Assert.False(Shown("InstructionSheet"));
        Run("press r", "wait 1");
        Assert.True(Shown("InstructionSheet"));
        Assert.True(PlayerControl.Instance.isPaperOpen);
    }

    [Fact]
    public void SleepingMovesToTheNextDay()
    {
        PlayToMusicRequest();
        Run("hold a 7.5");
        Finish();
        Run("hold a 7", "press e", "wait 3");
        // The door reached by walking left leads Home within three seconds.
        Assert.Equal("Home", LocationManager.Instance.currentLocation);
        Run("hold d 1", "press e", "wait 4");
        // Four seconds after E on the bed the morning caption is up, but theNextDay flips only
        // five seconds later, and then the bed is hidden.
        Assert.Contains("Наступило утро", Screen);
        Assert.False(Story.theNextDay);
        Run("wait 5");
        Assert.True(Story.theNextDay);
        Assert.False(Shown("Bed"));
        Run("press space");
        Assert.Contains("Новый день. Мэлоди обещала музыку.", Screen);
    }

    [Fact]
    public void FindingTheDictaphoneOnTheShelf()
    {
        PlayToMusicRequest();
        GoHomeAndSleep();
        Run("hold d 1.5", "press e", "wait 2");
        // The rummage sound plays first, and the dictaphone is given only about five seconds after
        // E.
        Assert.False(Story.haveDictaphone);
        Assert.Contains("audio  ShelfRummage: rummage", Screen);
        Run("wait 3");
        Assert.True(Story.haveDictaphone);
        Assert.Contains("image  DictaphoneIcon: dictaphone_have", Screen);
        Run("press space");
        Assert.Contains("Старый диктофон!", Screen);
        Finish();
        // A second E at the emptied shelf opens no dialogue.
        Run("press e", "wait 5");
        Assert.False(Shown("DialoguePanel"));
    }

    [Fact]
    public void TheRecordingCompletesTheItems()
    {
        PlayToRepairs();
        // PlayToRepairs ends with the recording made, so both flags are set and Melody is back to
        // small talk.
        Assert.True(Story.haveMusic && Story.isHaveEverything);
        Assert.Contains("image  DictaphoneIcon: dictaphone_with_music", Screen);
        Assert.Contains(Talk(), new[] { "Что-то сказал?", "М-м-м *играет*" });
    }

    [Fact]
    public void ThreeRepairsOpenTheFinalTask()
    {
        PlayToRepairs();
        Run("hold d 4");
        Finish();
        Run("hold d 3", "press e", "wait 2.5", "press space");
        // The full quote is read from the component right after one space completes the typing.
        Assert.Equal("''Чтобы увидеть красоту, нужно просто посмотреть...''", GameObject.Find("DialogueText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Finish();
        Run("wait 7", "hold d 2", "press e", "hold d 1", "press e");
        // Each repair spot takes E in turn: the pipe is placed first, and the lever stays hidden
        // until the gramophone plays.
        Assert.Contains("sprite PipeInPlace: pipe", Screen);
        Assert.False(Shown("Lever"));
        Run("hold d 1.2", "press e");
        Assert.Contains("sprite Gramophone: gramophone_playing", Screen);
        // The last repair marks the gear as done, shows the lever with its monologue trigger and
        // disables the music box.
        Assert.Contains("image  GearIcon: gear_done", Screen);
        Assert.True(Shown("Lever"));
        Assert.True(Enabled("MonologueMaybeLever"));
        Assert.False(Enabled("MusicBox"));
    }

    [Fact]
    public void LeverVideoCreditsAndExitToTheMenu()
    {
        // isWeWin is static and outlives a test, so it is reset before checking that the lever
        // sets it.
        StaticClass.isWeWin = false;
        PlayToRepairs();
        Repair();
        Run("hold d 1.2");
        Finish();
        Run("hold d 1.2", "press e");
        Assert.True(StaticClass.isWeWin);
        // Four seconds after the lever the ending video shows and the main theme has stopped. The
        // final theme follows by 16 s and the exit button by 33 s.
        Run("wait 4");
        Assert.Contains("image  VideoScreen: ending_video", Screen);
        Assert.DoesNotContain("MainMusic", Screen);
        Run("wait 12");
        Assert.Contains("audio  FinalMusic: final_theme", Screen);
        Run("wait 17");
        Assert.Contains("text   ExitButton: В главное меню", Screen);
        // Exit returns to the main menu and removes the player.
        Run("click exit");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Player"));
    }

    [Fact]
    public void MonologueTriggersPlayOnceWhenSwitchedOn()
    {
        MeetAll();
        // 1.5 s right stops short of the tower monologue trigger, and one more second enters it.
        Run("hold d 1.5");
        Assert.False(DialogueSystem.Instance.isDialogueActive);
        Run("hold d 1");
        Assert.Contains("text   SpeakerName: Сэд (мысли)", Screen);
        Assert.Contains("image  MonologuePanel", Screen);
        Assert.Contains("audio  ThoughtSound", Screen);
        Assert.True(PlayerControl.Instance.isMonologue);
        // Finishing clears the monologue state and switches the trigger off, so walking over it
        // again starts nothing.
        Finish();
        Assert.False(Shown("MonologuePanel"));
        Assert.False(PlayerControl.Instance.isMonologue);
        Assert.False(PlayerControl.Instance.playerAnimator.GetBool("isTalking"));
        Assert.False(Enabled("MonologueGoToTower"));
        Run("hold a 1", "hold d 1");
        Assert.False(DialogueSystem.Instance.isDialogueActive);
    }

    [Fact]
    public void SmokePuffsAndTheWindowCloses()
    {
        Arrive();
        bool puffed = false;
        // Polls in 0.1 s steps for at most 90 steps, 9 s in all, and stops at the first printout
        // with the smoke puff sound.
        for (int i = 0; i < 90 && !puffed; i++)
        {
            Run("wait 0.1");
            puffed = Screen.Contains("audio  Smoke1: smoke_puff");
        }
        Assert.True(puffed);
        Assert.Contains("sprite Window: window_open", Screen);
        // Walking near the window slams it shut.
        Run("hold d 1.2");
        Assert.Contains("sprite Window: window_closed", Screen);
        Assert.Contains("audio  WindowSlam", Screen);
        // The window is still closed 31 s after the slam and open again by 62 s.
        Run("hold d 1", "wait 30");
        Assert.Contains("sprite Window: window_closed", Screen);
        Run("wait 31");
        Assert.Contains("sprite Window: window_open", Screen);
    }

    [Fact]
    public void WinIsKeptAcrossSceneLoads()
    {
        // Win must be one object that survives both the game scene load and the return to the main
        // menu.
        Win win = Win.Instance;
        Assert.True(win != null);
        Run("click start");
        Assert.Same(win, Win.Instance);
        Assert.True(Win.Instance != null);
        SceneManager.LoadScene("MainMenu");
        Run("wait 0.1");
        Assert.Same(win, Win.Instance);
        Assert.True(win != null);
        Assert.True(Shown("MainMenu"));
    }
}
