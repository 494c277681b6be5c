using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Releases a held cross-platform button when it is disabled, so the input is not stuck pressed.
/// </summary>
public class UserInputButton : MonoBehaviour {
	// Use this for initialization
	void Start () {        
    }
    	
    void OnDisable()
    {   
        ButtonHandler pad = GetComponent<ButtonHandler>();
        if(CrossPlatformInputManager.GetButton(pad.Name))
        {
            pad.SetUpState();
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
