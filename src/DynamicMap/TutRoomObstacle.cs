/*
 * Serializable pair of a prefab and a position; [Serializable] lets Unity save and edit it as a
 * nested field in the inspector.
 */
using System;
using UnityEngine;

namespace DynamicMap
{
    [Serializable]
    //----------------------------------------------------------------------------------------------
    public class TutRoomObstacle
    //----------------------------------------------------------------------------------------------
    {
        public GameObject prefab;
        public Vector3 position;
    }
}
