using UnityEngine;

public class ScrFlare : MonoBehaviour {

	void	Start () {
		
	}
	
	void	Update () {
		// Turns to face whichever camera is rendering at the moment.
		transform.LookAt(Camera.current.transform.position, transform.up);
	}
}
