/*
 * Slides a garage camera along x between the cars. A trigger contact with a Player-tagged car
 * selects it, swaps the tweens and informs ScrChracterManager; SetPositionWithSelectedItem eases
 * toward it, and Update clamps x between the first and last car models.
 */
using UnityEngine;

public class ScrGarageCamera : MonoBehaviour {

	public GameObject	selectedItem;
	public float SetPositionSpeed;
	float	minX;
	float	maxX;
	
	public	void	SetPosition (Vector3 pos) {
		print (pos);
		transform.position = new Vector3 (pos.x, transform.position.y, transform.position.z);
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.tag == "Player") {
			if (selectedItem) {
				if (selectedItem != col.gameObject) {
					selectedItem.GetComponent<UIPlayTween> ().Play (false);
				} else {
					return;
				}
			}
			selectedItem = col.gameObject;
			col.GetComponent<UIPlayTween> ().Play (true);
			ScrChracterManager.instance.selectCarbyObject (selectedItem);
		}
	}

	public	void SetPositionWithSelectedItem () {
		// Reschedules itself each frame until within 0.1 of the car, then snaps and cancels. With
		// SetPositionSpeed 5 at 0.02 s per frame, each step covers a tenth of the remaining gap.
		// selectedItem must be set.
		Invoke ("SetPositionWithSelectedItem", Time.deltaTime);
		print (transform.position.x - selectedItem.transform.position.x);
		if (Mathf.Abs (transform.position.x - selectedItem.transform.position.x) > 0.1f) {
			transform.position = Vector3.Lerp (transform.position, new Vector3 (selectedItem.transform.position.x, transform.position.y, transform.position.z), SetPositionSpeed * Time.deltaTime);
		} else {
			transform.position = new Vector3 (selectedItem.transform.position.x, transform.position.y, transform.position.z);
			CancelInvoke ();
		}
	}

	void Update () {
		minX = ScrChracterManager.instance.carsCategory [0].model.position.x;
		maxX = ScrChracterManager.instance.carsCategory [ScrChracterManager.instance.carsCategory.Length - 1].model.position.x;
		transform.position = new Vector3 (Mathf.Clamp (transform.position.x, minX, maxX), transform.position.y, transform.position.z);
	}
}
