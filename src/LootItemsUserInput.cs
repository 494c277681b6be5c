/*
 * Registers itself globally and links loot item groups to Text and Image widgets set in the
 * inspector. Every lookup scans the arrays linearly.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootItemsUserInput : MonoBehaviour
{
    [System.Serializable]
    public class GUIText
    {
        public LootItemGroup type;
        public Text go;
    }

    [System.Serializable]
    public class GUIImage
    {
        public LootItemGroup type;
        public Image go;
    }

    public GUIText[] m_texts;

    public GUIImage[] m_images;

    public Sprite m_questionMarkIcon;

    public LootItemsDistributeByWeightConfig m_itemsWeight;

    private void Awake()
    {
        GameStats.m_lootItemsUserInput = this;
    }

    /// <summary>
    /// Returns the first image configured for the group, or null if there is none.
    /// </summary>
    public Image GetImage(LootItemGroup type)
    {
        foreach (var item in m_images)
        {
            if (item.type == type)
                return item.go;
        }

        return null;
    }

    /// <summary>
    /// Updates every entry matching the group, not only the first one.
    /// </summary>
    public void SetText(LootItemGroup type, string text)
    {
        foreach (var item in m_texts)
        {
            if (item.type == type)
            {
                // An empty string hides the Text's parent object. Any other string sets the text
                // and shows the parent again.
                if (text == string.Empty)
                {
                    item.go.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    item.go.text = text;
                    item.go.transform.parent.gameObject.SetActive(true);
                }
                
            }
        }
    }

    /// <summary>
    /// Sets the sprite on every image entry matching the group. A group with no entry is ignored.
    /// </summary>
    public void SetImage(LootItemGroup type, Sprite sprite)
    {
        foreach (var item in m_images)
        {
            if (item.type == type)
                item.go.sprite = sprite;
        }
    }
}
