using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.InputSystem;

/// <summary>
/// Singleton that shows a queue of lines with a typing effect and advances them on Space.
/// </summary>
public class DialogueSystem: MonoBehaviour {

    [Header("Dialogue Settings")]
    [SerializeField]
    private float typingSpeed = 0.05f;
    [SerializeField]
    private bool useTypingEffect = true;

    [Header("UI References")]
    [SerializeField]
    private GameObject dialoguePanel;
    [SerializeField]
    private TextMeshProUGUI speakerNameText;

    [SerializeField]
    private TextMeshProUGUI dialogueText;

    public static DialogueSystem Instance { get; private set; }

    // Модель данных диалога
    private Dictionary<string, List<Dialogue> > npcDialogues = new Dictionary<string, List<Dialogue> >();
    

    // Состояние диалога
    private Queue<DialogueLine> currentDialogueLines;
    private DialogueLine currentLine;
    private bool isTyping;
    private Coroutine typingCoroutine;
    /// <summary>
    /// Callers poll this flag to wait for the end of a dialogue, and some set it themselves to
    /// block interaction.
    /// </summary>
    public bool isDialogueActive;

    private void Awake() {
        // Реализуем шаблон Singleton
        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
            return;
        }
    }

    private void Start() {
        // По умолчанию панель диалогов должна быть скрыта
        if (dialoguePanel != null) {
            dialoguePanel.SetActive(false);
        }
    }

    private void Update() {
        // Обработка ввода пользователя
        if (dialoguePanel != null && dialoguePanel.activeSelf) {
            if (Keyboard.current != null && Keyboard.current.spaceKey.wasPressedThisFrame) {
                
                ContinueDialogue();
            }
        }
    }

    /// <summary>
    /// Начать указанный диалог
    /// </summary>
    /// <param name="dialogue">Диалог для отображения</param>
    /// <param name="targetTransform">Цель, к которой повернётся игрок</param>
    public void StartDialogue(Dialogue dialogue, Transform targetTransform = null) {
        Debug.Log(PlayerControl.Instance.isMonologue);
        if (dialogue == null || dialogue.lines == null || dialogue.lines.Count == 0) {
            Debug.LogWarning("Cannot start empty dialogue");
            return;
        }
        PlayerControl.Instance.playerAnimator.SetBool("isTalking", true);

        isDialogueActive = true;

        if (targetTransform != null) {
            LookAtTarget(targetTransform);
        }

        // Копируем линии диалога в очередь для удобного доступа
        currentDialogueLines = new Queue<DialogueLine>(dialogue.lines);

        // Активируем панель диалогов
        if (dialoguePanel != null) {
            dialoguePanel.SetActive(true);
            PauseGame(true);
            DisplayNextLine();
        }
    }

    /// <summary>
    /// Отображение следующей реплики диалога
    /// </summary>
    private void DisplayNextLine() {
        // Reaching the end of the queue is the only normal path to EndDialogue.
        if (currentDialogueLines.Count == 0) {
            EndDialogue();
            return;
        }

        currentLine = currentDialogueLines.Dequeue();
        if (speakerNameText != null) {
            speakerNameText.text = currentLine.name;
            Debug.Log(currentLine.textColor);
            speakerNameText.color = currentLine.textColor;
        }


        // Используем эффект печати или показываем полностью мгновенно
        if (useTypingEffect && dialogueText != null) {

            dialogueText.color = currentLine.textColor;
            // Stops the previous typing coroutine so two of them never write to the same text.
            if (typingCoroutine != null) {
                StopCoroutine(typingCoroutine);
            }
            typingCoroutine = StartCoroutine(TypeLine(currentLine.text));
        } else {

            if (dialogueText != null) {
                dialogueText.color = currentLine.textColor;
                dialogueText.text = currentLine.text;
            }
        }
    }

    /// <summary>
    /// Эффект печати текста с задержкой
    /// </summary>
    private System.Collections.IEnumerator TypeLine(string line) {
        isTyping = true;
        dialogueText.text = "";

        foreach (char letter in line) {

            dialogueText.text += letter;


            // Uses real time so typing still advances if timeScale is set to zero.
            yield return new WaitForSecondsRealtime(typingSpeed);
        }

        isTyping = false;
        typingCoroutine = null;
    }

    /// <summary>
    /// Пропустить текущую реплику или перейти к следующей
    /// </summary>
    public void ContinueDialogue() {
        if (!dialoguePanel.activeSelf) {
            return;
        }

        // Если идет печать текста, показываем его полностью
        if (isTyping && typingCoroutine != null) {
            StopCoroutine(typingCoroutine);
            dialogueText.text = currentLine.text;
            isTyping = false;
            typingCoroutine = null;
            return;
        }

        // Переходим к следующей реплике
        DisplayNextLine();
    }

    /// <summary>
    /// Завершение диалога
    /// </summary>
    private void EndDialogue() {

        // During a monologue, the talking animation is left on.
        if (!PlayerControl.Instance.isMonologue) {
            // Завершаем анимацию разговора
            PlayerControl.Instance.playerAnimator.SetBool("isTalking", false);
        }
        // Скрываем панель диалогов
        dialoguePanel.SetActive(false);

        // Возобновляем игру
        PauseGame(false);

        // Сбрасываем состояние
        isDialogueActive = false;
    }

    /// <summary>
    /// Повернуть игрока лицом к цели
    /// </summary>
    private void LookAtTarget(Transform target) {
        // Рассчитываем направление взгляда
        float directionX = target.position.x - PlayerControl.Instance.transform.position.x;

        // Zero horizontal distance leaves facing unchanged, because Sign(0) returns 1 and would
        // force a flip.
        if (directionX != 0) {
            float directionSign = Mathf.Sign(directionX);
            PlayerControl.Instance.FlipPlayer(directionSign);
        }
    }

    private void PauseGame(bool pause) {
    }



}
