/*
 * Mana potion pickup: on interaction it runs the base handling, logs a use event, adds m_mpAmount
 * mana to the player and destroys itself.
 */
using UnityEngine;

//----------------------------------------------------------------------------------------------
public class MPPortion : BaseInteractiveObj
//----------------------------------------------------------------------------------------------
{
    //--------------
    // Properties
    //--------------

    public int m_mpAmount;

    //----------------
    // Core Methods
    //----------------

    protected override void Interact()
    {
        base.Interact();

        TrackingManager.TrackUseItem("Mana Potion", "GOLD", "Mana Potion", m_mpAmount);

        PlayerController player = GameStats.m_playerController;
        player.ChangeMana(m_mpAmount);
        // Destroying it here means each potion applies its mana only once.
        Destroy(gameObject);
    }
}
