/*
 * Counts clicks on the snooze button, showing clock frames 1 to 6, and loads levelToLoad on the
 * seventh click.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour
{
	public string levelToLoad;
	public UnityEngine.UI.Button snoozeButton;
	
	private int snoozeTimes;
	public Sprite[] clockFrame = new Sprite[7];

	// Use this for initialization
	public void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
	
	}
	
	public void SnoozeClock()
	{
		snoozeTimes++;
		
		if(snoozeTimes >= 7)
		{
			Application.LoadLevel(levelToLoad);
		}
		else
		{
			// clockFrame[0] is never used here; the first click shows frame 1.
			snoozeButton.GetComponent<UnityEngine.UI.Button>().image.overrideSprite = clockFrame[snoozeTimes];
		}
	}
}
