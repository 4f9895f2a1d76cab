/*
 * Moves one enemy toward the player and settles how each kind of word affects it. Start makes it a
 * Striker with probability 0.6, otherwise a Hugger. Update steps it along its facing while the
 * game runs. Aggressive words defeat Strikers and dismissive words defeat Huggers; the other word
 * speeds the enemy up and raises depression.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EnemyController : MonoBehaviour
{
	public bool isDefeated;
	public float moveSpeed;
	public GameObject player;
	private float attackDistance = 1.9f; 
	private float stopMovingDistance = 1.3f; 
	public string huggerOrStriker;
	public AudioClip angerSfx;
	public AudioClip huggerDeathSfx;
	public AudioClip strikerDeathSfx;

	// Use this for initialization
	public void Start ()
	{
		if(Random.value <= 0.6f)
			huggerOrStriker = "Striker";
		else
			huggerOrStriker = "Hugger";
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(GameScript.gameStatus == "Running" && !isDefeated)
		{
			AnimateEnemy();
		} 
	}
	
	public void LookAtPlayer()
	{
		Vector3 targetPosition = player.transform.position;
		targetPosition.y = 0;
		transform.LookAt(targetPosition);
	}
	
	public void AnimateEnemy()
	{
		if(player== null)
		{
			player = GameScript.playerObject;
		}
		
		float dist = Vector3.Distance(player.transform.position, transform.position);
		// Stops advancing within 1.3 units; the step uses last frame's facing because LookAtPlayer
		// runs after it.
		if(dist > stopMovingDistance)
		{
			transform.position = transform.position + (transform.forward * (moveSpeed * Time.deltaTime));
		}
		
		LookAtPlayer();
	}

	public void AggressiveWordHit()
	{
		if(huggerOrStriker == "Striker")
		{
			moveSpeed = 0;
			collider.enabled = false;
			audio.PlayOneShot(strikerDeathSfx, 0.7F);
			isDefeated = true;
		}
		else if(huggerOrStriker == "Hugger")
		{
			moveSpeed += 1;
			// A Hugger hit by an aggressive word turns into a Striker, so a later aggressive word
			// defeats it.
			huggerOrStriker = "Striker";
			GameScript.depression += 30;
		}
	}

	public void DismissiveWordHit()
	{
		if(huggerOrStriker == "Striker")
		{
			moveSpeed += 1;
			audio.PlayOneShot(angerSfx, 0.7F);
			GameScript.depression += 20;
		}
		else if(huggerOrStriker == "Hugger")
		{
			moveSpeed = 0;
			collider.enabled = false;
			audio.PlayOneShot(huggerDeathSfx, 0.7F);
			isDefeated = true;
		}
	}
	
}
