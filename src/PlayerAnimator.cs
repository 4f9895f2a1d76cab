/*
 * Animates the player sprite from GameScript.gameStatus. It loops two idle frames while the game
 * runs and plays a timed death sequence once the game is over.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{	
	public Sprite[] standingFrame = new Sprite[2];
	public Sprite[] dyingFrame = new Sprite[2];
	float speed = 1;
	float timer;
	float deathTimer;
	private int flip;
	
	// Use this for initialization
	public void Start ()
	{
		// 1 s times 0.1 gives the 0.1 s frame interval.
		speed *= 0.1f;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		timer += Time.deltaTime;
		if(GameScript.gameStatus == "Running")
		{
			Standing();
		}
		else if(GameScript.gameStatus == "GameOver")
		{
			KillJoseph();
		}
	}
	
	public void Standing()
	{
		if(timer > speed)
		{
			GetComponent<SpriteRenderer>().sprite = standingFrame[flip];
			flip = 1 - flip;
			timer = 0;
		}
	}

	public void KillJoseph()
	{
		deathTimer += Time.deltaTime;
		float deathSpeed = 0.5f;
		// Death frames change every 0.5 s as deathTimer grows. After 2 s it alternates between two
		// frames at the 0.1 s rate.
		if(deathTimer < deathSpeed * 1)
		{
			GetComponent<SpriteRenderer>().sprite = dyingFrame[0];
		}
		else if(deathTimer > deathSpeed * 1 && deathTimer < deathSpeed * 2)
		{
			GetComponent<SpriteRenderer>().sprite = dyingFrame[2];
		}
		else if(deathTimer > deathSpeed * 2 && deathTimer < deathSpeed * 3)
		{
			GetComponent<SpriteRenderer>().sprite = dyingFrame[3];
		}
		else if(deathTimer > deathSpeed * 3 && deathTimer < deathSpeed * 4)
		{
			GetComponent<SpriteRenderer>().sprite = dyingFrame[4];
		}
		else if(deathTimer > deathSpeed * 4 && timer > speed)
		{
			// flip + 3 yields 3 or 4.
			GetComponent<SpriteRenderer>().sprite = dyingFrame[flip + 3];
			flip = 1 - flip;
			timer = 0;
		}
	}
}
