/*
 * Draws three debug buttons that play sounds by name. The second passes isOverride, so repeated
 * clicks restart one element.
 */
using UnityEngine;
using Utility;

public class TestAudion : MonoBehaviour
{
 
	void OnGUI () {
		if (GUILayout.Button("A1"))
		{
			  AudioManager.Instance.PlayAudion("area_occupy");
		}

		if (GUILayout.Button("A2"))
		{
			  AudioManager.Instance.PlayAudion("area_unlock",true);
		}
		
		if (GUILayout.Button("A3"))
		{
			  AudioManager.Instance.PlayAudion("building_bar");
		}
	}
}
