/*
 * Handles main menu buttons: loading the gameplay scene, quitting, and showing or hiding a
 * settings panel animated through Animator triggers. Start hides both panel objects so the menu
 * opens without them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsMainMenu : MonoBehaviour
{
    [SerializeField] private GameObject settingsBG;
    [SerializeField] private GameObject settings;
    [SerializeField] private Animator settingsAnimator;
    [SerializeField] public AudioSource audioS;

    private void Start()
    {
        settingsBG.SetActive(false);
        settings.SetActive(false);
    }
    public void StartBut() 
    {
        // The name must match a scene added to the build settings.
        SceneManager.LoadScene("GamePlayScene");
    }
    public void SettingsBut() 
    {
        settingsBG.SetActive(true);
        Debug.Log("GM_открыли");
        settings.SetActive(true);
        settingsAnimator.SetTrigger("triggered");
    }
    public void CloseSettings()
    {
        audioS.Play();
        // Only the background is hidden; the panel stays active and receives the same trigger used
        // to open it.
        settingsBG.SetActive(false);
        Debug.Log("GM_закрыли");
        settingsAnimator.SetTrigger("triggered");
    }
    public void QuitGame() 
    {
        Application.Quit();
    }
    public void AboutAuthor() 
    {
        audioS.Play();
        settingsAnimator.SetTrigger("trForAuthor");
    }
}
