/*
 * Holds Melody's conversations, her three audio clips and the props shown during the recording
 * scene, and picks which dialogue she says next. Start builds seven Dialogue objects tinted with
 * Melody's parsed colour or the player's colour. GetAppropriateDialogue walks a priority chain
 * over StoryManager flags (paper, next day, dictaphone, music) plus two local one-shot flags,
 * falling back to random small talk. MelodyNPC calls it on each interaction and reads the public
 * animator, anchor, trigger, props and needMusciPart3 directly to stage the recording.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MelodyDialogueHolder : MonoBehaviour
{
    /// <summary>
    /// Cleared on the first GetAppropriateDialogue call so the greeting plays once per instance.
    /// </summary>
    private bool isFirstMeeting = true;
    private Dialogue firstMeeting;
    private Dialogue defaultDialogue;
    private Dialogue nothingDialogue;
    private Dialogue needMusciPart1;
    private Dialogue dontHaveDictaphone;
    private Dialogue needMusciPart2;
    /// <summary>
    /// Public because GetAppropriateDialogue never returns it; MelodyNPC starts it after the
    /// recording fade.
    /// </summary>
    public Dialogue needMusciPart3;
    private Color MelodyCol;
    private Color SadCol;

    /// <summary>
    /// One-shot flag that limits the first music request to a single showing once havePaper is set.
    /// </summary>
    private bool useAskMusic = false;
    /// <summary>
    /// One-shot flag: the missing-dictaphone hint is shown once; later visits without a dictaphone
    /// fall through to random small talk.
    /// </summary>
    private bool useAskdontDict = false;

    [SerializeField] public Animator anim;
    [SerializeField] public Transform melodyPosition;
    [SerializeField] public BoxCollider2D trigger;

    /// <summary>
    /// Caption shown for 3 seconds while the screen is faded out during the recording sequence.
    /// </summary>
    [SerializeField] public GameObject someTimeText;
    [SerializeField] public GameObject dictSprite;
    /// <summary>
    /// Activated by MelodyNPC when the first music request plays; hidden in MelodyNPC.Start.
    /// </summary>
    [SerializeField] public GameObject monolDict;

    [SerializeField] public AudioSource audioS;

    [SerializeField] public AudioClip hmm;
    [SerializeField] public AudioClip playing;
    [SerializeField] public AudioClip tuning;

    /// <summary>
    /// Awake runs before any Start, so the caption and dictaphone sprite are hidden before the
    /// first frame whatever their state in the scene.
    /// </summary>
    private void Awake()
    {
        someTimeText.SetActive(false);
        dictSprite.SetActive(false);
    }

    public void Start()
    {
        CreateDialogues();
    }

    /// <summary>
    /// Reads PlayerControl.Instance, so that singleton must exist when this Start runs.
    /// </summary>
    void CreateDialogues()
    {
        SadCol = PlayerControl.Instance.SadCol;
        ColorUtility.TryParseHtmlString("#FA9E8C", out MelodyCol);

        firstMeeting = new Dialogue
        {
            id = "Приветствие Мэлоди",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Сэд", text = "Что это за мелодия? Звучит знакомо.", textColor = SadCol },
                new DialogueLine { name = "Мэлоди", text = "Кое-кто как-то напел её мне. Тебя тут раньше не было. Я Мэлоди.", textColor = MelodyCol },
                //2
                new DialogueLine { name = "Сэд", text = "Сэд. Внук Хоупа. Ты знала его?", textColor = SadCol },
                new DialogueLine { name = "Мэлоди", text = "Ага, было дело. Ходил вечно недовольный, ворчал, что играю не так и не то. Да и сидел сутками в своей жуткой Башне.", textColor = MelodyCol },
                //4
                new DialogueLine { name = "Мэлоди", text = "А потом умер.", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "А что ты знаешь о Башне?", textColor = SadCol },
                //6
                new DialogueLine { name = "Мэлоди", text = "Да ничего, дед твой никого к себе не звал, да и не пускал. Как в общем-то и все в этом чудном месте.", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "Чудном?", textColor = SadCol },
                //8
                new DialogueLine { name = "Мэлоди", text = "Добро пожаловать, и, если ты не возражаешь, я продолжу играть.", textColor = MelodyCol },
            }
        };

        defaultDialogue = new Dialogue
        {
            id = "Небольшая реакция",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Мэлоди", text = "Что-то сказал?", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "А? Н-нет.", textColor = SadCol },
            }
        };

        nothingDialogue = new Dialogue
        {
            id = "Тихо играет",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Мэлоди", text = "М-м-м *играет*", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "...", textColor = SadCol },
            }
        };

        needMusciPart1 = new Dialogue
        {
            id = "Просим музыку первый раз",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Мэлоди", text = "А, опять ты. Может хватит меня отвлекать?", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "У меня есть просьба.", textColor = SadCol },
                //2
                new DialogueLine { name = "Мэлоди", text = "Ну?", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "Башня. Она не закончена. Нужна музыка.", textColor = SadCol },
                //4
                new DialogueLine { name = "Мэлоди", text = "Твой дед вечно ворчал на меня. Думаешь мои, как он говорил, ''поигрульки'' сойдут?", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "Чтобы Башня заработала, нужно живое звучание, мне кажется, твоя утренняя мелодия как раз такая. ", textColor = SadCol },
                //6
                new DialogueLine { name = "Мэлоди", text = "Ты странный. Приперся изнеоткуда, блаженный какой-то, музыка моя нравится.", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "От нее легче, где-то внутри.", textColor = SadCol },
                //8
                new DialogueLine { name = "Мэлоди", text = "Я играю, потому что местная тишина бесит. Ладно, приходи завтра, будет тебе ''живое звучание''.", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "Спасибо.", textColor = SadCol },
                //10
                new DialogueLine { name = "Мэлоди", text = "И притащи то, чем запишешь. ", textColor = MelodyCol },
            }
        };
        dontHaveDictaphone = new Dialogue
        {
            id = "Нет диктофона",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Сэд", text = "Готова записать музыку?", textColor = SadCol },
                new DialogueLine { name = "Мэлоди", text = "Вполне, давай мне устройство записи", textColor = MelodyCol },
                //2
                new DialogueLine { name = "Сэд", text = "У меня нету..", textColor = SadCol },
                new DialogueLine { name = "Мэлоди", text = "Что? А как мне записать свою музыку?", textColor = MelodyCol },
                //4
                new DialogueLine { name = "Мэлоди", text = "Попробуй поискать в лачуге твоего деда, он туда всё тащил, думаю что-то найдёшь", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "Хорошо", textColor = SadCol },
            }
        };
        needMusciPart2 = new Dialogue
        {
            id = "Просим музыку второй раз",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Сэд", text = "Доброе утро!", textColor = SadCol },
                new DialogueLine { name = "Мэлоди", text = "Песня готова. Включай запись.", textColor = MelodyCol },
            }
        };
        needMusciPart3 = new Dialogue
        {
            id = "Закончила записывать музыку",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Сэд", text = "Спасибо, Мэлоди, она идеальна.", textColor = SadCol },
                new DialogueLine { name = "Мэлоди", text = "Хоуп в гробу поди вертится. Моя музыка для его драгоценной Башни. Ха! ", textColor = MelodyCol },
                new DialogueLine { name = "Мэлоди", text = "В общем, надеюсь, заработает. Твой дед столько сил в нее вбухал.", textColor = MelodyCol },
                new DialogueLine { name = "Сэд", text = "Как думаешь, что будет, когда я её запущу?", textColor = SadCol },
                new DialogueLine { name = "Мэлоди", text = "Не знаю, может ничего не произойдёт.", textColor = MelodyCol },
                new DialogueLine { name = "Мэлоди", text = "В любом случае запускай, там и посмотрим.", textColor = MelodyCol },
            }
        };
    }

    /// <summary>
    /// Integer Random.Range(0, 2) yields 0 or 1, so the playing and tuning clips are equally
    /// likely; looping keeps the clip going until Hmm replaces it.
    /// </summary>
    public void Playing()
    {
        int i = Random.Range(0, 2);
        if (i == 0)
        {
            audioS.clip = playing;
        }
        else
        {
            audioS.clip = tuning;
        }
        audioS.loop = true;
        audioS.Play();
    }

    /// <summary>
    /// Turns looping off explicitly because Playing leaves loop on for the same AudioSource;
    /// otherwise the clip would repeat.
    /// </summary>
    public void Hmm()
    {
        audioS.clip = hmm;
        audioS.loop = false;
        audioS.Play();
    }


    /// <summary>
    /// Order matters: the first meeting wins even if havePaper is already true, and the music
    /// request is checked before theNextDay, so both can't be skipped.
    /// </summary>
    public Dialogue GetAppropriateDialogue()
    {
        Debug.Log("Выбираем диалог");
        if (isFirstMeeting)
        {
            isFirstMeeting = false;
            StoryManager.Instance.howManyFirstTalks++;
            Debug.Log(StoryManager.Instance.howManyFirstTalks);
            StoryManager.Instance.CheckFirstTalks();
            return firstMeeting;
        }

        if (StoryManager.Instance.havePaper && !useAskMusic)
        {
            // Shows StoryManager's bedTr object at the same moment the first request is handed
            // out.
            StoryManager.Instance.bedTr.SetActive(true);
            useAskMusic = true;
            return needMusciPart1;
        }

        // Example with havePaper and theNextDay true, no dictaphone and the request still unused:
        // after the greeting, the next call returns needMusciPart1, the one after
        // dontHaveDictaphone, and later ones random small talk until haveDictaphone becomes true.
        if (StoryManager.Instance.theNextDay)
        {
            // No else branch when the hint was already used, so control drops to the random choice
            // below.
            if (!StoryManager.Instance.haveDictaphone)
            {
                if (!useAskdontDict)
                {
                    useAskdontDict = true;
                    return dontHaveDictaphone;
                }
            }
            else if (!StoryManager.Instance.haveMusic)
            {
                Debug.Log("Спрашиваем музыку, всё есть");
                return needMusciPart2;
            }
        }

        // Reached when no story branch returned; 0 gives defaultDialogue, 1 gives nothingDialogue.
        int select = Random.Range(0, 2);

        if (select == 0)
        {
            return defaultDialogue;
        }

        return nothingDialogue;
    }
}
