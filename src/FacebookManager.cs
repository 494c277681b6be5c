/*
 * Wraps the Facebook SDK to start it when the object wakes and to log the player in with profile
 * and email read permissions. Init and login both finish asynchronously, and they report success
 * through the stored delegates. Failures are not reported.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
    public delegate void InitSuccessDelegate();
    public delegate void LoggedInSuccessDelegate();

    /// <summary>
    /// Fired from OnInitCompleted, so it must be set before initialisation finishes. When FB was
    /// already initialised at Awake, it is never fired.
    /// </summary>
    public InitSuccessDelegate _InitSuccessDelegate
    {
        get;
        set;
    }

    private LoggedInSuccessDelegate m_loggedInSuccessDelegate;
    
    public bool IsInit
    {
        get
        {
            return FB.IsInitialized;
        }
    }

    public bool IsLoggedIn
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    private void Awake()
    {
        // Each new instance overwrites the GameStats reference.
        GameStats.m_facebookManager = this;

        if( !FB.IsInitialized )
        {
            FB.Init( OnInitCompleted , OnHideUnity );
        }
        else
        {
            FB.ActivateApp();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Login( LoggedInSuccessDelegate del ) 
    {
        // The callback is kept until the next Login call replaces it.
        m_loggedInSuccessDelegate = del;
        var perms = new List<string>(){ "public_profile", "email" };
        FB.LogInWithReadPermissions( perms , OnLoginCompleted );
    }

    public void Logout()
    {
        FB.LogOut();
    }

    private void OnInitCompleted()
    {
        if( FB.IsInitialized ) 
        {
            FB.ActivateApp();
            _InitSuccessDelegate?.Invoke();
        }
    }

    private void OnHideUnity( bool isGameShown )
    {
    }

    private void OnLoginCompleted( ILoginResult result )
    {
        // Success is judged by FB.IsLoggedIn, not by the result object, so a cancelled or failed
        // login leaves the callback uninvoked.
        if( FB.IsLoggedIn )
        {
            if( m_loggedInSuccessDelegate != null )
            {
                m_loggedInSuccessDelegate();
            }
        }
    }
}
