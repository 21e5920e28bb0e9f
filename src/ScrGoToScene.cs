/*
 * Loads the scene at build index 1 when GotoScene is called.
 */
using UnityEngine;

public class ScrGoToScene : MonoBehaviour {

	public	void	GotoScene () {
		Application.LoadLevel (1);
	}
}
