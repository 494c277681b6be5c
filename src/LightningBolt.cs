/*
 * Drives a lightning attack built on LightningBoltScript. SetEndPoints attaches the bolt to a
 * start object and an end object and saves their positions. OnEnable deals one critical-checked
 * hit to the end object's actor and, unless that object is tagged Destructable, spawns an electric
 * shock debuff on it. LateUpdate keeps the muzzles and the two background lines on the endpoints.
 * SetEndPoints has to run before the object is enabled for the hit to land on the intended object.
 */
using DigitalRuby.LightningBolt;
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
    // Properties
    public GameObject Owner { get; set; }
    public LightningWeaponConfig WeaponConfig { get; set; }

    // must have start and end muzzle in the same parents of the line
    public Transform m_startMuzzle = null;
    public Transform m_endMuzzle = null;

    // The prerequisite of this attack effect is using Perfect Lightning Bolts
    // https://assetstore.unity.com/packages/tools/particles-effects/perfect-lightning-bolts-for-2d-57881

    // Background line
    public LineRenderer m_background1 = null;
    public LineRenderer m_background2 = null;

    // Bolt line
    public LineRenderer m_boltLine = null;
    public LightningBoltScript m_lightningBolt = null;

    public GameObject m_eletricShockPrefab = null;
    public float m_eletricShockTime;

    void OnEnable()
    {
        // do damage at here
        if (m_lightningBolt.EndObject)
        {
            BaseActorController ba = m_lightningBolt.EndObject.GetComponent<BaseActorController>();
            if (ba)
            {
                bool isCritical = false;
                int damage = 0;
                WeaponConfig.CalculateCritical(out isCritical, out damage);

                // calculate source of damage
                string sourceDamage = "unknown";
                // The damage source stays "unknown" unless the owner has an actor controller with
                // a config.
                if (Owner)
                {
                    BaseActorController hostBa = Owner.GetComponent<BaseActorController>();
                    if (hostBa && hostBa.m_config)
                    {
                        sourceDamage = hostBa.m_config.characterName;
                    }
                }

                ba.TakeDamage(damage, isCritical, sourceDamage);
            }

            // Destructable objects get no shock debuff; any other end object gets one, even
            // without an actor controller.
            if (!m_lightningBolt.EndObject.CompareTag("Destructable"))
            {
                // add eletricShock debuff
                GameObject go = Instantiate(m_eletricShockPrefab);
                BaseDebuff debuff = go.GetComponent<BaseDebuff>();

                debuff.HostVictim = m_lightningBolt.EndObject.transform;
                debuff.m_lifetime = m_eletricShockTime;
            }
        }
    }

    void Start()
    {
    }

    private Vector3 m_prevStartPos;
    private Vector3 m_prevEndPos;

    void LateUpdate()
    {
        if (m_lightningBolt.StartObject)
        {
            Vector3 newPos = m_lightningBolt.StartObject.transform.position;

            m_startMuzzle.position = newPos;
            m_background1.SetPosition(0, newPos);
            m_background2.SetPosition(0, newPos);
        }
        else
        {
            // Once the start object is gone, the bolt is pinned to the start position saved by
            // SetEndPoints and retriggered every frame at that fixed point.
            m_startMuzzle.position = m_prevStartPos;
            m_background1.SetPosition(0, m_prevStartPos);
            m_background2.SetPosition(0, m_prevStartPos);
            m_lightningBolt.StartPosition = m_prevStartPos;

            m_lightningBolt.Trigger();
        }

        if (m_lightningBolt.EndObject)
        {
            Vector3 newPos = m_lightningBolt.EndObject.transform.position;

            m_endMuzzle.position = newPos;
            m_background1.SetPosition(1, newPos);
            m_background2.SetPosition(1, newPos);
        }
        else
        {
            // The end point uses the same fallback, with the end position saved by SetEndPoints.
            m_endMuzzle.position = m_prevEndPos;
            m_background1.SetPosition(1, m_prevEndPos);
            m_background2.SetPosition(1, m_prevEndPos);
            m_lightningBolt.EndPosition = m_prevEndPos;

            m_lightningBolt.Trigger();
        }
    }

    public void SetEndPoints(GameObject start, GameObject end)
    {
        m_lightningBolt.StartObject = start;
        m_lightningBolt.EndObject = end;
        m_prevStartPos = start.transform.position;
        m_prevEndPos = end.transform.position;
    }

    public void ResetBoltLine()
    {
        m_boltLine.positionCount = 0;
    }
}
