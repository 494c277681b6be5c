/*
 * Parallax island: a random scale sets its transparency and how strongly it follows camera motion,
 * and it moves only while on screen.
 */
using UnityEngine;

public class IslandController : MonoBehaviour
{
    public Vector2 m_scale;
    public Vector2 m_moveByCameraAmountLimit;

    Vector3 m_prevCamPos;
    float m_moveByCameraAmount;
    private Vector2 m_spriteSz;

    void Start()
    {
        var spriteRdr = GetComponent<SpriteRenderer>();
        m_prevCamPos = Camera.main.transform.position;
        m_spriteSz = spriteRdr.bounds.size;

        float scale = Random.Range(m_scale.x, m_scale.y);
        transform.localScale = new Vector3(scale, scale, 1f);

        // Normalises scale to 0..1; equal min and max scale gives 0.
        float rate = Mathf.InverseLerp(m_scale.x, m_scale.y, scale);
        Color spriteClr = spriteRdr.color;
        // Smaller islands are fainter: m_scale (0.5, 1) and scale 0.75 give rate 0.5, alpha 0.6,
        // and a follow amount halfway between the limits.
        spriteClr.a = Mathf.Lerp(0.2f, 1f, rate);
        spriteRdr.color = spriteClr;

        m_moveByCameraAmount = Mathf.Lerp(m_moveByCameraAmountLimit.x, m_moveByCameraAmountLimit.y, rate);
    }

    void Update()
    {
        Vector3 curCamPos = GameStats.m_mainCamera.position;
        bool inCam = MyUtils.IsInCameraView(transform.position, m_spriteSz);
        if (inCam)
        {
            Vector2 deltaMove = (curCamPos - m_prevCamPos);
            // Movement is the camera's delta for this frame times the amount.
            transform.Translate(deltaMove * m_moveByCameraAmount);
        }

        // Updated every frame, even off screen, so camera motion while hidden is never replayed
        // later.
        m_prevCamPos = curCamPos;
    }
}
