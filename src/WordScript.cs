/*
 * Fired word projectile that launches forward on spawn, keeps the word type fired at that moment,
 * and on reaching an enemy sends it the matching hit message before no longer colliding.
 */
using UnityEngine;

[System.Serializable]

public class WordScript : MonoBehaviour
{
	public string wordType;
	// Use this for initialization
	public virtual void Start ()
	{
		transform.Rotate(new Vector3(Random.Range(1, 1), Random.Range(1, 1), Random.Range(1, 1)));
		rigidbody.AddForce(transform.forward * 7, ForceMode.VelocityChange);
		// Copied once at spawn, so later firings don't change this word's type.
		wordType = PlayerController.wordThatWasFired;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.collider.tag == "Enemy")
		{
			if (wordType == "Aggressive")
				other.collider.SendMessage("AggressiveWordHit");
			else if (wordType == "Dismissive")
				other.collider.SendMessage("DismissiveWordHit");
			// Runs for any type, so each word hits at most one enemy.
			collider.enabled = false;
		}
	}

	public virtual void Main ()
	{
	}
}
