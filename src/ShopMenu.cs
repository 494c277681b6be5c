/*
 * Shop menu controller. Awake registers it in GameStats, and Start shows the gem count from
 * ResourceModel and subscribes to the model's data-changed event. OnDestroy removes that
 * subscription. The label is refreshed only when the changed product grants gems. Back unloads the
 * shop scene only.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopMenu : MonoBehaviour
{
    public enum GUITextType
    {
        Gems
    }


    [System.Serializable]
    public class GUIText
    {
        public GUITextType type;
        public Text go;
    }

    public GameConstantsConfig m_gameConstants;
    public GUIText[] m_texts; 

    private void Awake()
    {
        GameStats.m_shopMenu = this;
    }

    // Use this for initialization
    void Start()
    {
        SetText(GUITextType.Gems, ResourceModel.Instance.GetGem().ToString());

        ResourceModel.Instance.OnDataChanged.AddListener(OnResourceChanged);
    }

    private void OnDestroy()
    {
        // The model outlives the shop scene, so the closed menu stops listening.
        ResourceModel.Instance.OnDataChanged.RemoveListener(OnResourceChanged);
    }

    /// <summary>
    /// Products whose RewardGem is 0 or less leave the label unchanged, even if other resources
    /// changed.
    /// </summary>
    private void OnResourceChanged(ResourceConfig.Product productCfg)
    {
        if (productCfg.RewardGem > 0)
        {
            SetText(GUITextType.Gems, ResourceModel.Instance.GetGem().ToString());
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetText(GUITextType type, string text)
    {
        foreach (var l in m_texts)
        {
            if (l.type == type)
            {
                l.go.text = text;
            }
        }
    }

    public void OnBtnClicked_Back()
    {
        // Unloads only the shop scene, asynchronously, so any other loaded scene stays in place.
        SceneManager.UnloadSceneAsync(SceneIDsDefine.SCENE_ID_SHOP);
    }
}
