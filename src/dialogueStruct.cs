using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Dialogue {
    /// <summary>
    /// BoltIvanovichNPC compares this value literally to pick the gear sequence.
    /// </summary>
    public string id; // Уникальный идентификатор диалога
    public string displayName; // Отображаемое имя NPC
    /// <summary>
    /// The lines are excluded from Unity serialization and are only filled in code.
    /// </summary>
    [System.NonSerialized]
    public List<DialogueLine> lines; // Линии диалога
}

[System.Serializable]
public class DialogueLine {
    /// <summary>
    /// Used for both the speaker name and the line text.
    /// </summary>
    public Color textColor = Color.white; // Цвет текста

    [TextArea(2, 5)]
    public string name;
    public string text; // Текст линии диалога
}
