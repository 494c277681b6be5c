/*
 * Shakes the object it is on by offsetting its local rotation or its local xy position with random
 * values that shrink as the remaining duration decays. ShakeCamera stores the amount and duration
 * and starts Shake only if no shake is running. If a shake is running, the call just resets those
 * values and the running loop picks them up. Awake registers the instance in GameStats for other
 * code to call. With m_isTesting on, pressing L shakes using the test values in place of the
 * arguments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public ShakingMode m_mode;

    public bool m_isTesting = false;
    public float m_testShakeAmount;
    public float m_testDuration;

    private float m_shakeAmount = 0;
    private float m_shakeDuration = 0;
    private float m_shakePercentage = 0;
    private float m_startAmount = 0;
    private float m_startDuration = 0;
    private bool m_isShaking = false;

    private void Awake()
    {
        GameStats.m_cameraShake = this;
    }

    private void Update()
    {
        if (m_isTesting && Input.GetKeyDown(KeyCode.L))
        {
            ShakeCamera(0, 0);
        }
    }

    public void ShakeCamera(float amount, float duration)
    {
        if (m_isTesting)
        {
            amount = m_testShakeAmount;
            duration = m_testDuration;
        }

        // values that'll shake the camera
        m_shakeAmount = amount;
        m_startAmount = m_shakeAmount;

        m_shakeDuration = duration;
        m_startDuration = m_shakeDuration;

        if (m_isShaking == false)
        {
            StartCoroutine(Shake());
        }
    }

    IEnumerator Shake()
    {
        m_isShaking = true;

        // Each frame lerps the duration toward zero by deltaTime, so it decays roughly
        // exponentially, and the loop stops once it falls to 0.001.
        while (m_shakeDuration > 0.001f)
        {
            // get a random amount to shake us on the x, y
            Vector3 randomAmount = Random.insideUnitSphere * m_shakeAmount;
            randomAmount.z = 0;

            // fade out the shake over time
            m_shakePercentage = m_shakeDuration / m_startDuration;
            m_shakeAmount = m_startAmount * m_shakePercentage;

            // reduce the shake duration over time
            m_shakeDuration = Mathf.Lerp(m_shakeDuration, 0, Time.deltaTime);

            // update camera position
            if (m_mode == ShakingMode.Rotation)
            {
                transform.localRotation = Quaternion.Euler(randomAmount);
            }
            else
            {
                // only move on xy
                Vector3 pos = new Vector3(randomAmount.x, randomAmount.y, transform.localPosition.z);
                transform.localPosition = pos;
            }

            yield return null;
        }

        // Restores the neutral local rotation or xy position, keeping z.
        if (m_mode == ShakingMode.Rotation)
        {
            transform.localRotation = Quaternion.identity;
        }
        else
        {
            Vector3 pos = new Vector3(0, 0, transform.localPosition.z);
            transform.localPosition = pos;
        }

        m_isShaking = false;
    }
}
