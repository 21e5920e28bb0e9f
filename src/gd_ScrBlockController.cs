using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CopRoadBlock {
	public string name;
	public int level;
	public GameObject prefab;
	public Transform[] points;
}

/// <summary>
/// A road block that may spawn traffic at start and hands itself back to the manager's pool once
/// the player is far enough away.
/// </summary>
public class gd_ScrBlockController : MonoBehaviour {
	public Renderer mr;
	public GameObject top;
	public GameObject topRight;
	public GameObject topLeft;
	public GameObject down;
	public GameObject downRight;
	public GameObject downLeft;
	public GameObject left;
	public GameObject right;
	public float maxDistToDestroy;

	public List<CopRoadBlock> copRoadBlockPrefabs = new List<CopRoadBlock>();

	public bool isBlockBeforStart;

	public bool allowToCreateTraffic;
	public List<TrafficCar> trafficCars = new List<TrafficCar>();
	public List<GameObject> trafficInitPoints = new List<GameObject>();

	void Start() {
		if(allowToCreateTraffic) {
			
			// Range with an int max is exclusive, so any car type can be the first pick; an empty
			// list makes the first index invalid.
			int j = Random.Range(0, trafficCars.Count);
			for(int i = 0; i < trafficInitPoints.Count; i ++) {
				
				// createdCount lives on the shared TrafficCar entry, so maxCount caps cars across
				// every block using it.
				if (trafficCars[j].createdCount < trafficCars[j].maxCount) {
					GameObject g  = Instantiate(trafficCars[j].prefab, 
					                            trafficInitPoints[i].transform.position, 
					                            trafficInitPoints[i].transform.rotation) as GameObject;
					g.transform.parent = this.transform;
					trafficCars[j].createdCount ++;
				}

				if (j < trafficCars.Count - 1) {
					j ++;	
				} else {
					j = 0;
				}
			}
		}
	}

	public void ChekCopRoadBlocks(int level) {
		// level indexes the list directly and must be below its count.
		for (int i = 0; i < copRoadBlockPrefabs[level].points.Length; i ++) {
			copRoadBlockPrefabs[level].points[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Lowers the block's road-block points and barriers and lets its barrier generators raise
	/// them again, as a block handed back to the pool must be.
	/// </summary>
	public void ClearRoadBlocks() {
		foreach (CopRoadBlock crb in copRoadBlockPrefabs) {
			foreach (Transform point in crb.points) {
				point.gameObject.SetActive(false);
			}
		}
		foreach (ScrAiGenerator generator in GetComponentsInChildren<ScrAiGenerator>(true)) {
			if (!generator.copSpwner) {
				foreach (GameObject item in generator.copBlocks) {
					item.SetActive(false);
				}
				generator.enabled = true;
			}
		}
	}

	void LodManager() {
		if(Vector3.Distance(ScrChracterManager.instance.lastSelectedCar.model.position, transform.position) > maxDistToDestroy) {
			// Removing while moving forward skips the entry after a removed one; a block is
			// normally listed once.
			for (int i = 0; i < gd_ScrBlockManager.instance.createdBlocks.Count; i ++) {
				if (gd_ScrBlockManager.instance.createdBlocks[i].block == gameObject) {
					gd_ScrBlockManager.instance.createdBlocks.RemoveAt(i);
				}
			}
			ReturnToPool();
		}
	}

	/// <summary>
	/// Hands the block back to the manager's pools with its road blocks lowered, out of sight.
	/// </summary>
	public void ReturnToPool() {
		Block b = new Block(gameObject.name, gameObject, 0, 0, 0);

		// Pre-game blocks go back to both pools, so they can be reused in the game as well.
		if (isBlockBeforStart) {
			gd_ScrBlockManager.instance.blockBeforStart.Add(b);
		} 

		gd_ScrBlockManager.instance.blocksPrefab.Add(b);
		ClearRoadBlocks();
		// Deactivating stops Update, so the block is returned only once until it is placed
		// again.
		gameObject.SetActive(false);
	}

	void Update() {
		LodManager();
	}

	
}
