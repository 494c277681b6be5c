using UnityEngine;

public class BuffsManager : MonoBehaviour
{
	public int DropHealthPotionChance { get; set; }

	public BuffsConfig m_buffsConfig;

	public bool IsImmunePoison { get; set; }

	// Use this for initialization
	void Awake()
	{
		// Registers this instance globally; the last one to wake wins.
		GameStats.m_buffsManager = this;
	}

	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void ActiveBuff(int id)
	{
		m_buffsConfig.buffs[id].Active();
	}
}
