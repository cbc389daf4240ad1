/*
 * Tower interaction that hands the player the paper. It fades to black, shows the paper image,
 * marks the paper open on PlayerControl and records the pickup in StoryManager. It then fades
 * back, runs a three-line reaction dialogue and waits for it to end. Finally it enables
 * monolAfterPaper and deactivates its own object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TakePaperInTower : Interactable
{
    [SerializeField] private GameObject monolAfterPaper;
    private Dialogue paperDialogue;
    private Color SadCol;

    private void Awake()
    {
        CreateDialogue();
    }

    public override void PerformAction()
    {
        FadeOutAndIn();
    }

    private void CreateDialogue()
    {
        // Reads PlayerControl.Instance in Awake, so PlayerControl's Awake must already have set
        // Instance and SadCol.
        SadCol = PlayerControl.Instance.SadCol;

        paperDialogue = new Dialogue
        {
            id = "Реакция на инструкцию",
            
            lines = new System.Collections.Generic.List<DialogueLine>
            {
                new DialogueLine { name = "Сэд", text = "То есть башня даже не готова? Что за подарок такой...", textColor = SadCol },
                new DialogueLine { name = "Сэд", text = "Хотя, вроде осталось совсем немного", textColor = SadCol },
                new DialogueLine { name = "Сэд", text = "Эх... Попробую что-то сделать." , textColor = SadCol }
            }
        };
    }


    public void FadeOutAndIn()
    {
        StartCoroutine(FadeOutInRoutine(ScreenFader.Instance.defaultFadeDuration));
    }

    IEnumerator FadeOutInRoutine(float duration)
    {
        if (ScreenFader.Instance.fadeImage == null) yield break;

        // Создание затемнения (выходит вместе с бумагой)
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(1f, duration)); // Увеличиваем alpha до 1

        // Появление бумаги
        if (ScreenFader.Instance.paperImage != null)
        {
            ScreenFader.Instance.paperImage.gameObject.SetActive(true);
            // While isPaperOpen is true, PlayerControl stops movement and its paper key closes the
            // sheet.
            PlayerControl.Instance.isPaperOpen = true;
            Debug.Log(PlayerControl.Instance.isPaperOpen);
            yield return new WaitForSeconds(0.2f);
        }

        // Runs 0.2 s after the paper appears and before the fade back, so the shelf and icons are
        // already visible when the screen clears.
        StoryManager.Instance.GetPaper();

        // Затемнение исчезно по причине появления бумаги
        yield return StartCoroutine(ScreenFader.Instance.FadeTo(0f, duration)); // уменьшение alpha до 0 (показать бумагу)


        if (paperDialogue != null && DialogueSystem.Instance != null)
        {
            DialogueSystem.Instance.StartDialogue(paperDialogue, null);

            // Ждём, пока диалог не закончится
            while (DialogueSystem.Instance.isDialogueActive)
            {
                yield return null;
            }
        }

        monolAfterPaper.SetActive(true);
        // Deactivating the object ends this coroutine and removes the interaction from the scene.
        gameObject.SetActive(false);
    }
}
