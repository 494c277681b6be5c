/*
 * Decoration spawner that registers itself in GameStats during Awake so other code can reach it.
 */
using UnityEngine;

public class CloudsManager : BackgroundDecoSpawner
{
    void Awake()
    {
        GameStats.m_cloudsManager = this;
    }
}
