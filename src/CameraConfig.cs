/*
 * Asset holding the camera's moveSpeed value for tuning in the editor.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CameraConfig", menuName = "Game Configs/CameraConfig", order = 1)]
public class CameraConfig : ScriptableObject
{
    public float moveSpeed;
}
