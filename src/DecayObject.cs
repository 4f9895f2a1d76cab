using UnityEngine;

public class DecayObject : MonoBehaviour
{
	public float timeToDestroy = 5;
	public float timer;

	// Use this for initialization
	public void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
		timer += Time.deltaTime;
		
		// Destroyed on the first frame whose accumulated time exceeds timeToDestroy seconds.
		if(timer > timeToDestroy)
			Destroy(gameObject);
	}
}
