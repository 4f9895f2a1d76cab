/*
 * Loads levelToLoad when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class JumpToLevel : MonoBehaviour
{
	public string levelToLoad;
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			Application.LoadLevel(levelToLoad);
		}
	}
	
}
