using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Base of everything the player uses with E: the E prompt fades in while the player stands in the
/// trigger, and a press of E there calls PerformAction.
/// </summary>
public abstract class Interactable : MonoBehaviour
{
    private const float FadeDuration = 0.3f;

    [SerializeField] private SpriteRenderer promptSprite;

    protected GameObject currentPlayer;
    private Coroutine fadeCoroutine;

    protected virtual void Start()
    {
        // Подсказка скрыта, пока игрок не подойдёт
        Color color = promptSprite.color;
        color.a = 0f;
        promptSprite.color = color;
    }

    private void Update()
    {
        if (currentPlayer != null && Keyboard.current != null && Keyboard.current.eKey.wasPressedThisFrame)
        {
            PerformAction();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            currentPlayer = other.gameObject;
            FadeSprite(1f);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            currentPlayer = null;
            FadeSprite(0f);
        }
    }

    /// <summary>
    /// Fades the prompt from its current alpha; a new fade replaces the one still running.
    /// </summary>
    protected void FadeSprite(float targetAlpha)
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        fadeCoroutine = StartCoroutine(FadeSpriteRoutine(targetAlpha));
    }

    private IEnumerator FadeSpriteRoutine(float targetAlpha)
    {
        Color color = promptSprite.color;
        float startAlpha = color.a;
        float elapsed = 0f;

        while (elapsed < FadeDuration)
        {
            elapsed += Time.deltaTime;
            color.a = Mathf.Lerp(startAlpha, targetAlpha, elapsed / FadeDuration);
            promptSprite.color = color;
            yield return null;
        }

        color.a = targetAlpha;
        promptSprite.color = color;
    }

    public abstract void PerformAction();
}
