/*
 * Moves the player with WASD inside a fixed box and fires word projectiles with the mouse while
 * the game runs. Position lives in the static playerPosX and playerPosZ. Movement copies them into
 * the transform first and only then applies input, so a key press shows up one frame later. Firing
 * spawns a prefab at firingPoint, records the kind in wordThatWasFired and plays a random clip.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerController : MonoBehaviour
{
	public static float playerPosX;
	public static float playerPosZ;
	public static string wordThatWasFired;
	
	private float moveSpeed = 1.2f;
	private float maxPosY = 4;
	private float minPosY = -4;
	private float maxPosX = 5;
	private float minPosX = -5;
	float sensitivity = 10;
	
	float weaponTimer = 1;
	
	public GameObject aggressiveWord;
	public GameObject dismissiveWord;
	public GameObject firingPoint;
	public AudioClip[] aggressiveAttack = new AudioClip[3];
	public AudioClip[] dismissiveAttack = new AudioClip[3];

	// Use this for initialization
	public void Start ()
	{
		playerPosX = gameObject.transform.position.x;
		playerPosZ = gameObject.transform.position.z;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(GameScript.gameStatus == "Running")
		{
			Movement();
			Weapon();
		}
	}
	
	public void Movement()
	{
		//position player
		Vector3 tempPosition0 = gameObject.transform.position;
		tempPosition0.x = playerPosX;
		gameObject.transform.position = tempPosition0;
		Vector3 tempPosition1 = gameObject.transform.position;
		tempPosition1.z = playerPosZ;
		gameObject.transform.position = tempPosition1;
		
		//move forward-backwards
		if(Input.GetKey("w") && !Input.GetKey("s"))
		{
			// Steps are 0.06 units per frame, not scaled by frame time; holding both opposite keys
			// cancels the movement.
			playerPosZ += moveSpeed * 0.05f;
		}
		else if(Input.GetKey("s") && !Input.GetKey("w"))
		{
			playerPosZ -= moveSpeed * 0.05f;
		}
		
		//move left and right
		if(Input.GetKey("a") && !Input.GetKey("d"))
		{
			playerPosX -= moveSpeed * 0.05f;
		}
		else if(Input.GetKey("d") && !Input.GetKey("a"))
		{
			playerPosX += moveSpeed * 0.05f;
		}
		
		// Z is clamped to -4 to 4 using the Y-named limits, and X to -5 to 5.
		if(playerPosZ > maxPosY)
			playerPosZ = maxPosY;
		if(playerPosZ < minPosY)
			playerPosZ = minPosY;
		if(playerPosX > maxPosX)
			playerPosX = maxPosX;
		if(playerPosX < minPosX)
			playerPosX = minPosX;
	}
	
	public void Weapon()
	{
		weaponTimer += Time.deltaTime;
		// A 0.5 s cooldown; weaponTimer starts at 1 so the first shot is available at once, and
		// both buttons pressed in the same frame fire both words.
		if(weaponTimer > 0.5f)
		{
			if(Input.GetMouseButtonDown(0))
			{
				wordThatWasFired = "Aggressive";
				Instantiate(aggressiveWord, firingPoint.transform.position, firingPoint.transform.rotation);
				weaponTimer = 0;
				audio.PlayOneShot(aggressiveAttack[(int)(Random.value * 3)]);
			}
			if(Input.GetMouseButtonDown(1))
			{
				wordThatWasFired = "Dismissive";
				Instantiate(dismissiveWord, firingPoint.transform.position, firingPoint.transform.rotation);
				weaponTimer = 0;
				audio.PlayOneShot(dismissiveAttack[(int)(Random.value * 3)]);
			}
		}
	}
}
