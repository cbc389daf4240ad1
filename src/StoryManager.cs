/*
 * Tracks story progress as a scene singleton: which items the player holds, how many are
 * installed, and which triggers, icons and tasks are unlocked. StartGame hides later-stage objects
 * and disables the monologue colliders. An optional intro then shows the will screen with voice
 * playback, and CloseHopesWill fades from it into play. Pickups raise countItems and installs
 * raise count; reaching 3 on either unlocks the next stage through CheckCountItems or
 * CheckFinalTasks. Other scripts read the public flags; for example, PlayerControl requires
 * havePaper before it toggles the paper.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoryManager : MonoBehaviour
{
    [Header("Paper/tower")]
    [SerializeField] private GameObject paperIcon;
    [SerializeField] private GameObject towerPath;
    [SerializeField] private GameObject finalTask;
    
    [Header("Gear")]
    [SerializeField] private GameObject gearIcon;
    [SerializeField] private GameObject gearTask;
    [SerializeField] private Sprite gearHave;
    [SerializeField] private Sprite gearDone;
    private Image gearImage;
    
    [Header("Pipe")]
    [SerializeField] private GameObject pipeIcon;
    [SerializeField] private GameObject pipeTask;
    [SerializeField] private Sprite pipeHave;
    [SerializeField] private Sprite pipeDone;
    private Image pipeImage;

    [Header("Dictaphone")]
    [SerializeField] private GameObject dictaphoneIcon;
    [SerializeField] private GameObject dictaphoneTask;
    [SerializeField] private Sprite dictaphoneHave;
    [SerializeField] private Sprite dictaphoneDone;
    [SerializeField] private Sprite dictaphoneWithMusic;
    [SerializeField] public GameObject bedTr;
    [SerializeField] public GameObject shelf;
    [SerializeField] private GameObject dictTask;

    [Header("Hope`s will")]
    [SerializeField] private GameObject hopesWill;
    [SerializeField] private GameObject butCont;
    [SerializeField] private AudioSource audioS;
    [SerializeField] private AudioSource audioSMainMusic;
    [SerializeField] private AudioSource audioS_DAD;

    private Image dictaphoneImage;

    [Header("Monologues")]
    [SerializeField] private GameObject monolGoToTower;
    [SerializeField] private GameObject monolHelpHope;
    [SerializeField] private GameObject monolMaybeRichag;
    [SerializeField] private TextMeshProUGUI but_E;

    /// <summary>
    /// When set, the game opens on the will screen with input blocked through isDialogueActive;
    /// otherwise the main music starts at once.
    /// </summary>
    [SerializeField] private bool DOIWANNASEETHEHOPESEILL;

    public bool haveGear, havePipe, haveMusic, haveDictaphone;

    public bool havePaper;


    public int howManyFirstTalks; // сколько монологов было


    public bool theNextDay;
    public bool isHaveEverything;

    /// <summary>
    /// Raised by GearDone, PipeDone and MusicDone; at 3 the final task unlocks.
    /// </summary>
    private int count; // сколько предметов
    /// <summary>
    /// Raised by GetGear, GetPipe and GetMusic but not by GetDictaphone; at 3 it sets
    /// isHaveEverything.
    /// </summary>
    private int countItems;

    /// <summary>
    /// Static, so it survives scene reloads: after the first full viewing, the continue button
    /// appears immediately on later showings.
    /// </summary>
    private static int howManyTimesShowHopesWill = 0;

    public static StoryManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        StartGame();
    }

    private void StartGame()
    {
        // Later-stage objects start hidden; towerPath, shelf, dictTask and finalTask are switched
        // on by the check and item methods below.
        bedTr.SetActive(false);
        towerPath.SetActive(false);
        shelf.SetActive(false);
        dictTask.SetActive(false);
        finalTask.SetActive(false);

        monolHelpHope.GetComponent<BoxCollider2D>().enabled = false;
        monolGoToTower.GetComponent<BoxCollider2D>().enabled = false;
        monolMaybeRichag.GetComponent<BoxCollider2D>().enabled = false;


        haveGear = false;
        havePipe = false;
        haveMusic = false;
        haveDictaphone = false;
        havePaper = false;
        theNextDay = false;
        isHaveEverything = false;

        // Icon images are cached here, so the item methods must not run before Start.
        gearImage = gearIcon.GetComponentInChildren<Image>();
        pipeImage = pipeIcon.GetComponentInChildren<Image>();
        dictaphoneImage = dictaphoneIcon.GetComponentInChildren<Image>();

        butCont.SetActive(false);

        if (DOIWANNASEETHEHOPESEILL)
        {
            DialogueSystem.Instance.isDialogueActive = true;
            StartCoroutine(HopesWillDad());
        }
        else
        {
            audioSMainMusic.Play();
        }
    }

    IEnumerator HopesWillDad()
    {
        hopesWill.SetActive(true);
        audioS_DAD.Play();

        // On repeat showings the button is offered at once; the first time it waits until the
        // voice clip ends, plus 1 s.
        if (howManyTimesShowHopesWill >= 1)
        {
            butCont.SetActive(true);
        }
        else
        {
            yield return new WaitWhile(() => audioS_DAD.isPlaying);
            yield return new WaitForSeconds(1);
            butCont.SetActive(true);
            howManyTimesShowHopesWill++;
        }
    }

    public void CloseHopesWill()
    {
        StartCoroutine(Arrive());
    }

    /// <summary>
    /// Fades to black, hides the will, plays audioS through 6 s of black and fades back. It then
    /// releases the input lock, starts the main music and flashes the but_E hint for about 4 s.
    /// </summary>
    IEnumerator Arrive()
    {
        // Закрытие заднего фона
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, ScreenFader.Instance.defaultFadeDuration));

        hopesWill.SetActive(false);

        audioS.Play();
        yield return new WaitForSeconds(3f);

        yield return new WaitForSeconds(3f);

        // Возвращаемся в реальность
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, ScreenFader.Instance.defaultFadeDuration));

        DialogueSystem.Instance.isDialogueActive = false;
        audioSMainMusic.Play();


        but_E.gameObject.SetActive(true);
        StartCoroutine(ScreenFader.Instance.FadeText(but_E, 1f)); // анимация текста, что подвинуть рычаг
        yield return new WaitForSeconds(3f);
        StartCoroutine(ScreenFader.Instance.FadeText(but_E, 0f));
        yield return new WaitForSeconds(1f);
        but_E.gameObject.SetActive(false);
    }

    /// <summary>
    /// Callers raise howManyFirstTalks before calling; at 3 or more it opens the tower path and its
    /// monologue trigger, and repeat calls only re-apply the same state.
    /// </summary>
    public void CheckFirstTalks()
    {
        if (howManyFirstTalks >= 3)
        {
            towerPath.SetActive(true);
            monolGoToTower.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    public void CheckFinalTasks()
    {
        // Any three Done calls reach 3, for example GearDone, PipeDone and MusicDone in any order.
        if (count >= 3)
        {
            monolMaybeRichag.GetComponent<BoxCollider2D>().enabled = true;
            finalTask.SetActive(true);
        }
    }

    public void CheckCountItems()
    {
        if (countItems >= 3)
        {
            isHaveEverything = true;
            monolHelpHope.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    IEnumerator OpenPath()
    {
        yield return null;
    }

    #region Items
    public void GetGear()
    {
        haveGear = true;
        gearImage.sprite = gearHave;
        gearTask.SetActive(true);
        countItems++;
        CheckCountItems();
    }

    public void GearDone()
    {
        count++;
        gearImage.sprite = gearDone;
        CheckFinalTasks();
    }

    public void GetPipe()
    {
        havePipe = true;
        pipeImage.sprite = pipeHave;
        pipeTask.SetActive(true);
        countItems++;
        CheckCountItems();
    }

    public void PipeDone()
    {
        count++;
        pipeImage.sprite = pipeDone;
        CheckFinalTasks();
    }

    public void GetMusic()
    {
        haveMusic = true;
        dictaphoneImage.sprite = dictaphoneWithMusic;
        dictTask.SetActive(true);
        countItems++;
        CheckCountItems();
    }

    /// <summary>
    /// Only swaps the icon and does not count toward countItems; GetMusic later replaces this
    /// sprite.
    /// </summary>
    public void GetDictaphone()
    {
        haveDictaphone = true;
        dictaphoneImage.sprite = dictaphoneHave;
    }

    public void MusicDone()
    {
        count++;
        dictaphoneImage.sprite = dictaphoneDone;
        CheckFinalTasks();
    }

    /// <summary>
    /// havePaper is the flag that PlayerControl.ShowPaper requires before it opens or closes the
    /// paper.
    /// </summary>
    public void GetPaper()
    {
        havePaper = true;
        paperIcon.SetActive(true);

        // Появление иконки готовых предметов
        shelf.SetActive(true);
        gearIcon.SetActive(true);
        dictaphoneIcon.SetActive(true);
        pipeIcon.SetActive(true);
    }
    #endregion

    public void FinishTheGame()
    {
        // Loads the scene by name, so a scene called MainMenu must be in the build settings.
        SceneManager.LoadScene("MainMenu");
    }
}
