/*
 * Registers itself globally and places text messages at given positions. PushMessage creates a new
 * object from a chosen prefab on every call. The fixed message is one existing object that is
 * moved, filled and shown, then hidden again by PopFixedMessage.
 */
using UnityEngine;
using UnityEngine.Events;
using MM = MyUtils;
using UGUI = UnityEngine.UI;

public class MessageNotifier : MonoBehaviour
{
    public GameObject[] m_messagePrefab;

    public GameObject m_fixedMessage;

    /// <summary>
    /// Preset message colors, kept static so they can be used without an instance.
    /// </summary>
    public static Color COLOR_BLOOD = MM.HexToColor(0xFF2300); // red
    public static Color COLOR_MANA = MM.HexToColor(0xACFF); // light blue
    public static Color COLOR_GOLD = MM.HexToColor(0xFDE00F); // gold
    public static Color COLOR_CRITICAL = MM.HexToColor(0xFFFFFF); //white
    public static Color COLOR_COMBO = MM.HexToColor(0xFFFFFF);

    private void Awake()
    {
        GameStats.m_messageNotifier = this;
    }

    public GameObject PushMessage(Vector2 target, Vector2 targetOffset, string message, Color color, int fontSz = -1, int id = 0)
    {
        // id chooses the prefab, and the message text lives in the Text on that prefab's first
        // child.
        var go = GameObject.Instantiate(m_messagePrefab[id], transform);

        var messageText = go.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();
        go.transform.position = target + targetOffset;
        messageText.text = message;
        messageText.color = color;

        // A fontSz of zero or less, including the default of -1, keeps the prefab's font size.
        if (fontSz > 0)
        {
            messageText.fontSize = fontSz;
        }

        // The new object is returned so the caller can keep a reference to it.
        return go;
    }

    public void PushFixedMessage(Vector2 target, Vector2 targetOffset, 
        string message, Color color)
    {
        // A second call overwrites the text, color and position of the message already showing.
        var text = m_fixedMessage.GetComponent<UGUI.Text>();
        m_fixedMessage.transform.position = target + targetOffset;
        text.text = message;
        text.color = color;
        m_fixedMessage.SetActive(true);
    }

    public void PopFixedMessage()
    {
        m_fixedMessage.SetActive(false);
    }
}
