using UnityEngine;

public class WeaponAim : MonoBehaviour
{

	// Use this for initialization
	public WeaponAim()
	{
		GameStats.m_weaponAim = this;
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
