/*
 * Shows two end-of-game slides, one per click, then returns to the Menu scene. Start enables the
 * end screen and zeroes both slide images' alpha. Update activates the slide at slideCounter and
 * advances it on each left click. At 2 it clears and hides both slides and loads Menu.
 */
using UnityEngine;
public class EndGameScript : MonoBehaviour
{
	public GameObject[] slide = new GameObject[2];
	public GameObject endGameScreen;
	private int slideCounter;
	// Use this for initialization
	public void Start () {
		slideCounter = 0;
		endGameScreen.SetActive (true);
		Color tempColor0 = slide [0].GetComponent<UnityEngine.UI.Image>().color;
		tempColor0.a = 0;
		slide [0].GetComponent<UnityEngine.UI.Image>().color = tempColor0;
		Color tempColor1 = slide [1].GetComponent<UnityEngine.UI.Image>().color;
		tempColor1.a = 0;
		slide [1].GetComponent<UnityEngine.UI.Image>().color = tempColor1;
	}
	// Update is called once per frame
	public void Update () {
		if (slideCounter <= 1) {
			slide [slideCounter].SetActive(true);
		}
		// The first click activates slide 1 on the next frame; the second click pushes the counter
		// to 2 and leaves the scene.
		if (slideCounter <= 3 && Input.GetMouseButtonDown(0)) {
			slideCounter++;
		}
		if (slideCounter >= 2) {
			Color tempColor0 = slide [0].GetComponent<UnityEngine.UI.Image>().color;
			tempColor0.a = 0;
			slide [0].GetComponent<UnityEngine.UI.Image>().color = tempColor0;
			Color tempColor1 = slide [1].GetComponent<UnityEngine.UI.Image>().color;
			tempColor1.a = 0;
			slide [1].GetComponent<UnityEngine.UI.Image>().color = tempColor1;
			slide [0].SetActive(false);
			slide [1].SetActive(false);
			Application.LoadLevel("Menu");
		}
	}
}
