using UnityEngine;

public class ScrFlare : MonoBehaviour {

	void	Start () {
		
	}
	
	void	Update () {
		// Turns to face the main camera; Camera.current is set only while a camera renders.
		transform.LookAt(Camera.main.transform.position, transform.up);
	}
}
