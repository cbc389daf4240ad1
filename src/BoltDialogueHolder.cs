/*
 * Holds the shop NPC's lines and sounds and decides which conversation to show. Start begins the
 * looping singing and builds five Dialogue objects in code, with speaker colours taken from
 * PlayerControl and a parsed hex value. GetAppropriateDialogue returns the greeting on the first
 * call only and reports it to StoryManager. It then returns the gear request while StoryManager
 * says paper is held but no gear, and otherwise one of two short replies at random. needGearPart2
 * is never returned here; BoltIvanovichNPC plays it directly after its handover sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;


public class BoltDialogueHolder: MonoBehaviour {
    private Dialogue firstMeeting;
    private Dialogue defaultDialogue;
    private Dialogue nothingDialogue;
    private Dialogue needGearPart1;
    public Dialogue needGearPart2;
    /// <summary>
    /// Cleared on the first GetAppropriateDialogue call, so the greeting is shown once per lifetime
    /// of this component.
    /// </summary>
    private bool isFirstMeeting = true;
    [SerializeField] public Animator anim;
    [SerializeField] public Transform boltPosition;
    [SerializeField] public BoxCollider2D trigger;
    [SerializeField] public AudioSource audioS;
    [SerializeField] public AudioSource audioS2;
    [SerializeField] public AudioClip singing;
    [SerializeField] public AudioClip huh;
    [SerializeField] public AudioClip surching;
    [SerializeField] public AudioClip soldering;

    /// <summary>
    /// Colour is a struct, so each DialogueLine stores a copy made when CreateDialogues runs; later
    /// changes to these fields do not recolour lines already built.
    /// </summary>
    private Color BoltCol;

    private Color SadCol;

    public void Start() {
        // Singing starts only when the source and the clip are both assigned.
        if (audioS != null && singing != null) {
            Singing();// Запускаем музыку только один раз при старте

        }
        // The Dialogue fields stay null until this runs, so a request made before Start gets null,
        // which BoltIvanovichNPC checks for.
        CreateDialogues();
    }

    /// <summary>
    /// Huh and Surching reuse audioS, replacing this clip. The NPC calls Singing again after each
    /// talk to restore the loop and restart audioS2.
    /// </summary>
    public void Singing() {
        audioS.clip = singing;
        audioS.loop = true; // Устанавливаем бесконечное воспроизведение
        audioS.Play();
        audioS2.Play();
    }

    /// <summary>
    /// Switches audioS to a one-shot and silences audioS2 while Bolt reacts; BoltIvanovichNPC calls
    /// this as each conversation starts.
    /// </summary>
    public void Huh() {
        audioS.clip = huh;
        audioS.loop = false;
        audioS.Play();
        audioS2.Stop();

    }

    /// <summary>
    /// Loop is left as the previous call set it; in the gear sequence Huh ran first, so the
    /// searching sound plays once.
    /// </summary>
    public void Surching() {
        audioS.clip = surching;
        audioS.Play();
    }



    private void CreateDialogues() {
        SadCol = PlayerControl.Instance.SadCol;
        // Bolt's lines use this parsed colour; DialogueSystem applies a line's textColor to both
        // the speaker name and the text.
        ColorUtility.TryParseHtmlString("#C3BAB9", out BoltCol);

        firstMeeting = new Dialogue {
            id = "Приветствие БОЛТа",
            lines = new List<DialogueLine> {
                new DialogueLine { name = "Сэд", text = "Вы открыты?", textColor = SadCol},
                new DialogueLine { name = "БОЛТ", text = "Здарова, пацан! Конечно открыты. Доставок сейчас нет, а значит БОЛТ готов к посетителям! А ты тут новенький?", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Приехал сегодня утром, возможно, вы знали моего деда - Хоупа.", textColor = SadCol},
                new DialogueLine { name = "БОЛТ", text = "О, неужто у него и правда родня была! Как звать?", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Сэд.", textColor = SadCol},
                new DialogueLine { name = "БОЛТ", text = "Стоило догадаться, что вы родня. Лицо у тебя знакомое. Угрюмое. Как впрочем у всех в этом городишке.", textColor = BoltCol},
                new DialogueLine { name = "БОЛТ", text = "Тебе бы познакомится с моей Люси. Её улыбка тут одна всё и оживляет.", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Понятно. Знаете что-то Башне на том конце города?", textColor = SadCol},
                new DialogueLine { name = "БОЛТ", text = "Да только то, что деду твоему вечно что-то было нужно. Но я же БОЛТ: гайки да шестеренки. Помогал, чем мог. Но он молчун был.", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Понял. До встречи.", textColor = SadCol},
            }
        };
        defaultDialogue = new Dialogue {
            id = "Небольшая реакция",
            lines = new List<DialogueLine> {
                new DialogueLine { name = "БОЛТ", text = "Тебе что-то нужно?", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Нет. Спасибо.", textColor = SadCol},

            }
        };

        nothingDialogue = new Dialogue {
            id = "Ещё одна реакция",
            lines = new List<DialogueLine> {
                new DialogueLine { name = "БОЛТ", text = "Что-то приглянулось?", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Нет, спасибо.", textColor = SadCol},
            }
        };

        // BoltIvanovichNPC compares this id string literally to choose the gear sequence, so
        // renaming it here changes which coroutine runs.
        needGearPart1 = new Dialogue {
            id = "Нужна шестерёнка часть 1",
            lines = new List<DialogueLine> {
                new DialogueLine { name = "Сэд", text = "Люси правда очень отличается от этого места.", textColor = SadCol},
                new DialogueLine { name = "БОЛТ", text = "Ха-ха. За это я её и люблю! А ты сам-то откуда?", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Издалека. Там, где я жил... Да жизнью это назвать сложно. Дом, работа, дом, работа. И так до бесконечности.", textColor = SadCol},
                new DialogueLine { name = "БОЛТ", text = "У нас на первый взгляд тоже тоскливо. Но ты привыкнешь. Как говорит моя Люси - чтобы увидеть красоту, нужно просто посмотреть!", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Башня Хоупа оказалась незаконченной, но, вроде, я смогу ее доделать. У тебя есть шестеренка? Ржавая?", textColor = SadCol},
                new DialogueLine { name = "БОЛТ", text = "Я БОЛТ: гайки и шестеренки! Ни слова больше, минуту.", textColor = BoltCol}
            }
        };

        // Public and never returned by GetAppropriateDialogue; the NPC reads it from this field
        // after the fade-out and fade-in.
        needGearPart2 = new Dialogue {
            id = "Нужна шестерёнка часть 2",
            lines = new List<DialogueLine> {
                new DialogueLine { name = "БОЛТ", text = "Всегда было интересно, в чем смысл этой Башни.", textColor = BoltCol},
                new DialogueLine { name = "БОЛТ", text = "Удачи! Не терпится наконец узнать.", textColor = BoltCol},
                new DialogueLine { name = "Сэд", text = "Спасибо, сколько с меня?", textColor = SadCol},
                new DialogueLine { name = "БОЛТ", text = "Подарок на новоселье, приятель.", textColor = BoltCol}
            }
        };


    }

    public Dialogue GetAppropriateDialogue() {
        // Besides returning the greeting, the first call bumps StoryManager's first-talk counter
        // and asks it to check that count.
        if (isFirstMeeting) {
            isFirstMeeting = false;
            StoryManager.Instance.howManyFirstTalks++;
            Debug.Log(StoryManager.Instance.howManyFirstTalks);
            StoryManager.Instance.CheckFirstTalks();
            return firstMeeting; // Возвращаем первый диалог
        }

        // Returns the gear request while havePaper is true and haveGear is false, so it repeats on
        // every talk until haveGear becomes true.
        if (!StoryManager.Instance.haveGear && StoryManager.Instance.havePaper && !StoryManager.Instance.haveGear)
            return needGearPart1;// Возвращаем диалог о шестерёнке
        int randomIndex = Random.Range(0, 2); // Генерируем случайное число: 0 или 1
        Debug.Log(randomIndex);

        // Random.Range with integers excludes the upper bound, so each short reply is picked with
        // equal chance.
        return randomIndex == 0 ? defaultDialogue : nothingDialogue; // Выбираем диалог на основе случайного числа
    }
}
