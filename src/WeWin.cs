/*
 * Keeps win state across scenes. StaticClass holds static flags, and Win is a singleton kept alive
 * by DontDestroyOnLoad whose WeWin method raises isWeWin.
 */
using UnityEngine;

public static class StaticClass
{
    public static bool isWeWin = false;
    public static bool introHasPlayed = false;
}

public class Win : MonoBehaviour
{
    public static Win Instance;
    public bool isWeWin;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Any later copy, for example one from reloading a scene, is destroyed, so the first
            // instance stays in Instance.
            Destroy(gameObject);
        }
        isWeWin = false;

        Debug.Log("Выполнили 1 раз, если два раза ГГ");
        Debug.Log(isWeWin);
    }

    void Start()
    {
        if (isWeWin)
        {
            Debug.Log("Показать экран победы!");
        }
    }

    public void WeWin()
    {
        isWeWin = true;
        Debug.Log(isWeWin);
    }
}
