/*
 * Asset, creatable from the editor's Game Configs menu, holding the shop GameObject reference.
 */
using UnityEngine;

namespace GameLogic
{
    [CreateAssetMenu(fileName = "AllGameReferences", menuName = "Game Configs/AllGameReferences", order = 1)]
    class AllGameReferences : ScriptableObject
    {
        [Header("Shop")] public GameObject _shop;
    }
}
