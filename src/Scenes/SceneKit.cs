using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Small helpers the scene builders share: plain objects, UI pieces, animators, assets, blank art and
/// prefabs. Builders usually make a root, SetActive(false) it, wire everything, then activate it, so
/// Awake runs with the fields already set (as in a loaded scene).
/// </summary>
public static class SceneKit
{
    /// <summary>A GameObject under parent (local position kept at zero) with the given components.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        return Add(new GameObject(name), parent, components);
    }

    /// <summary>Like Make, but the object starts inactive (its components wake when it is activated).</summary>
    public static GameObject MakeOff(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return Add(go, parent, components);
    }

    /// <summary>A root prefab asset: inert, never found, kept across scene loads; Instantiate gives active copies.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.isPrefabAsset = true;
        return Add(go, null, components);
    }

    /// <summary>A UI object: RectTransform plus the given components.</summary>
    public static GameObject MakeUI(string name, Transform parent, params Type[] components)
    {
        return Add(Make(name, parent, typeof(RectTransform)), null, components);
    }

    static GameObject Add(GameObject go, Transform parent, Type[] components)
    {
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>A button named NAME (RectTransform, Image, Button, child Text "Text" showing the name).</summary>
    public static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = MakeUI(name, parent, typeof(Image), typeof(Button));
        Button btn = go.GetComponent<Button>();
        btn.targetGraphic = go.GetComponent<Image>();
        MakeText("Text", go.transform, name);
        if (onClick != null)
        {
            btn.onClick.AddListener(onClick);
        }
        return btn;
    }

    public static Text MakeText(string name, Transform parent, string text)
    {
        Text t = MakeUI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image MakeImage(string name, Transform parent, Sprite sprite = null)
    {
        Image img = MakeUI(name, parent, typeof(Image)).GetComponent<Image>();
        img.sprite = sprite;
        return img;
    }

    public static Slider MakeSlider(string name, Transform parent, float min = 0f, float max = 1f, float value = 1f)
    {
        Slider s = MakeUI(name, parent, typeof(Slider)).GetComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        s.SetValueWithoutNotify(value);
        return s;
    }

    public static Dropdown MakeDropdown(string name, Transform parent, params string[] options)
    {
        Dropdown d = MakeUI(name, parent, typeof(Image), typeof(Dropdown)).GetComponent<Dropdown>();
        d.captionText = MakeText(name + "Label", d.transform, "");
        d.AddOptions(new System.Collections.Generic.List<string>(options));
        return d;
    }

    public static InputField MakeInput(string name, Transform parent)
    {
        InputField f = MakeUI(name, parent, typeof(Image), typeof(InputField)).GetComponent<InputField>();
        f.textComponent = MakeText(name + "Text", f.transform, "");
        return f;
    }

    /// <summary>Adds (or reuses) an Animator on go and declares the given trigger parameters.</summary>
    public static Animator MakeAnimator(GameObject go, params string[] triggers)
    {
        Animator a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        return Params(a, AnimatorControllerParameterType.Trigger, triggers);
    }

    /// <summary>Declares parameters of one type (Bool, Float, Int, Trigger) on an animator.</summary>
    public static Animator Params(Animator a, AnimatorControllerParameterType type, params string[] names)
    {
        foreach (string n in names)
        {
            a.AddParameter(n, type);
        }
        return a;
    }

    /// <summary>A config asset: CreateInstance and name.</summary>
    public static T Asset<T>(string name) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    public static Texture2D Blank(int w, int h)
    {
        return new Texture2D(w, h);
    }

    public static Sprite BlankSprite()
    {
        return Sprite.Create(Blank(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    /// <summary>A short silent audio clip.</summary>
    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 4410, 1, 44100, false);
    }

    /// <summary>An on-screen virtual button: pressed and released by its name through CrossPlatformInputManager.</summary>
    public static GameObject VirtualButton(string name, Transform parent)
    {
        GameObject go = MakeUI(name, parent, typeof(Image), typeof(ButtonHandler), typeof(UserInputButton));
        go.GetComponent<ButtonHandler>().Name = name;
        MakeAnimator(go, "Disappear");
        if (!CrossPlatformInputManager.ButtonExists(name))
        {
            CrossPlatformInputManager.SetButtonUp(name);
        }
        return go;
    }

    /// <summary>Makes btn a toggle button whose on/off sprites are named NAMEOn and NAMEOff.</summary>
    public static ToggleButton Toggle(Button btn, UnityAction<bool> onToggle)
    {
        ToggleButton toggle = btn.gameObject.AddComponent<ToggleButton>();
        toggle.m_button = btn;
        toggle.m_image = btn.GetComponent<Image>();
        toggle.m_onSprite = BlankSprite();
        toggle.m_onSprite.name = btn.name + "On";
        toggle.m_offSprite = BlankSprite();
        toggle.m_offSprite.name = btn.name + "Off";
        toggle.m_onClick = new ToggleButtonClickedEvent();
        toggle.m_onClick.AddListener(onToggle);
        return toggle;
    }

    /// <summary>An info panel that slides up from below, with texts NAMEText0..</summary>
    public static InfoPanel InfoPanel<T>(string name, Transform parent, int texts) where T : InfoPanel
    {
        InfoPanel info = MakeUI(name, parent, typeof(T)).GetComponent<InfoPanel>();
        info.m_object = (RectTransform)info.transform;
        info.m_top = 0;
        info.m_down = -200;
        info.m_speed = 800;
        info.m_object.anchoredPosition = new Vector2(0, info.m_down);
        info.m_texts = new Text[texts];
        for (int i = 0; i < texts; i++)
        {
            info.m_texts[i] = MakeText(name + "Text" + i, info.transform, "");
        }
        return info;
    }

    static GameObject[] s_messages;

    /// <summary>The MessageNotifier: floating messages (plain, quote) gone after 1.5 s, and the fixed label.</summary>
    public static MessageNotifier Notifier(Transform parent)
    {
        if (s_messages == null || !s_messages[0])
        {
            s_messages = new[] { Prefab("Message", typeof(RectTransform)), Prefab("Quote", typeof(RectTransform)) };
            foreach (GameObject message in s_messages)
            {
                MakeText("Text", message.transform, "");
                // The fade-out clip's end event removes the message.
                ClipEvents.Add(message, null, 1.5f, null);
            }
        }
        MessageNotifier notifier = MakeUI("MessageNotifier", parent, typeof(MessageNotifier)).GetComponent<MessageNotifier>();
        notifier.m_messagePrefab = s_messages;
        notifier.m_fixedMessage = MakeText("FixedMessage", notifier.transform, "").gameObject;
        notifier.m_fixedMessage.SetActive(false);
        return notifier;
    }

    /// <summary>The on-screen controls: the joystick's axes, "Attack" and "Interact" (swapped by MobileUserInput).</summary>
    public static MobileUserInput MobileInput(Transform parent)
    {
        CrossPlatformInputManager.SetAxisZero("Horizontal");
        CrossPlatformInputManager.SetAxisZero("Vertical");
        MobileUserInput input = MakeUI("MobileUserInput", parent, typeof(MobileUserInput)).GetComponent<MobileUserInput>();
        MakeImage("Joystick", input.transform);
        input.m_attackButton = VirtualButton(PlayerController.K_ATTACK_BUTTON, input.transform);
        input.m_interactButton = VirtualButton(BaseInteractiveObj.INTERACT_BUTTON, input.transform);
        input.m_interactButton.SetActive(false);
        return input;
    }
}
