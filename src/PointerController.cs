/*
 * Moves an on-field pointer with the mouse while the game runs, hiding and locking the system
 * cursor, and releases the cursor otherwise. Its position is kept in the static pointerPosX and
 * pointerPosZ and copied into the transform at the top of Update.
 */
using UnityEngine;

public class PointerController : MonoBehaviour
{
	public float sensitivity;
	private float maxPosY = 4.9f;
	private float minPosY = -4.9f;
	private float maxPosX = 6.5f;
	private float minPosX = -6.5f;
	public static float pointerPosX;
	public static float pointerPosZ;
	
	// Use this for initialization
	public void Start ()
	{
		pointerPosX = gameObject.transform.position.x;
		pointerPosZ = gameObject.transform.position.z;
		// The inspector sensitivity is scaled by 0.1 once here.
		sensitivity *= 0.1f;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		
		Vector3 tempPosition0 = gameObject.transform.position;
		tempPosition0.x = pointerPosX;
		gameObject.transform.position = tempPosition0;
		Vector3 tempPosition1 = gameObject.transform.position;
		tempPosition1.z = pointerPosZ;
		gameObject.transform.position = tempPosition1;

		if (GameScript.gameStatus == "Running")
		{
			Screen.showCursor = false;
			Screen.lockCursor = true;
			
			if(pointerPosZ+Input.GetAxis("Mouse Y")*sensitivity < maxPosY)
				pointerPosZ += Input.GetAxis("Mouse Y")*sensitivity;
			else if(pointerPosZ+Input.GetAxis("Mouse Y")*sensitivity > maxPosY)
				pointerPosZ = maxPosY;
			// This test adds the delta again to the already moved value. At -4.0 moving -0.6 the
			// pointer goes to -4.6, and since -5.2 is below -4.9 it then lands on -4.9.
			if(pointerPosZ+Input.GetAxis("Mouse Y")*sensitivity < minPosY)
				pointerPosZ = minPosY;
			
			if(pointerPosX+Input.GetAxis("Mouse X")*sensitivity < maxPosX)
				pointerPosX += Input.GetAxis("Mouse X")*sensitivity;
			else if(pointerPosX+Input.GetAxis("Mouse X")*sensitivity > maxPosX)
				pointerPosX = maxPosX;
			if(pointerPosX+Input.GetAxis("Mouse X")*sensitivity < minPosX)
				pointerPosX = minPosX;
		}
		else
		{
			Screen.showCursor = true;
			Screen.lockCursor = false;
		}
	}
}
