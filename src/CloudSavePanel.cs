/*
 * Shows a gem count and one head per hero with its level badge. Start gives each head image its
 * own copy of its material, so SetData can switch the texture on or off for one head without
 * changing the others that shared the original.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CloudSavePanel : MonoBehaviour
{
    public Text m_gemsText;
    public Transform m_heroesParent;

    void Start()
    {
        foreach (Transform childHead in m_heroesParent)
        {
            var img = childHead.GetComponent<Image>();
            img.material = new Material(img.material);
        }
    }

    void Update()
    {

    }

    public void SetData(int gems, List<int> heroesLvl)
    {
        m_gemsText.text = "" + gems;

        // Entry i drives child i of m_heroesParent, so the list can't be longer than the number of
        // heads.
        for (int i = 0; i < heroesLvl.Count; i++)
        {
            int lvl = heroesLvl[i];
            var child = m_heroesParent.GetChild(i);
            var mat = child.GetComponent<Image>().material;

            // A negative level disables the texture and hides the badge, which is child 0. A level
            // of 0 or more shows the badge with that number.
            if (lvl >= 0)
            {
                mat.SetInt("_EnableTex", 1);

                child.GetChild(0).gameObject.SetActive(true);
                child.GetComponentInChildren<Text>().text = "" + lvl;
            }
            else
            {
                mat.SetInt("_EnableTex", 0);

                child.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

}
