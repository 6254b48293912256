using UnityEngine;

/// <summary>
/// Touch look, on the camera: the touch on the right half of the screen turns the body (yaw) and
/// the camera (pitch) by its movement.
/// </summary>
public class SimpleSmoothMouseLook : MonoBehaviour {
	public Vector2 sensitivity = new Vector2(1, 1);
	public GameObject characterBody;
	public int numTouch;
	void Update () {
		for(int i = 0; i < Input.touchCount; i++){
			Touch touch = Input.GetTouch(i);
			if(touch.position.x > Screen.width / 2){
				numTouch = i;
				characterBody.transform.rotation = characterBody.transform.rotation * Quaternion.Euler(0, touch.deltaPosition.x * sensitivity.x, 0);
				transform.localRotation = transform.localRotation * Quaternion.Euler(-touch.deltaPosition.y * sensitivity.y, 0, 0);
				break;
			}
		}
	}
}
