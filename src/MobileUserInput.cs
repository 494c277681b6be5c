/*
 * Swaps the on-screen attack and interact buttons: EnableBtn fires the outgoing button's Disappear
 * trigger, then after 0.24 s hides it and activates the incoming one. Awake publishes this
 * instance through GameStats.m_mobileUserInput.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobileUserInput : MonoBehaviour {
    public GameObject m_attackButton;
    public GameObject m_interactButton;

    void Awake()
    {
        GameStats.m_mobileUserInput = this;
    }

    // Use this for initialization
    void Start ()
    {   
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void EnableBtn(GameObject startBtn, GameObject endBtn)
    {
        endBtn.GetComponent<Animator>().SetTrigger("Disappear");

        // The delay lets the Disappear animation run before the object is deactivated.
        StartCoroutine(WaitToEndBtn(startBtn, endBtn, 0.24f));
    }

    IEnumerator WaitToEndBtn(GameObject startBtn, GameObject endBtn, float time)
    {
        yield return new WaitForSeconds(time);

        endBtn.SetActive(false);
        // A null or destroyed startBtn just leaves both buttons hidden.
        if (startBtn)
        {
            startBtn.SetActive(true);
        }
    }

    public void EnableAttackBtn()
    {
        EnableBtn(m_attackButton, m_interactButton);
    }
    
    public void EnableInteractBtn()
    {
        EnableBtn(m_interactButton, m_attackButton);
    }
}
