/*
 * Scales to double the world-space window size whenever enabled.
 */
using UnityEngine;

public class FilledBackground : MonoBehaviour
{
	void OnEnable ()
	{
		Vector2 windowSize = MyUtils.WindowSizeInWorld;
		Vector3 newScale = new Vector3(windowSize.x * 2, windowSize.y * 2, 1);
		transform.localScale = newScale;
	}
}
