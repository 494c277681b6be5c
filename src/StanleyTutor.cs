/*
 * Shows a dialog animation when the player enters the trigger and hides it m_dialogTime seconds
 * later.
 */
using System.Collections;
using UnityEngine;

public class StanleyTutor : MonoBehaviour
{
    public Animator m_dialog;
    public float m_dialogTime;
    private Coroutine m_endDialogCoroutine;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            m_dialog.ResetTrigger("Hide");
            m_dialog.SetTrigger("Show");
        }
        // Any entering collider, player or not, restarts the hide timer. The running timer is
        // stopped first, so only one hide stays pending.
        if (m_endDialogCoroutine != null) StopCoroutine(m_endDialogCoroutine);
        m_endDialogCoroutine = StartCoroutine(WaitToEndDialog());
    }

    private IEnumerator WaitToEndDialog()
    {
        yield return new WaitForSeconds(m_dialogTime);
        // Clearing the handle before hiding lets the next enter skip stopping a finished
        // coroutine.
        m_endDialogCoroutine = null;
        m_dialog.ResetTrigger("Show");
        m_dialog.SetTrigger("Hide");
    }
}
