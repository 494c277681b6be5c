/*
 * Asset listing in-app purchase and ad-reward products. Each product has an ID, gem and gold
 * rewards, and an unlock ID whose value defaults to 1.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ResourceConfig", menuName = "Game Configs/ResourceConfig", order = 1)]
public class ResourceConfig : ScriptableObject
{
	[System.Serializable]
    public class Product : ISerializationCallbackReceiver
    {
        /// <summary>
        /// Name mirrors ProductId on both load and save, so inspector list entries are labelled by
        /// product ID.
        /// </summary>
        public void OnAfterDeserialize()
        {
            Name = ProductId;
        }

        public void OnBeforeSerialize()
        {
            Name = ProductId;
        }

        [HideInInspector]
        public string Name;
        public string ProductId;
        public int RewardGem;
        public int RewardGold;
        public string UnlockID;
        public int UnlockValue = 1;
    }

	public List<Product>		m_iapProducts;
	public List<Product>		m_adsProducts;
}
