/*
 * Keeps the camera trailing a target on the x and y axes while holding its own z. MoveCamera eases
 * an internal position toward the target in several small lerp steps and writes the result to the
 * transform. It is driven from Update or FixedUpdate, depending on updateType. The target is a
 * child named CameraTarget under the player controller in GameStats, unless SetNonPlayerTarget has
 * supplied another target and cleared IsTargetPlayer.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    // Properties
    public bool IsTargetPlayer { get; set; } = true;

    public CameraConfig m_config;
    public Transform m_target;

    private Vector3 m_realPosition;

    // Internal variables
    public UpdateType updateType = UpdateType.InterpolatedFixed;

    #region Unity's Method

    private void Awake()
    {
        GameStats.m_mainCamera = transform;
    }

    private void Start()
    {
        FindPlayerTarget();
        m_realPosition = transform.position;
    }

    private void Update()
    {
        if (updateType == UpdateType.Update)
        {
            MoveCamera(Time.deltaTime);
        }
    }

    private void FixedUpdate()
    {
        if (updateType != UpdateType.Update)
        {
            // FixedUpdate and InterpolatedFixed both step here with the fixed time step.
            MoveCamera(Time.fixedDeltaTime);
        }
    }

    #endregion

    #region Menthods

    void MoveCamera(float deltaTime)
    {
        // ignore changes outside
        Vector3 dif = m_realPosition - transform.position;
        // If something else moved the camera more than one unit (squared distance above 1), the
        // smoothed position restarts from the current one instead of dragging the camera back.
        if (dif.sqrMagnitude > 1)
        {
            m_realPosition = transform.position;
        }

        FindPlayerTarget();
        if (!m_target)
        {
            return;
        }

        // ignore z axis
        Vector3 newPlayerPos = m_target.position;
        newPlayerPos.z = transform.position.z;

        // smoother if fps is low
        int loops = deltaTime <= 0.2 ? 1 : 2;
        // A frame longer than 0.2 s gets 6 sub-steps instead of 3, each with a slice of deltaTime;
        // for example, 0.3 s becomes six lerps of 0.05 s.
        loops *= 3;

        // adjust
        deltaTime /= loops;
        for (int i = 0; i < loops; i++)
        {
            // move speed
            float lerpValue = m_config.moveSpeed * deltaTime;
            m_realPosition = Vector3.Lerp(m_realPosition, newPlayerPos, lerpValue);
        }

        transform.position = m_realPosition;
    }

    void FindPlayerTarget()
    {
        if (!m_target && IsTargetPlayer
        && GameStats.m_playerController)
        {
            // find child node, so vibration doesn't affect to player's movement
            m_target = GameStats.m_playerController.transform;
            // Find returns null when there is no CameraTarget child, so the lookup is tried again
            // on the next step.
            m_target = m_target.Find("CameraTarget");
        }
    }

    public void SetNonPlayerTarget(Transform target)
    {
        m_target = target;
        IsTargetPlayer = false;
    }

    public void ResetNonPlayerTarget()
    {
        m_target = null;
        IsTargetPlayer = true;
    }

    #endregion

    public enum UpdateType
    {
        Update,
        FixedUpdate,
        InterpolatedFixed,
    }
}
