/*
 * Steps through six intro slides on left clicks over the controls screen, then shows the main
 * menu. Start hides the menu and shows the controls screen. Update activates the slide at
 * slideCounter, so earlier slides stay active under later ones.
 */
using UnityEngine;
public class IntroScript : MonoBehaviour
{
	public GameObject[] slide = new GameObject[6];
	public GameObject mainMenu;
	public GameObject controlsScreen;
	private int slideCounter;
	// Use this for initialization
	public void Start () {
		slideCounter = 0;
		mainMenu.SetActive (false);
		controlsScreen.SetActive (true);
	}
	// Update is called once per frame
	public void Update () {
		if (slideCounter <= 5) {
			slide [slideCounter].SetActive(true);
		}
		// The counter stops at 6: the sixth click reaches 6 and nothing advances it further.
		if (slideCounter <= 5 && Input.GetMouseButtonDown(0)) {
			slideCounter++;
		}
		// Runs every frame after the last click, re-zeroing the six slides' alpha and deactivating
		// them while keeping the menu on.
		if (slideCounter >= 6) {
			mainMenu.SetActive(true);
			controlsScreen.SetActive(false);
			Color tempColor0 = slide [0].GetComponent<UnityEngine.UI.Image>().color;
			tempColor0.a = 0;
			slide [0].GetComponent<UnityEngine.UI.Image>().color = tempColor0;
			Color tempColor1 = slide [1].GetComponent<UnityEngine.UI.Image>().color;
			tempColor1.a = 0;
			slide [1].GetComponent<UnityEngine.UI.Image>().color = tempColor1;
			Color tempColor2 = slide [2].GetComponent<UnityEngine.UI.Image>().color;
			tempColor2.a = 0;
			slide [2].GetComponent<UnityEngine.UI.Image>().color = tempColor2;
			Color tempColor3 = slide [3].GetComponent<UnityEngine.UI.Image>().color;
			tempColor3.a = 0;
			slide [3].GetComponent<UnityEngine.UI.Image>().color = tempColor3;
			Color tempColor4 = slide [4].GetComponent<UnityEngine.UI.Image>().color;
			tempColor4.a = 0;
			slide [4].GetComponent<UnityEngine.UI.Image>().color = tempColor4;
			Color tempColor5 = slide [5].GetComponent<UnityEngine.UI.Image>().color;
			tempColor5.a = 0;
			slide [5].GetComponent<UnityEngine.UI.Image>().color = tempColor5;
			slide [0].SetActive (false);
			slide [1].SetActive (false);
			slide [2].SetActive (false);
			slide [3].SetActive (false);
			slide [4].SetActive (false);
			slide [5].SetActive (false);
		}
	}
}
