/*
 * Declares a serializable UnityEvent carrying an int. It also defines a button that logs in or out
 * through the shared Facebook manager and shows the result. A logged-out user sees the logo and a
 * status message. A logged-in user's name and profile picture are fetched from the Facebook Graph
 * API with the current access token and shown as they arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class DoubleTapButtonClickedEvent : UnityEvent<int> {}

public class FacebookLoginButton : MonoBehaviour {

    public Texture2D m_facebookLogo;

    public RawImage m_image;

    public Text m_textStatus;

    void Start()
    {
        if (GameStats.m_facebookManager.IsInit)
        {
            InvalidateUI(GameStats.m_facebookManager.IsLoggedIn);
        }
        else
        {
            // Before the manager has finished initializing, the first UI refresh is deferred to
            // its init callback. Assigning the callback replaces any delegate already stored
            // there.
            GameStats.m_facebookManager._InitSuccessDelegate = delegate()
            {
                InvalidateUI(GameStats.m_facebookManager.IsLoggedIn);
            };
        }
    }

    public void OnClicked()
    {
        // Clicks before initialization are ignored.
        if (!GameStats.m_facebookManager.IsInit)
            return;

        if (GameStats.m_facebookManager.IsLoggedIn)
        {
            GameStats.m_facebookManager.Logout();
            // Logout refreshes the UI at once, while login refreshes it only inside the callback
            // handed to Login.
            InvalidateUI(false);
        }
        else
        {
            GameStats.m_facebookManager.Login(delegate()
            {
                InvalidateUI(true);
            });
        }
    }

    void InvalidateUI(bool isLoggedIn)
    {
        if (isLoggedIn)
        {
            // Name and picture load as two separate coroutines, so either one may finish first.
            StartCoroutine(SetProfileName());
            StartCoroutine(SetProfilePicture());
        }
        else
        {
            m_image.texture = m_facebookLogo;
            m_textStatus.text = "Not Logged In";
        }
    }

    IEnumerator SetProfileName()
    {
        string url = string.Format("https://graph.facebook.com/{0}/?fields=first_name,last_name&access_token={1}",
                                    Facebook.Unity.AccessToken.CurrentAccessToken.UserId,
                                    Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);

        WWW www = new WWW(url);
        yield return www;

        // The JSON reply goes through the JSON-to-XML reader, so its fields become XML elements
        // that the XPath queries below can find.
        var jsonReader = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(System.Text.Encoding.UTF8.GetBytes(www.text), new System.Xml.XmlDictionaryReaderQuotas());
        var root = System.Xml.Linq.XElement.Load(jsonReader);

        string firstName = root.XPathSelectElement("//first_name").Value;
        string lastName = root.XPathSelectElement("//last_name").Value;

        m_textStatus.text = string.Format("Hi, {0} {1}", firstName, lastName);
    }

    IEnumerator SetProfilePicture()
    {
        string url = string.Format("https://graph.facebook.com/{0}/picture?access_token={1}",
                                    Facebook.Unity.AccessToken.CurrentAccessToken.UserId,
                                    Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);

        WWW www = new WWW(url);
        yield return www;

        // The downloaded image replaces the logo texture.
        m_image.texture = www.texture;
    }
}
