/*
 * Holds Lucy's scripted conversations and picks which one she says next, plus two voice clips her
 * NPC script plays. Start builds all five Dialogue objects, tinting each line with Lucy's parsed
 * colour or the player's colour, so they exist only after Start has run. GetAppropriateDialogue
 * reads and updates StoryManager flags to choose between the first meeting, the pipe request and
 * two random small-talk exchanges. LucyNPC calls that method on each interaction, and separately
 * reads the public needPipePart2, animator, anchor transform and trigger to stage the pipe
 * hand-over.
 */
using System.Collections.Generic;
using UnityEngine;

public class LucyDialogueHolder : MonoBehaviour
{
    /// <summary>
    /// One-shot flag: cleared on the first GetAppropriateDialogue call, so the greeting plays
    /// exactly once per instance of this component.
    /// </summary>
    private bool isFirstMeeting = true;
    private Dialogue firstMeeting;
    private Dialogue needPipePart1;
    /// <summary>
    /// Public because GetAppropriateDialogue never returns it; LucyNPC starts it itself after the
    /// pipe-search fade sequence.
    /// </summary>
    public Dialogue needPipePart2;
    private Dialogue defaultDialogue;
    private Dialogue nothingDialogue;
    private Color LucyCol;
    private Color SadCol;

    /// <summary>
    /// Animator driven by LucyNPC through the isTalking and isGivingPipe bool parameters.
    /// </summary>
    [SerializeField] public Animator anim;
    [SerializeField] public Transform lucyPosition;
    /// <summary>
    /// Interaction trigger that LucyNPC disables for the whole pipe sequence and re-enables at its
    /// end.
    /// </summary>
    [SerializeField] public BoxCollider2D trigger;

    [SerializeField] public AudioSource audioS;

    [SerializeField] public AudioClip mmm;
    [SerializeField] public AudioClip surch;

    public void Start()
    {
        CreateDialogues();
    }

    /// <summary>
    /// Swaps the shared AudioSource's clip and restarts it, so this cuts off whatever clip the
    /// source was playing, including the search sound.
    /// </summary>
    public void Mmm()
    {
        audioS.clip = mmm;
        audioS.Play();
    }
    public void Surching()
    {
        audioS.clip = surch;
        audioS.Play();
    }

    /// <summary>
    /// Reads PlayerControl.Instance, so that singleton must already be set when this Start runs;
    /// until then every dialogue field here is null, which LucyNPC's null check skips over.
    /// </summary>
    void CreateDialogues()
    {
        SadCol = PlayerControl.Instance.SadCol;
        ColorUtility.TryParseHtmlString("#E7D97E", out LucyCol);

        firstMeeting = new Dialogue
        {
            id = "Приветствие Люси",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Люси", text = "Добрый день! Меня зовут Люси, чем я могу быть полезна?", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Я...", textColor = SadCol},
                //2
                new DialogueLine { name = "Люси", text = "Ох, какое знакомое лицо... Печальное, но взгляд светлый. Кого-то ты мне очень напоминаешь.", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Я Сэд, внук Хоупа.", textColor = SadCol},
                //4
                new DialogueLine { name = "Люси", text = "Ты просто его копия! Скажу тебе то же, что всё время повторяла ему: улыбайся чаще, это пойдет твоим глазам.", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Дед завещал мне Башню. Не знаете, для чего она?", textColor = SadCol},
                //6
                new DialogueLine { name = "Люси", text = "Понятия не имею, но, так ли это важно? Она и так прекрасная.", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Или жуткая...", textColor = SadCol},
                //8
                new DialogueLine { name = "Люси", text = "Поздравляю с таким чудным подарком! Заходи в любое время.", textColor = LucyCol },
                new DialogueLine { name = "Люси", text = "Доставка, конечно, моментальная, но живых посетителей я люблю гораздо больше.", textColor = LucyCol },
            }
        };

        needPipePart1 = new Dialogue
        {
            id = "Нужна труба часть 1",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Люси", text = "Рада снова видеть тебя, дружок! Как твои дела?", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Сходил к Башне. Странно.", textColor = SadCol},
                //2
                new DialogueLine { name = "Люси", text = "Что случилось? Подарок не по душе?", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "У нас в семье никогда не было тесных связей, поэтому еще подростком я уехал.", textColor = SadCol},
                //4
                new DialogueLine { name = "Сэд", text = "О деде я почти не слышал, а теперь он оставляет мне ''Дело всей жизни'', которое я еще и должен закончить. Почему вообще я?", textColor = SadCol},
                new DialogueLine { name = "Люси", text = "Хоуп был закрытым, себе на уме, хмурым. Но таким увлеченным, и это было прекрасно. Ты мне его очень напоминаешь.", textColor = LucyCol },
                //6
                new DialogueLine { name = "Люси", text = " Думаю, для него ты был особенным, раз он доверил тебе самое главное.", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Может, вы и правы. Для Башни нужна труба. Найдется?", textColor = SadCol},
                new DialogueLine { name = "Люси", text = "Конечно!", textColor = LucyCol },
            }
        };

        needPipePart2 = new Dialogue
        {
            id = "Нужна труба часть 2",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Люси", text = "Нашла! Держи.", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Можно вопрос?", textColor = SadCol},
                //2
                new DialogueLine { name = "Люси", text = "А?", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Почему вы все время улыбаетесь? Это место ужасно.", textColor = SadCol},
                //4
                new DialogueLine { name = "Люси", text = "Я верю, что так могу сделать его чуточку лучше.", textColor = LucyCol },
            }
        };

        defaultDialogue = new Dialogue
        {
            id = "Обычный диалог с Люси",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Люси", text = "Чего желаете?", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Ничего, спасибо.", textColor = SadCol},
            }
        };

        nothingDialogue = new Dialogue
        {
            id = "Обычный диалог с Люси",
            lines = new List<DialogueLine>
            {
                //0
                new DialogueLine { name = "Люси", text = "Нужна помощь?", textColor = LucyCol },
                new DialogueLine { name = "Сэд", text = "Нет, спасибо.", textColor = SadCol},
            }
        };
    }

    /// <summary>
    /// Checks in a fixed priority order: first meeting, then the pipe request, then a coin flip
    /// between the two small-talk dialogues.
    /// </summary>
    public Dialogue GetAppropriateDialogue()
    {
        if (isFirstMeeting)
        {
            // Cleared before the StoryManager calls, so a repeat interaction can never count
            // Lucy's first talk twice toward the total that CheckFirstTalks evaluates.
            isFirstMeeting = false;
            StoryManager.Instance.howManyFirstTalks++;
            Debug.Log(StoryManager.Instance.howManyFirstTalks);
            StoryManager.Instance.CheckFirstTalks();
            return firstMeeting;
        }

        // Not one-shot: as long as havePaper is true and havePipe stays false, every interaction
        // returns the part-1 dialogue, which LucyNPC routes into the pipe sequence.
        if (StoryManager.Instance.havePaper && StoryManager.Instance.havePipe == false)
            return needPipePart1;

        // Unity's integer Random.Range excludes the upper bound, so select is 0 or 1 with equal
        // odds: 0 gives defaultDialogue, 1 gives nothingDialogue.
        int select = Random.Range(0, 2);
        Debug.Log(select);
        if (select == 0)
        {
            return defaultDialogue;
        }

        return nothingDialogue;
    }
}
