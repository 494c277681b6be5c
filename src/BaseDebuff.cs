/*
 * A timed status effect placed on a victim. Assigning HostVictim works out an offset at a fraction
 * of the victim's height and then either parents the effect to the victim or places it under the
 * map. Follow mode repositions the effect every frame. The object destroys itself m_lifetime
 * seconds after Start.
 */
using UnityEngine;

public class BaseDebuff : MonoBehaviour
{
    /// <summary>
    /// Child mode follows through the hierarchy; follow-not-child copies the host position every
    /// Update; not-follow is placed once when assigned.
    /// </summary>
    public enum AttachVictimMode
    {
        FollowAndChildToVictim,
        FollowAndNotChildToVictim,
        NotFollowVictim
    }
    
    public float m_verticalOffset;
    public float m_lifetime;
    public AttachVictimMode m_attachVictimMode;
    
    private Vector2 m_positionOffset;
    private Transform m_hostVictim;
    public Transform HostVictim
    {
        get => m_hostVictim;
        set
        {
            m_hostVictim = value;
            // Height defaults to 1 when the host has no actor or no config.
            float height = 1;
            BaseActorController actor = m_hostVictim.GetComponent<BaseActorController>();
            if (actor && actor.m_config)
            {
                height = actor.m_config.height;
            }

            Vector2 minOffset = Vector2.zero;
            Vector2 maxOffset = new Vector2(0, height);
            // The height fraction is clamped to 0..1 by Lerp. Example: m_verticalOffset 0.5 with
            // height 2 gives an offset of (0, 1).
            m_positionOffset = Vector2.Lerp(minOffset, maxOffset, m_verticalOffset);
            
            if (m_attachVictimMode == AttachVictimMode.FollowAndChildToVictim)
            {
                transform.SetParent(m_hostVictim);
                transform.localPosition = m_positionOffset;
            }
            else
            {
                transform.SetParent(GameStats.m_mapGenerator.transform);  
                UpdatePosition();
            }    
        }
    }

    protected virtual void Start()
    {
        // The lifetime counts from Start, whatever happens to the host.
        Destroy(gameObject, m_lifetime);
    }

    protected virtual void Update()
    {
        if (m_attachVictimMode == AttachVictimMode.FollowAndNotChildToVictim)
        {
            UpdatePosition();
        }
    }

    protected void UpdatePosition()
    {
        // Once the host is destroyed, updates stop and the effect stays where it was until its
        // lifetime ends.
        if (HostVictim)
        {
            transform.position = HostVictim.position + (Vector3)m_positionOffset;
        }
    }
}
