/*
 * Holds int, float and bool arrays behind a static instance set by Initial.
 */
using UnityEngine;
public class ScrGameData_v2 : MonoBehaviour {

	public static ScrGameData_v2 instance;
	public int[] intVariables;
	public float[] floatVariables;
	public bool[] boolFlags;
	public int timeShiftCount;

	public void Initial () {
		instance = this;
	}
}
