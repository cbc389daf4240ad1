using UnityEngine;

/// <summary>
/// Singleton that owns the pause: Esc shows or hides the pause menu and stops or restarts time.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    [SerializeField] private GameObject pauseMenu;

    public bool isPaused;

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

    public void EscAction()
    {
        isPaused = !isPaused;
        pauseMenu.SetActive(isPaused);
        // Нулевой масштаб времени останавливает движение, физику и ожидания корутин
        Time.timeScale = isPaused ? 0f : 1f;
    }
}
