/*
 * Decoration spawner that registers itself in GameStats during Awake so other code can reach it.
 */
using UnityEngine;

public class IslandsManager : BackgroundDecoSpawner
{
    void Awake()
    {
        GameStats.m_islandsManager = this;
    }
}
