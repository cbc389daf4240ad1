using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using Random = UnityEngine.Random;
using TMPro;
using System.Runtime.CompilerServices;

/// <summary>
/// Player movement, jumping, footsteps and the instruction-sheet toggle. Only the first instance
/// survives as Instance; later copies destroy their own GameObject.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    // Синглтон
    public static PlayerControl Instance;

    #region Components

    [Header("Player Component References")]
    [SerializeField] Rigidbody2D rb;
    [SerializeField] public Animator playerAnimator;
    [SerializeField] public GameObject monolPanel;
    [SerializeField] public AudioSource monolAudio;

    [SerializeField] Transform spriteTransform;

    // Земля - для грации
    [Header("Grounding")]
    [SerializeField] LayerMask groundLayer;
    [SerializeField] Transform groundCheck;
    #endregion

    #region Player Settings
    [Header("Player Settings")]
    [SerializeField] float jumpPower;
    [SerializeField] float maxJumpTime;
    [SerializeField] float horizontalLower; // сила горизонтального торможения = lower * горизонтальное значение игрока
    [SerializeField] float normalGravity; // нормальная гравитация
    [SerializeField] float maxBrakeGravity; // тормоз при отпускании (если персонаж поднимается вверх)
    [SerializeField] float maxFallingGravity; // гравитация при падении
    #endregion

    #region Movement Setting
    [Header("Movement Settings")]
    [SerializeField] public float walkSpeed;
    [SerializeField] float acceleration;
    [SerializeField] float deceleration;
    [SerializeField] float airControl;
    #endregion

    #region Audio Settings
    [Header("Audio")]
    [SerializeField] AudioSource audioSource; // аудио источник
    [SerializeField] float stepInterval = 0.5f;
    [SerializeField] float volume = 0.5f;

    [Header("Pitch Settings")]
    [SerializeField] float minPitch = 0.8f;
    [SerializeField] float maxPitch = 1.2f;
    #endregion

    float horizontal; // горизонтальное значение игрока
    bool isFalling; // переменная, показывающая, начал ли игрок падать
    bool isBraking; // ---------- || -------- если ли торможение при отпускании кнопки
    float targetSpeed; // целевая скорость, к которой нужно стремиться (Update)
    float currentSpeed; // текущая скорость персонажа
    float speedX;
    float lastDirection; // последнее направление (для флипа)
    float currentDirection; // последнее направление (для флипа)
    public bool isPaperOpen;
    public bool inProcessOfPaper;
    public bool isMonologue;

    public Color SadCol;

    [SerializeField] float increasedGravity; // увеличенная гравитация

    float stepTimer; // таймер для шагов

    // Что будет при старте программы
    void Awake()
    {
        isMonologue = false;

        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // SadCol is filled here in Awake, so other scripts that read it in their own Awake depend
        // on this one running first.
        ColorUtility.TryParseHtmlString("#EC9A4F", out SadCol);
    }

    void FixedUpdate()
    {
        // Если какой-либо диалог активен или мы только открыли бумагу
        if (DialogueSystem.Instance.isDialogueActive || isPaperOpen || GameManager.Instance.isPaused)
        {
            StopPlayer();

            return;
        }

        float accelerationValue = 0f; // ускорение в текущем кадре

        // Определение направления взгляда
        if (Mathf.Abs(currentSpeed) > 0.1f)
        {
            lastDirection = Mathf.Sign(currentSpeed);
            FlipPlayer(currentSpeed);
        }

        // Если игрок на земле
        if (IsGrounded())
        {
            // и он стоит на месте, анимацию бега убрать
            if (horizontal == 0f)
            {
                playerAnimator.SetBool("isMoving", false);
                // Zero makes the first step sound play on the first moving frame rather than after
                // a full interval.
                stepTimer = 0f; // сбрасываем таймер шагов
            }
            else
            {
                // если бежит -> анимация
                playerAnimator.SetBool("isMoving", true);

                // Обновляем таймер шагов
                stepTimer -= Time.deltaTime;
                if (stepTimer <= 0f)
                {
                    PlayFootstep();
                    stepTimer = stepInterval; // Сбрасываем таймер
                }
            }

            // Landing resets gravity and the falling flag so the next jump release can brake
            // again.
            rb.gravityScale = normalGravity;
            isFalling = false;
            targetSpeed = horizontal * walkSpeed; // Целевая скорость как произведение горизонтального значения игрока и ходьбы
        }

        // Acceleration applies while a direction is held, deceleration once the target speed is
        // about zero.
        accelerationValue = Mathf.Abs(targetSpeed) > 0.01f ? acceleration : deceleration; // если игрок бежит (числовое значение)
        // current - до какого значения стремится, targetSpeed - до какого значения идти, accelerationValue*время... - длительность
        currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, accelerationValue * Time.fixedDeltaTime);

        // Горизонтальное движение (персонажу) + его вертикальная скорость
        rb.linearVelocity = new Vector2(currentSpeed, rb.linearVelocity.y);
    }

    // Стоп
    private void StopPlayer()
    {
        playerAnimator.SetBool("isMoving", false);
        targetSpeed = 0f;
        currentSpeed = 0f;
        rb.linearVelocity = new Vector2(0f, rb.linearVelocity.y);
    }

    // Увеличение гравитации при падении
    void IncreaseFallingGravity()
    {
        // Если текущее ускорение падения < максимального ускорения падения
        if (rb.gravityScale < maxFallingGravity)
        {
            // Текущая гравитация = текущей + на основе времени
            rb.gravityScale += 100f * Time.fixedDeltaTime;
            // Ограничение
            rb.gravityScale = Mathf.Min(rb.gravityScale, maxFallingGravity);
        }
    }

    // Движение
    public void Move(InputAction.CallbackContext context)
    {
        horizontal = context.ReadValue<Vector2>().x;
    }

    void PlayFootstep()
    {
        // With no clip assigned, footsteps are silently skipped.
        if (audioSource.clip != null)
        {
            audioSource.pitch = Random.Range(minPitch, maxPitch);
            audioSource.Play();
        }
    }

    public void Esc(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            GameManager.Instance.EscAction();
        }
    }

    // Показ бумаги
    public void ShowPaper(InputAction.CallbackContext context)
    {
        // Если нажата и игра не на паузе
        if (context.performed && !GameManager.Instance.isPaused)
        {
            Debug.Log("Нажимаем R");

            // Если бумаги ещё нет
            if (!StoryManager.Instance.havePaper)
            {
                Debug.Log("У нас НЕТ бумаги ещё");
                return;
            }

            // Если процесс идёт ещё
            if (inProcessOfPaper)
            {
                Debug.Log("Мы в процессе открывания бумаги? НЕ ДОЛЖНЫ БЫТЬ");
                return;
            }

            // Если идёт диалог
            if (DialogueSystem.Instance.isDialogueActive)
            {
                Debug.Log("Какой-то диалог активен!");
                return;
            }

            // Если бумага открыта -> закрыть
            if (isPaperOpen)
            {
                Debug.Log("Закрываем бумагу");
                ClosePaper();
                // The flag is cleared at the start of the close fade, so movement resumes while
                // the screen is still darkening.
                isPaperOpen = false;
            }
            else
            {
                Debug.Log("Открываем бумагу");
                OpenPaper();
            }
        }
    }

    void ClosePaper()
    {
        StartCoroutine(ClosePaperCorutine());
    }

    /// <summary>
    /// Fades to black, hides the sheet, then fades back; inProcessOfPaper blocks a second toggle
    /// until the end.
    /// </summary>
    IEnumerator ClosePaperCorutine()
    {
        inProcessOfPaper = true; // флаг, что процесс идёт

        // Затемнение (чтобы бумага вместе с ним стала появляться)
        yield return StartCoroutine(FadeTo(1f, 0.3f));

        // Выключение бумаги
        if (ScreenFader.Instance.paperImage != null)
        {
            ScreenFader.Instance.paperImage.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }

        // Включение затемнения (когда бумага уже исчезла)
        yield return StartCoroutine(FadeTo(0f, 0.3f));

        inProcessOfPaper = false;
    }

    void OpenPaper()
    {
        StartCoroutine(OpenPaperCorutine());
    }

    IEnumerator OpenPaperCorutine()
    {
        inProcessOfPaper = true; // флаг, что процесс идёт
        // Ищем затемнение (чтобы сделать общий задний фон - затемнённый)
        if (ScreenFader.Instance.fadeImage == null) yield break;

        // Создание затемнения (выходит вместе с бумагой)
        yield return StartCoroutine(FadeTo(1f, 0.3f)); // Увеличиваем alpha до 1

        // Появление бумаги
        if (ScreenFader.Instance.paperImage != null)
        {
            ScreenFader.Instance.paperImage.gameObject.SetActive(true);
            // isPaperOpen is only set when the sheet image exists, so without one the player is
            // never frozen.
            isPaperOpen = true;
            yield return new WaitForSeconds(0.2f);
        }

        // Затемнение исчезно по причине появления бумаги
        yield return StartCoroutine(FadeTo(0f, 0.3f)); // уменьшение alpha до 0 (показать бумагу)

        inProcessOfPaper=false;
    }

    /// <summary>
    /// Fades from the current alpha, so an interrupted fade continues from where it stopped. A zero
    /// duration skips the loop and snaps straight to the target.
    /// </summary>
    IEnumerator FadeTo(float targetAlpha, float duration)
    {
        if (ScreenFader.Instance.fadeImage == null) yield break;

        Color color = ScreenFader.Instance.fadeImage.color;
        float startAlpha = color.a;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            color.a = Mathf.Lerp(startAlpha, targetAlpha, elapsed / duration);
            ScreenFader.Instance.fadeImage.color = color;

            yield return null;
        }

        color.a = targetAlpha;
        ScreenFader.Instance.fadeImage.color = color;
    }

    // Флип
    public void FlipPlayer(float direction)
    {
        // Если игрок есть и активен
        if (direction != 0 && spriteTransform != null)
        {
            // Получаем размеры игрока
            Vector3 spriteScale = spriteTransform.localScale;

            // Sprite.Scale = первоначальное состояние Sprite.Scale * на противоположное значение игрока (если направиться в право, то будет -1 -> флип)
            spriteScale.x = Mathf.Abs(spriteScale.x) * Mathf.Sign(direction * -1.0f);

            // Текущие размеры = текущ размеры * флиппнутные размеры (обновление)
            spriteTransform.localScale = spriteScale;
        }
    }

    // Прыжок
    public void Jump(InputAction.CallbackContext context)
    {
        // The impulse is applied once on press; holding the button adds no height, and maxJumpTime
        // is not read here.
        if (context.started && IsGrounded())
        {
            rb.AddForce(Vector2.up * jumpPower, ForceMode2D.Impulse);
        }

        // Если кнопка прыжка отпущена и игрок не падает
        if (context.canceled && !isFalling)
        {
            isBraking = true;
            GravityManipulation();
        }
    }

    // Взаимодействие с гравитацией
    void GravityManipulation()
    {
        // Устанавливаем гравитацию = вперёд и назад, куда, -> Тормоз при max, с определённым коэф. (показывающим, с какой скоростью мы будем спускаться)
        rb.gravityScale = Mathf.MoveTowards(rb.gravityScale, maxBrakeGravity, 100f * Time.fixedDeltaTime);

        // Если слишком медленно падаем (или поднимаемся) -> переходим в состояние падения
        if (rb.linearVelocity.y <= 0.1f)
        {
            rb.gravityScale = normalGravity;
            isFalling = true;
            isBraking = false;
        }
    }

    // Нахождение на земле?
    private bool IsGrounded()
    {
        // A horizontal 1 by 0.1 capsule at groundCheck; the width is fixed in world units and does
        // not follow the sprite scale.
        return Physics2D.OverlapCapsule(groundCheck.position, new Vector2(1f, 0.1f), CapsuleDirection2D.Horizontal, 0f, groundLayer);
    }
}
