// The engine's part: builds the two scenes from the game's scripts, with their inspector values set
// through the stand-in's inspector helper. Sprites, clips and the video are blank placeholders with
// a name and a length. Each location's camera sees 25 units to either side of it. The street runs left to right at the ground's top, y = -3: the home's door
// at x = -6, the player at 0, the window at 4, Bolt at 8, Lucy at 16, Melody at 24, the tower path
// at 40; the home's inside is at x = 100..115 and the tower's at x = 200..227.
using System.Linq;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>
    /// Top of every ground box and the y at which objects are placed to stand on the street or
    /// floors. Grounds sit at Floor - 1 with height 1, so each spans y -4 to -3 and its top meets
    /// Floor.
    /// </summary>
    private const float Floor = -3f;
    /// <summary>
    /// Set on each ground object and turned into the player's groundLayer mask as 1 &lt;&lt; 6 =
    /// 64. Both uses read this one constant, so they stay in step if it changes.
    /// </summary>
    private const int GroundLayer = 6;
    /// <summary>
    /// Held in static fields, so the same mixer and groups go to the AudioManager of both scenes
    /// and to every MusicAudio and SFXAudio, however often a builder runs. Scene objects are
    /// created anew each time.
    /// </summary>
    private static readonly AudioMixer mixer = new AudioMixer { name = "MainMixer" };
    private static readonly AudioMixerGroup musicGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer };
    private static readonly AudioMixerGroup sfxGroup = new AudioMixerGroup { name = "SFX", audioMixer = mixer };

    /// <summary>
    /// Must run before any SceneManager.LoadScene call, as the Commands constructor does. The names
    /// given here are the ones LoadScene is called with, e.g. "MainMenu".
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene("MainMenu", BuildMainMenu);
        SceneManager.RegisterScene("GamePlayScene", BuildGamePlayScene);
    }

    private static void BuildMainMenu()
    {
        Picture("MenuBackground", "menu_background");
        // Commands finds this object by the name "MainMenu" to reach ButtonsMainMenu. Its click
        // table also looks up the button names below with GameObject.Find, so renaming either side
        // breaks those commands.
        GameObject menu = Obj("MainMenu");
        Text("StartButton", "Начать игру", menu.transform);
        Text("SettingsButton", "Настройки", menu.transform);
        Text("QuitButton", "Выйти", menu.transform);
        GameObject settingsBG = Picture("SettingsBG", "settings_background").gameObject;
        GameObject settings = Obj("Settings");
        Text("AboutButton", "Об авторах", settings.transform);
        Text("CloseButton", "Закрыть", settings.transform);
        // The slider object names match the names in Commands' slider table. Each object gets its
        // Slider before the VolumeSlider that is given the mixer parameter name.
        foreach ((string slider, string parameter) in new[] { ("MasterSlider", "MasterParameter"), ("MusicSlider", "MusicParameter"), ("SFXSlider", "SFXParameter") })
        {
            GameObject go = Obj(slider, settings.transform);
            go.AddComponent<Slider>();
            go.AddComponent<VolumeSlider>().Set("volumeParameterName", parameter);
        }
        menu.AddComponent<ButtonsMainMenu>()
            .Set("settingsBG", settingsBG).Set("settings", settings).Set("settingsAnimator", settings.AddComponent<Animator>())
            .Set("audioS", Sound("ClickSound", Clip("click", 0.2f), menu.transform));
        Obj("AudioManager").AddComponent<AudioManager>().Set("audioMixer", mixer);
        AudioSource music = Sound("MenuMusic", Clip("menu_theme", 90f), loop: true);
        music.gameObject.AddComponent<MusicAudio>().Set("audioSource", music).Set("musicMixerGroup", musicGroup);
        Obj("Win").AddComponent<Win>();
    }

    private static void BuildGamePlayScene()
    {
        // Worked ranges from x and width: TownGround spans -30..90, HomeFloor 93..123 and
        // TowerFloor 194..234. So every street, home and tower x used below lies over solid
        // ground.
        foreach ((string name, float x, float width) in new[] { ("TownGround", 30f, 120f), ("HomeFloor", 108f, 30f), ("TowerFloor", 214f, 40f) })
        {
            GameObject ground = Obj(name, null, x, Floor - 1f);
            ground.layer = GroundLayer;
            Box(ground, width, 1f, false);
        }

        // Игрок
        GameObject player = Obj("Player", null, 0f, Floor);
        // Interactable and Monologue react only to colliders whose object has this tag.
        player.tag = "Player";
        // A solid 1-by-2 box from y -3 to -1. Against a 2-wide trigger, a player whose centre is
        // within 1 + 0.5 = 1.5 of the trigger's centre overlaps it.
        Box(player, 1f, 2f, false);
        AudioSource steps = Sound("Footsteps", Clip("footstep", 0.3f), player.transform);
        steps.gameObject.AddComponent<SFXAudio>().Set("audioSource", steps).Set("SFXMixerGroup", sfxGroup).Set("playMusicOnAwake", false);
        // The groundLayer mask comes from GroundLayer, and GroundCheck sits at the player's feet
        // at y = Floor. The Footsteps source is shared by SFXAudio and PlayerControl. The
        // MonologuePanel starts hidden; Monologue shows it while a monologue runs and hides it
        // afterwards.
        player.AddComponent<PlayerControl>()
            .Set("rb", player.AddComponent<Rigidbody2D>()).Set("playerAnimator", player.AddComponent<Animator>())
            .Set("monolPanel", Picture("MonologuePanel", "thoughts_panel", active: false).gameObject)
            .Set("monolAudio", Sound("ThoughtSound", Clip("thoughts", 1f), player.transform))
            .Set("spriteTransform", Drawing(Obj("PlayerSprite", player.transform, 0f, Floor), "sad").transform)
            .Set("groundLayer", (LayerMask)(1 << GroundLayer)).Set("groundCheck", Obj("GroundCheck", player.transform, 0f, Floor).transform)
            .Set("jumpPower", 8f).Set("maxJumpTime", 0.3f).Set("horizontalLower", 0.5f).Set("normalGravity", 2f)
            .Set("maxBrakeGravity", 4f).Set("maxFallingGravity", 6f).Set("increasedGravity", 4f)
            .Set("walkSpeed", 4f).Set("acceleration", 10f).Set("deceleration", 15f).Set("airControl", 0.5f)
            .Set("audioSource", steps);
        player.AddComponent<PlayerInteractProxy>();

        // Интерфейс
        GameObject dialoguePanel = Picture("DialoguePanel", "dialogue_box").gameObject;
        Obj("DialogueSystem").AddComponent<DialogueSystem>().Set("dialoguePanel", dialoguePanel)
            .Set("speakerNameText", Text("SpeakerName", "", dialoguePanel.transform))
            .Set("dialogueText", Text("DialogueText", "", dialoguePanel.transform));
        // No sprite is given, so the image is only its black colour.
        Image fade = Picture("Fade", null);
        fade.color = Color.black;
        Obj("ScreenFader").AddComponent<ScreenFader>().Set("fadeImage", fade).Set("defaultFadeDuration", 1f)
            .Set("paperImage", Picture("InstructionSheet", "instruction_sheet", active: false))
            .Set("towerImage", Picture("TowerView", "tower_view", active: false))
            .Set("textOneDay", Text("OneDayText", "Один день из жизни Сэда", alpha: 0f, active: false));
        // PauseMenu starts inactive, so GameObject.Find cannot see ResumeButton under it. "click
        // resume" reports no button until EscAction shows the menu.
        GameObject pauseMenu = Obj("PauseMenu", active: false);
        Text("PauseTitle", "Пауза", pauseMenu.transform);
        Text("ResumeButton", "Продолжить", pauseMenu.transform);
        Obj("GameManager").AddComponent<GameManager>().Set("pauseMenu", pauseMenu);
        // LocationManager switches cameras by comparing each camera's object name with the
        // location name. These names must equal the doors' target names and currentLocation
        // "Town". Only index 0 starts active, matching that start location. Town at 17 covers x
        // -8..42, from the home door at -6 to the tower path at 40.
        CinemachineCamera[] cameras = new[] { ("Town", 17f), ("Home", 107f), ("Tower", 214f) }
            .Select((view, i) => Obj(view.Item1, null, view.Item2, 0f, i == 0).AddComponent<CinemachineCamera>()).ToArray();
        cameras[0].gameObject.AddComponent<CameraZoneController>();
        Obj("LocationManager").AddComponent<LocationManager>().Set("locationCameras", cameras).Set("currentLocation", "Town");
        Obj("AudioManager").AddComponent<AudioManager>().Set("audioMixer", mixer);
        AudioSource mainMusic = Sound("MainMusic", Clip("main_theme", 120f), loop: true);
        mainMusic.gameObject.AddComponent<MusicAudio>().Set("audioSource", mainMusic).Set("musicMixerGroup", musicGroup).Set("playMusicOnAwake", false);

        // Улица
        GameObject window = Obj("Window", null, 4f, Floor + 2f);
        // Box's bottom-edge offset is reset to centre the 4-high box on the window at y -1, so it
        // spans y -3..1 and x 3..5 and still reaches the ground.
        Box(window, 2f, 4f).offset = new Vector2(0f, 0f);
        Drawing(window, "window_open");
        // The closed and open sprites are separate Sprite objects from the one drawn on the
        // window.
        window.AddComponent<WindowDude>().Set("windowClose", new Sprite("window_closed")).Set("windowOpen", new Sprite("window_open"))
            .Set("audioS", Sound("WindowSlam", Clip("window_slam", 1f), window.transform));
        GameObject chimneys = Obj("Chimneys");
        // Each puff source also gets the smoke sprite and, below, its own Animator for
        // RandomSmokeSounds.
        AudioSource[] puffs = { Sound("Smoke1", Clip("smoke_puff", 1f), chimneys.transform), Sound("Smoke2", Clip("smoke_puff", 1f), chimneys.transform) };
        foreach (AudioSource puff in puffs) Drawing(puff.gameObject, "smoke");
        chimneys.AddComponent<RandomSmokeSounds>().Set("audioS_1", puffs[0]).Set("audioS_2", puffs[1])
            .Set("anim_1", puffs[0].gameObject.AddComponent<Animator>()).Set("anim_2", puffs[1].gameObject.AddComponent<Animator>());

        // The holder sits on Bolt's own object, and its trigger is the BoxCollider2D that Usable
        // added. The voice source has no clip; its clips are set on the holder alongside.
        BoltIvanovichNPC bolt = Usable<BoltIvanovichNPC>("Bolt", 8f, "bolt");
        bolt.Set("dialogueHolder", bolt.gameObject.AddComponent<BoltDialogueHolder>()
            .Set("anim", bolt.gameObject.AddComponent<Animator>()).Set("boltPosition", bolt.transform).Set("trigger", bolt.GetComponent<BoxCollider2D>())
            .Set("audioS", Sound("BoltVoice", null, bolt.transform)).Set("audioS2", Sound("BoltRadio", Clip("radio", 30f), bolt.transform, true))
            .Set("singing", Clip("bolt_singing", 6f)).Set("huh", Clip("bolt_huh", 0.6f))
            .Set("surching", Clip("bolt_searching", 4f)).Set("soldering", Clip("bolt_soldering", 3f)));

        LucyNPC lucy = Usable<LucyNPC>("Lucy", 16f, "lucy");
        lucy.Set("dialogueHolder", lucy.gameObject.AddComponent<LucyDialogueHolder>()
            .Set("anim", lucy.gameObject.AddComponent<Animator>()).Set("lucyPosition", lucy.transform).Set("trigger", lucy.GetComponent<BoxCollider2D>())
            .Set("audioS", Sound("LucyVoice", null, lucy.transform)).Set("mmm", Clip("lucy_mmm", 0.8f)).Set("surch", Clip("lucy_searching", 3f)));

        // At x 20, 4 units from both Lucy and Melody, so the player reaches it between their
        // triggers without overlapping either. The same object is handed to Melody's holder.
        GameObject monolDict = Thought("MonologueDictaphone", 20f, true,
            "Чем же записать музыку?", "Дед тащил к себе всё подряд. Поищу дома.");
        MelodyNPC melody = Usable<MelodyNPC>("Melody", 24f, "melody");
        // A looping source used both through SFXAudio and as the holder's audioS. The holder's
        // "playing" clip is a separate AudioClip of the same name and length.
        AudioSource guitar = Sound("MelodyGuitar", Clip("melody_playing", 20f), melody.transform, true);
        guitar.gameObject.AddComponent<SFXAudio>().Set("audioSource", guitar).Set("SFXMixerGroup", sfxGroup);
        melody.Set("dialogueHolder", melody.gameObject.AddComponent<MelodyDialogueHolder>()
            .Set("anim", melody.gameObject.AddComponent<Animator>()).Set("melodyPosition", melody.transform).Set("trigger", melody.GetComponent<BoxCollider2D>())
            .Set("someTimeText", Text("SomeTimeText", "Прошло немного времени...").gameObject)
            .Set("dictSprite", Drawing(Obj("DictaphoneOnStand", melody.transform, 23f, Floor), "dictaphone").gameObject)
            .Set("monolDict", monolDict).Set("audioS", guitar)
            .Set("hmm", Clip("melody_hmm", 0.7f)).Set("playing", Clip("melody_playing", 20f)).Set("tuning", Clip("melody_tuning", 8f)));

        GameObject monolHelpHope = Thought("MonologueHelpHope", 30f, true,
            "Шестерёнка, труба и музыка. Всё собрано.", "Пора закончить дело деда.");
        GameObject monolGoToTower = Thought("MonologueGoToTower", 34f, true,
            "Все здесь говорят о Башне деда.", "Пора взглянуть на неё поближе.");
        GameObject towerPath = Obj("TowerPath");
        Drawing(Obj("TowerPathSign", towerPath.transform, 38f, Floor), "tower_path");
        // The entrance is a child of TowerPath, which StoryManager also receives. The teleport
        // point at 203 is 3 units right of the tower exit at 200, beyond the 1.5 reach of that
        // door's trigger.
        Usable<TeleportToTowerZone>("TowerEntrance", 40f, "tower_door", towerPath.transform)
            .Set("teleportPoint", Obj("TowerEntry", null, 203f, Floor).transform)
            .Set("audioS_DoorOpen", Sound("DoorOpen", Clip("door_open", 2f), towerPath.transform));
        // Arrivals keep clear of door triggers. Entering home lands at 103, 3 from HomeExit at
        // 100. Leaving home lands at -3.5, 2.5 from the door at -6. Leaving the tower lands at 36,
        // 4 from the entrance at 40 and 2 from the thought at 34.
        Door("HomeDoor", -6f, "Home", 103f);
        Door("HomeExit", 100f, "Town", -3.5f);
        Door("TowerExit", 200f, "Town", 36f);

        // Дом
        GameObject monolAfterBed = Thought("MonologueAfterBed", 107f, true,
            "Новый день. Мэлоди обещала музыку.", "Только бы было, чем её записать.");
        // The bed passes its own object as sleepTr, and it receives only the BoxCollider2D of the
        // after-bed thought.
        Sleep bed = Usable<Sleep>("Bed", 107f, "bed");
        bed.Set("sleepText", Text("SleepText", "Наступило утро").gameObject).Set("sleepTr", bed.gameObject)
            .Set("monolAfterBed", monolAfterBed.GetComponent<BoxCollider2D>());
        GameObject monolDictShkaf = Thought("MonologueDictShelf", 112f, true,
            "Старый диктофон! И ещё работает.", "Теперь можно записать музыку Мэлоди.");
        FindDictaphone shelf = Usable<FindDictaphone>("Shelf", 112f, "shelf");
        shelf.Set("audioS", Sound("ShelfRummage", Clip("rummage", 4.5f), shelf.transform))
            .Set("animator", shelf.gameObject.AddComponent<Animator>()).Set("monolDictShkaf", monolDictShkaf.GetComponent<BoxCollider2D>());

        // Башня
        GameObject monolAfterPaper = Thought("MonologueAfterPaper", 207f, false,
            "Шестерёнка, труба и музыка.", "Инструкцию можно открыть снова: R.");
        Usable<TakePaperInTower>("Instruction", 207f, "instruction").Set("monolAfterPaper", monolAfterPaper);
        // The gear, pipe, music and lever tasks start inactive, with their prompts and triggers,
        // and StoryManager receives each one. GearInPlace and PipeInPlace start hidden. The
        // Gramophone has no parent, so it shows even while MusicBox is inactive.
        GearTask gearTask = Usable<GearTask>("GearSlot", 211f, "gear_slot", active: false);
        gearTask.Set("gearElement", Drawing(Obj("GearInPlace", null, 211f, Floor + 3f, false), "gear").gameObject)
            .Set("audioS", Sound("GearSound", Clip("gear_fit", 1f)));
        PipeTask pipeTask = Usable<PipeTask>("PipeSlot", 215f, "pipe_slot", active: false);
        pipeTask.Set("pipeElement", Drawing(Obj("PipeInPlace", null, 215f, Floor + 3f, false), "pipe").gameObject)
            .Set("audioS", Sound("PipeSound", Clip("pipe_fit", 1f)));
        MusicTask musicTask = Usable<MusicTask>("MusicBox", 219f, "music_box", active: false);
        musicTask.Set("theThing", Drawing(Obj("Gramophone", null, 219f, Floor + 3f), "gramophone_silent"))
            .Set("spriteNew", new Sprite("gramophone_playing")).Set("audioS", Sound("TowerMusic", Clip("tower_music", 30f)))
            .Set("tr", musicTask.GetComponent<BoxCollider2D>());
        GameObject monolMaybeRichag = Thought("MonologueMaybeLever", 223f, true,
            "Всё на месте, но Башня молчит.", "Может, нужно дёрнуть тот рычаг?");

        // Финал
        GameObject credits = Obj("Credits", active: false);
        // Credits1 to Credits4 are built at alpha 0 under the inactive Credits object. So is
        // ExitButton below, so "click exit" reports no button until Credits is shown.
        TextMeshProUGUI[] texts = new[] { "Башня заработала.", "Город услышал музыку.", "Сэд улыбнулся.", "Спасибо за игру!" }
            .Select((line, i) => Text($"Credits{i + 1}", line, credits.transform, 0f)).ToArray();
        GameObject cutsceneObject = Obj("Cutscene");
        // The length is set directly because the clip-less player has no video to measure.
        VideoPlayer video = cutsceneObject.AddComponent<VideoPlayer>();
        video.length = 12;
        Cutscene cutscene = cutsceneObject.AddComponent<Cutscene>().Set("videoPlayer", video)
            .Set("rawImage", Picture("VideoScreen", "ending_video").gameObject)
            .Set("audioS_final_music", Sound("FinalMusic", Clip("final_theme", 60f))).Set("bg_music", mainMusic).Set("titri", credits)
            .Set("text1", texts[0]).Set("text2", texts[1]).Set("text3", texts[2]).Set("text4", texts[3])
            .Set("buttonExitToMenu", Text("ExitButton", "В главное меню", credits.transform, 0f));
        FinalTask finalTask = Usable<FinalTask>("Lever", 227f, "lever", active: false).Set("cutscene", cutscene);

        // HopesWill starts hidden, and ContinueButton is its child, so Find cannot see that button
        // until the will is shown.
        GameObject hopesWill = Picture("HopesWill", "will_paper", active: false).gameObject;
        Text("WillText", "Завещание Хоупа: Башню оставляю внуку, Сэду.", hopesWill.transform);
        // Built last so every object, sprite and source it is given already exists.
        Obj("StoryManager").AddComponent<StoryManager>()
            .Set("paperIcon", Picture("PaperIcon", "paper_icon", active: false).gameObject)
            .Set("towerPath", towerPath).Set("finalTask", finalTask.gameObject)
            .Set("gearIcon", Picture("GearIcon", "gear_needed", active: false).gameObject).Set("gearTask", gearTask.gameObject)
            .Set("gearHave", new Sprite("gear_have")).Set("gearDone", new Sprite("gear_done"))
            .Set("pipeIcon", Picture("PipeIcon", "pipe_needed", active: false).gameObject).Set("pipeTask", pipeTask.gameObject)
            .Set("pipeHave", new Sprite("pipe_have")).Set("pipeDone", new Sprite("pipe_done"))
            .Set("dictaphoneIcon", Picture("DictaphoneIcon", "dictaphone_needed", active: false).gameObject)
            .Set("dictaphoneHave", new Sprite("dictaphone_have")).Set("dictaphoneDone", new Sprite("dictaphone_done"))
            .Set("dictaphoneWithMusic", new Sprite("dictaphone_with_music"))
            .Set("bedTr", bed.gameObject).Set("shelf", shelf.gameObject).Set("dictTask", musicTask.gameObject)
            .Set("hopesWill", hopesWill).Set("butCont", Text("ContinueButton", "Продолжить", hopesWill.transform).gameObject)
            .Set("audioS", Sound("ArrivalSound", Clip("arrival", 6f))).Set("audioSMainMusic", mainMusic)
            .Set("audioS_DAD", Sound("HopesVoice", Clip("hopes_will", 8f)))
            .Set("monolGoToTower", monolGoToTower).Set("monolHelpHope", monolHelpHope).Set("monolMaybeRichag", monolMaybeRichag)
            .Set("but_E", Text("PressEHint", "E - поговорить, осмотреть, войти", alpha: 0f, active: false))
            .Set("DOIWANNASEETHEHOPESEILL", true);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates. Activity is set
    /// last, once the object is placed.
    /// </summary>
    private static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    private static AudioClip Clip(string name, float length) => new AudioClip(name, length);

    /// <summary>
    /// The clip may be null, and the object is a root unless a parent is given.
    /// </summary>
    private static AudioSource Sound(string name, AudioClip clip, Transform parent = null, bool loop = false)
    {
        AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        return source;
    }

    /// <summary>
    /// Always white; only the alpha varies, 0 for texts that start invisible.
    /// </summary>
    private static TextMeshProUGUI Text(string name, string text, Transform parent = null, float alpha = 1f, bool active = true)
    {
        TextMeshProUGUI label = Obj(name, parent, active: active).AddComponent<TextMeshProUGUI>();
        label.text = text;
        label.color = new Color(1f, 1f, 1f, alpha);
        return label;
    }

    /// <summary>
    /// A null sprite name gives an image with no sprite.
    /// </summary>
    private static Image Picture(string name, string sprite, Transform parent = null, bool active = true)
    {
        Image image = Obj(name, parent, active: active).AddComponent<Image>();
        image.sprite = sprite == null ? null : new Sprite(sprite);
        return image;
    }

    private static SpriteRenderer Drawing(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(sprite);
        return renderer;
    }

    /// <summary>A box standing on its bottom edge; triggers are 2 wide, so a player within 1.5 of the
    /// centre is inside.</summary>
    private static BoxCollider2D Box(GameObject go, float width = 2f, float height = 2f, bool trigger = true)
    {
        // Worked: height 2 at y -3 gives offset 1, so the box spans y -3..-1.
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0f, height / 2f);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A thing to use with E at x on the ground: its sprite, trigger, E prompt and script.</summary>
    private static T Usable<T>(string name, float x, string sprite, Transform parent = null, bool active = true) where T : Interactable, new()
    {
        // The E prompt is a child 2.5 above the ground. Interactable.Start sets its alpha to 0,
        // and it fades in on trigger enter. T needs new() because AddComponent requires it.
        GameObject go = Obj(name, parent, x, Floor, active);
        Drawing(go, sprite);
        Box(go);
        SpriteRenderer prompt = Drawing(Obj($"{name}Prompt", go.transform, x, Floor + 2.5f), "E");
        return go.AddComponent<T>().Set("promptSprite", prompt);
    }

    /// <summary>
    /// isGoStreet is true only for doors whose target is "Town", here HomeExit and TowerExit.
    /// </summary>
    private static void Door(string name, float x, string location, float arrivalX) =>
        Usable<TeleportZone>(name, x, "door").Set("targetLocationName", location)
            .Set("teleportPoint", Obj($"{name}Arrival", null, arrivalX, Floor).transform).Set("isGoStreet", location == "Town");

    /// <summary>A monologue trigger with Sad's lines.</summary>
    private static GameObject Thought(string name, float x, bool active, params string[] lines)
    {
        // Monologue switches this Box off after playing once, so each thought triggers a single
        // time.
        GameObject go = Obj(name, null, x, Floor, active);
        Box(go);
        go.AddComponent<Monologue>().Set("lines", lines);
        return go;
    }
}
