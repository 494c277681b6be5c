/*
 * Registers itself on Awake as the shared hero info panel.
 */
using UnityEngine;

public class InfoPanel_Hero : InfoPanel
{
    protected override void Awake()
    {
        base.Awake();
        GameStats.m_heroInfoPanel = this;
    }

}
