using UnityEngine;
public class FadeInAndOut : MonoBehaviour
{
	// Use this for initialization
	public void Start () {
		// Starts transparent.
		Color tempColor = GetComponent<UnityEngine.UI.Image>().color;
		tempColor.a = 0;
		GetComponent<UnityEngine.UI.Image>().color = tempColor;
	}
	
	// Update is called once per frame
	public void Update () {
		Color tempColor = GetComponent<UnityEngine.UI.Image>().color;
		// Gains 1 alpha per second, so it is opaque after one second.
		tempColor.a += Time.deltaTime;
		GetComponent<UnityEngine.UI.Image>().color = tempColor;
	}
}
