/*
 * A weapon upgrade stone. When something enters, it is priced at the cost of the player's next
 * weapon level and that level's stats are shown. If there is no next level, a max-level message is
 * shown instead. Interacting upgrades the current weapon, attaches an effect to the player and
 * removes the stone. Exiting hides the info panel.
 */
using UnityEngine;

//----------------------------------------------------------------------------------------------
public class MagicStone : BaseInteractiveObj
//----------------------------------------------------------------------------------------------
{
    //----------------
    // Core Methods
    //----------------
    protected override void Interact()
    {
        base.Interact();
        TrackingManager.TrackUseItem("Magic Stone", "GOLD", "Magic Stone", 1);
        PlayerController player = GameStats.m_playerController;
        player.m_currentWeapon.GetComponent<BaseWeapon>().UpgradeWeapon();
        GameObject upgradeWeaponEffect = Instantiate(GameStats.m_mapGenerator._ArtConfig.upgradeWeaponEffect, player.transform);
        // The effect is parented to the player and raised 1.27 units in local space, so it moves
        // with the player.
        upgradeWeaponEffect.transform.localPosition = new Vector3(0, 1.27f, 0);
        Destroy(gameObject);
    }
    //----------------
    // Proc Methods
    //----------------
    protected override void DoWhenEnter(Collider2D collision)
    {
        BaseWeapon weaponCpn = GameStats.m_playerController.m_currentWeapon.GetComponent<BaseWeapon>();
        WeaponLevelConfig nextLevelCfg = weaponCpn.GetNextLevelConfig();
        // A cost of -1 marks that there is no further level. The base enter handling is then
        // skipped and only the max-level message appears.
        m_requiredGolds = (nextLevelCfg == null) ? -1 : nextLevelCfg.cost;
        if (m_requiredGolds >= 0)
        {
            base.DoWhenEnter(collision);

            // The shown level is WeaponLevel + 2. E.g. a weapon at WeaponLevel 0 shows 2.
            string[] data = new string[]{
                (weaponCpn.WeaponLevel + 2).ToString(),         //Weapon level
                nextLevelCfg.config.damage.ToString(),          //Weapon damage of next level
                nextLevelCfg.config.manaCost.ToString(),        //Weapon manacost of next level
                nextLevelCfg.config.criticalChance.ToString(),  //Weapon critical chance of next level
            };

            GameStats.m_weaponInfoPanel.Show(data);
        }
        else
        {
            string message = "You have reached maximun of weapon level.";
            GameStats.m_messageNotifier.PushFixedMessage(transform.position, m_messageOffset, message, Color.white);
        }
    }
    protected override void DoWhenExit(Collider2D collision)
    {
        base.DoWhenExit(collision);
        // The panel is hidden on every exit, including after the max-level message, when it was
        // never shown.
        GameStats.m_weaponInfoPanel.Hide();
    }
}
