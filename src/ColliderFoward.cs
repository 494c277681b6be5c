/*
 * Relays this object's 2D collision-enter and trigger enter/exit callbacks to m_target by
 * SendMessage; a target without the matching method is ignored instead of logging an error.
 */
using UnityEngine;

public class ColliderFoward : MonoBehaviour
{
    public GameObject m_target;

	void OnCollisionEnter2D(Collision2D collision)
	{
		m_target.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		m_target.SendMessage("OnTriggerEnter2D", collision, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerExit2D(Collider2D collision)
	{
		m_target.SendMessage("OnTriggerExit2D", collision, SendMessageOptions.DontRequireReceiver);
	}
}
