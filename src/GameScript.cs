/*
 * Holds the shared game state in statics: gameStatus, the depression level and the player object
 * that other scripts read. Each frame it updates the depression bar and switches to GameOver when
 * no Enemy-tagged object remains. Five seconds after GameOver it loads the EndGame scene.
 */
using UnityEngine;

public class GameScript : MonoBehaviour
{
	public static string gameStatus;
	public static GameObject playerObject;
	
	public UnityEngine.UI.Slider depressionBar;
	public static float depression;
	public GameObject player;
	public float gameOverTimer;
	
	// Use this for initialization
	public void Start ()
	{
		gameStatus = "Running";
		depression = 0;
		playerObject = player;
	}
		
	// Update is called once per frame
	public void Update ()
	{
		DepressionMeter();

		
		if(GameObject.FindGameObjectsWithTag("Enemy").Length > 0)
			Debug.Log("Found Enemy");
		else
			gameStatus = "GameOver";
		
		if(gameStatus == "GameOver")
		{
			GameOver();
		}
		
	}
	
	public void DepressionMeter()
	{
		// Depression drains one unit per second between 0 and 100, and reaching 100 ends the game.
		if(depression >= 100)
		{
			gameStatus = "GameOver";
		}
		else if(depression < 0)
		{
			depression = 0;
		}
		else if(!(depression <= 0) && !(depression >= 100))
		{
			depression -= Time.deltaTime;
		}
		
		//Draw bar
		depressionBar.value = depression;
	}

	public void GameOver()
	{
		gameOverTimer += Time.deltaTime;
		if(gameOverTimer >= 5)
			Application.LoadLevel("EndGame");
	}
}
