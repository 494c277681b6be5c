/*
 * Registers itself on Awake as the shared weapon info panel.
 */
using UnityEngine;

public class InfoPanel_Weapon : InfoPanel
{
    protected override void Awake()
    {
        base.Awake();
        GameStats.m_weaponInfoPanel = this;
    }
}
