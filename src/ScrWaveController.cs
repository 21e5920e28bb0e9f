/*
 * Spawns a wave of traffic each time the object is enabled. It orders the point rows, and the
 * points within each row, using index lists from ScrTools.RandomList. It then takes points from
 * the rows in turn until a count limit is reached. Last, it instantiates traffic car prefabs from
 * the level manager's current setting at those points, as children of this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrWaveController : MonoBehaviour {

	[System.Serializable]
	public struct TrafficRow {
		public Transform[] rowPoints;
	}

	[System.Serializable]
	public class RowSelect {
		public List<Transform> selectedPoints = new List<Transform>();
	}

	[Header("Developer")]
	public TrafficRow[] trafficRownPoints;
	public int trafficCount;

	[Header("Debug")]
	public int trafficCountLimit;

	public int counter;

	public List<int> rc;
	public List<int> x = new List<int>();
	public List<int> y = new List<int>();
	

	public List<Transform> selectedPoints = new List<Transform>();
	public List<RowSelect> rowSelect = new List<RowSelect>();


	public List<int> rowSelectCounter = new List<int>();
	public List<int> tempRowSelectCounter = new List<int>();


	void OnEnable() {
		// Runs on every enable; each wave chooses its points afresh.
		CreateWave();
	}

	public void CreateWave() {
		x = ScrTools.RandomList(trafficRownPoints.Length);
		selectedPoints.Clear();
		rowSelect.Clear();
		rowSelectCounter.Clear();
		tempRowSelectCounter.Clear();
		

		for(int i = 0; i < x.Count; i ++) {
			rowSelect.Add(new RowSelect());
		}
		y = new List<int>();
		for(int i = 0; i < x.Count; i ++) {

			
			y = ScrTools.RandomList(trafficRownPoints[x[i]].rowPoints.Length);
			
			for (int j = 0; j < y.Count; j ++) {
				// rowSelect is indexed by row number x[i], while the counters are added in
				// shuffled order, so counter i belongs to row x[i].
				rowSelect[x[i]].selectedPoints.Add(trafficRownPoints[x[i]].rowPoints[y[j]]);
			}

			rowSelectCounter.Add(rowSelect[x[i]].selectedPoints.Count - 1);
			tempRowSelectCounter.Add(rowSelect[x[i]].selectedPoints.Count - 1);
		}

		int d = 0;
		// The per-block count from the level setting takes precedence; the serialized trafficCount
		// applies only when there is no level manager.
		trafficCountLimit = ScrLevelManager.instance ? 
							ScrLevelManager.instance.currentSetting.trafficCountInEachBlock :
							trafficCount;
		// Rows are visited round robin, one point per row per pass, until the limit is met; points
		// repeat once every row has given all of its points.
		while (selectedPoints.Count < trafficCountLimit) {
			
			for (int i = 0; i < rowSelect.Count; i++)
			{
				if (selectedPoints.Count >= trafficCountLimit) {
					break;
				}

				// d is how many points this row has already given, so a row with 3 points yields
				// indices 0, 1, 2, 0, and so on.
				d = rowSelectCounter[i] - tempRowSelectCounter[i];
				
				selectedPoints.Add(rowSelect[x[i]].selectedPoints[d]);
				
				if(tempRowSelectCounter[i] > 0) {
					tempRowSelectCounter[i] --;
				} else {
					tempRowSelectCounter[i] = rowSelectCounter[i];
				}
			}
		}
	
		// Without a level manager there is no car list, so only the points are chosen.
		if (!ScrLevelManager.instance) {
			return;
		}
		rc = ScrTools.RandomList(ScrLevelManager.instance.currentSetting.trafficCar.Length);

		int carIndex = 0;
		for (int i = 0; i < selectedPoints.Count; i ++) {
		
			// carIndex cycles through rc, so car types are used in rc's order and start over after
			// the last one.
			int r = rc[carIndex];

			if (carIndex >= rc.Count - 1) {
				carIndex = 0;
			} else {
				carIndex ++;
			}
			
			// Only x and z come from the spawn point; the height and rotation come from the
			// prefab.
			Vector3 pos = new Vector3(	selectedPoints[i].position.x, 
										ScrLevelManager.instance.currentSetting.trafficCar[r].position.y, 
										selectedPoints[i].position.z);
			Transform t = Instantiate(	ScrLevelManager.instance.currentSetting.trafficCar[r], 
										pos, 
										ScrLevelManager.instance.currentSetting.trafficCar[r].rotation) as Transform;
			t.parent = transform;

		}
	}
}
