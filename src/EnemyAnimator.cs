/*
 * Animates one enemy sprite and plays its voice lines, driven by the EnemyController on its
 * parent. Each frame it copies that controller's type and defeated flag and measures the distance
 * to the shared player object. From these it picks an animation: walk when far, show the Hugger or
 * Striker look when near, attack when close, or fade out when defeated. Attacks raise
 * GameScript.depression directly.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class EnemyAnimator : MonoBehaviour
{
	public AudioClip attackSfx;
	public AudioClip[] niceAttack = new AudioClip[3];
	public AudioClip[] meanAttack = new AudioClip[3];
	
	public Sprite[] walkingFrame = new Sprite[2];
	public Sprite[] hugAttackFrame = new Sprite[2];
	public Sprite[] strikeAttackFrame = new Sprite[2];
	public Sprite[] strikerFrame = new Sprite[2];
	public Sprite[] huggerFrame = new Sprite[2];
	float speed = 1;
	float timer;
	private int flip;
	private string huggerOrStriker;
	private float range;
	private GameObject player;
	
	/// <summary>
	/// Starts at 4 so the first voice line can play about one second after attacking begins, since
	/// a line needs more than 5 s to have passed.
	/// </summary>
	private float speachTimer = 4;
	
	private bool isDefeated;
	
	// Use this for initialization
	public void Start ()
	{
		// Turns the 1 s default into a 0.1 s frame interval shared by every animation here, with
		// flip alternating between frames 0 and 1.
		speed *= 0.1f;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(player == null)
			player = GameScript.playerObject;
		float dist = Vector3.Distance(player.transform.position, transform.position);
		
		huggerOrStriker = transform.parent.GetComponent<EnemyController>().huggerOrStriker;
		isDefeated = transform.parent.GetComponent<EnemyController>().isDefeated;
		
		timer += Time.deltaTime;
		
		if(GameScript.gameStatus == "Running" && !isDefeated)
		{
			speachTimer += Time.deltaTime;
			// Bands: 3 or more walks, from 1.9 up to 3 reveals, under 1.9 attacks; for example, a
			// distance of 2.5 shows the reveal frames.
			if(dist >= 3)
			{
				Walk();
			}
			else if(dist < 3 && dist >= 1.9f)
			{
				Reveal();
			}
			else if(dist < 1.9f)
			{
				Attack();
			}
		}
		else if(isDefeated)
		{
			Die();
		}
		else if(GameScript.gameStatus == "GameOver")
		{
			Walk();
		}
	}
	
	public void Walk()
	{
		if(timer > speed)
		{
			GetComponent<SpriteRenderer>().sprite = walkingFrame[flip];
			flip = 1 - flip;
			timer = 0;
		}
	}

	public void Reveal()
	{
		if(timer > speed && huggerOrStriker == "Striker")
		{
			GetComponent<SpriteRenderer> ().sprite = strikerFrame [flip];
			flip = 1 - flip;
			timer = 0;
		}
		else if(timer > speed && huggerOrStriker == "Hugger")
		{
			GetComponent<SpriteRenderer> ().sprite = huggerFrame [flip];
			flip = 1 - flip;
			timer = 0;
		}
	}
	
	public void Attack()
	{
		if(timer > speed && huggerOrStriker == "Striker")
		{
			SaySomethingMean();
			GetComponent<SpriteRenderer> ().sprite = strikeAttackFrame [flip];
			flip = 1 - flip;
			timer = 0;
			// Runs at most once per 0.1 s tick, so a close Striker adds up to about 40 depression
			// per second and a Hugger about 20.
			GameScript.depression += 4;
		}
		else if(timer > speed && huggerOrStriker == "Hugger")
		{
			SaySomethingNice();
			GetComponent<SpriteRenderer> ().sprite = hugAttackFrame [flip];
			flip = 1 - flip;
			timer = 0;
			GameScript.depression += 2;
		}
	}
	
	public void SaySomethingMean()
	{
		if(speachTimer > 5)
		{
			GetComponent<AudioSource>().PlayOneShot (meanAttack[(int)(UnityEngine.Random.value * 3)]);
			speachTimer = 0;
		}
	}
	
	public void SaySomethingNice()
	{
		if(speachTimer > 5)
		{
			GetComponent<AudioSource>().PlayOneShot (niceAttack[(int)(UnityEngine.Random.value * 3)]);
			speachTimer = 0;
		}
	}

	public void Die()
	{
		Color tempColor = GetComponent<SpriteRenderer>().color;
		// Alpha falls by one per second, so a fully opaque sprite is destroyed after about one
		// second.
		tempColor.a -= Time.deltaTime;
		GetComponent<SpriteRenderer>().color = tempColor;
		if(GetComponent<SpriteRenderer>().color.a <= 0)
			Destroy(gameObject);
	}

}
