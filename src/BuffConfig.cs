/*
 * Abstract asset base for buffs: an icon, a description, and activation and deactivation hooks
 * that each subclass defines.
 */
using UnityEngine;

public abstract class BuffConfig : ScriptableObject
{
	public Sprite	avatar;
	public string	desc;

	abstract public void Active();
	abstract public void Deactive();
}
