using UnityEngine;
public class FadeInAndOut : MonoBehaviour
{
	// Use this for initialization
	public void Start () {
		Color tempColor = GetComponent<UnityEngine.UI.Image>().color;
		tempColor.a = 0;
		GetComponent<UnityEngine.UI.Image>().color = tempColor;
	}
	
	// Update is called once per frame
	public void Update () {
		float tempAlpha = GetComponent<UnityEngine.UI.Image>().color.a;
		Color tempColor = GetComponent<UnityEngine.UI.Image>().color;
		tempAlpha += Time.deltaTime;
		tempColor.a = tempAlpha;
		GetComponent<UnityEngine.UI.Image>().color = tempColor;
	}
}
