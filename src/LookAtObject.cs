using UnityEngine;

public class LookAtObject : MonoBehaviour
{
	public Transform targetObj;
	
	// Use this for initialization
	public void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
		Vector3 targetPosition = targetObj.position;
		// Zeroing y keeps the look target on the ground plane.
		targetPosition.y = 0;
		transform.LookAt(targetPosition);
	}
}
