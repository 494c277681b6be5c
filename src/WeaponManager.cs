using UnityEngine;


/// <summary>
/// Switches the hero between a default and a melee weapon by instantiating prefabs from
/// m_weaponsList. Both indices must be valid for that array.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    public GameObject[] m_weaponsList;  //All weapons of hero

    public int m_defaultWeapon; //The weapon this character uses by default
    public int m_meleeWeapon; //The weapon this character uses when in melee state
    public float m_meleeRange;

    private int m_currentWeaponId;
    private GameObject m_currentWeapon;

    private BaseWeapon m_backupClonedWp = null; //Cloned wp when change weapon

    private void Awake()
    {
        // Registered in Awake so other scripts can reach it through GameStats before any Start
        // runs.
        GameStats.m_weaponManager = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        m_currentWeaponId = m_defaultWeapon;
        // Needs GameStats.m_playerController to be set already, since EquipWeapon reads it.
        EquipWeapon(m_weaponsList[m_currentWeaponId]);
    }

    public void EquipDefaultWeapon()
    {
        // Equipping the weapon already held does nothing, so it and its state are kept.
        if (m_currentWeaponId == m_defaultWeapon) return;

        m_currentWeaponId = m_defaultWeapon;
        // A clone made while the melee weapon was out goes with it, and the default weapon gets one of its own.
        BaseWeapon meleeClone = m_currentWeapon ? m_currentWeapon.GetComponent<BaseWeapon>().ClonedWeapon : null;

        EquipWeapon(m_weaponsList[m_currentWeaponId]);

        //Restore clone weapon if have one
        if(m_backupClonedWp)
        {
            // The new default weapon gets back the clone saved when switching to melee.
            GameStats.m_playerController.m_currentWeapon.GetComponent<BaseWeapon>().ClonedWeapon = m_backupClonedWp;
            m_backupClonedWp = null;
        }
        else if (meleeClone)
        {
            Destroy(meleeClone.gameObject);
            // The weapon has not started yet: it takes now the level its Start gives it, so its
            // clone gets that level too.
            BaseWeapon weapon = m_currentWeapon.GetComponent<BaseWeapon>();
            weapon.WeaponLevel = BaseWeapon.s_weaponLevel + 1;
            weapon.CloneWeapon();
        }
    }

    public void EquipMeleeWeapon()
    {
        if (m_currentWeaponId == m_meleeWeapon) return;

        m_currentWeaponId = m_meleeWeapon;

        //Backup current weapon upgrade
        if (GameStats.m_playerController.m_currentWeapon)
        {
            BaseWeapon curWp = GameStats.m_playerController.m_currentWeapon.GetComponent<BaseWeapon>();
            // Kept here because EquipWeapon destroys the old weapon object.
            m_backupClonedWp = curWp.ClonedWeapon;

            //Level down melee weapon
            BaseWeapon.s_weaponLevel = curWp.WeaponLevel - 1;
        }

        EquipWeapon(m_weaponsList[m_currentWeaponId]);

    }

    /// <summary>
    /// Removes the clone of the default weapon, from the weapon in hand or from its backup while
    /// the melee weapon is out.
    /// </summary>
    public void UnCloneWeapon()
    {
        if (m_backupClonedWp)
        {
            Destroy(m_backupClonedWp.gameObject);
            m_backupClonedWp = null;
        }
        else
        {
            m_currentWeapon.GetComponent<BaseWeapon>().UnCloneWeapon();
        }
    }

    private void EquipWeapon(GameObject weaponPrefab, bool isDestroyOld = true)
    {
        //Remove the current weapon
        if (m_currentWeapon != null)
        {
            // Destroy takes effect at the end of the frame, so the old weapon still exists for the
            // rest of this frame.
            if (isDestroyOld) Destroy(m_currentWeapon);
        }

        //Equip new weapon
        m_currentWeapon = Instantiate(weaponPrefab, transform);

        BaseWeapon wp = m_currentWeapon.GetComponent<BaseWeapon>();
        PlayerController hero = GameStats.m_playerController;
        WeaponConfig weConfig = wp.CurrentConfig;
        // Other code reaches the equipped weapon through hero.m_currentWeapon, so it is updated on
        // every equip.
        hero.m_currentWeapon = m_currentWeapon;
        wp.m_owner = hero.gameObject;
        wp.IsRotateByMoveDir = true;

        m_currentWeapon.SetActive(true);

        // Reset after parenting so the weapon sits exactly at the manager's origin.
        m_currentWeapon.transform.localPosition = Vector3.zero;
        m_currentWeapon.transform.localRotation = Quaternion.identity;
    }
}
