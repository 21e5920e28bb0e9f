/*
 * Each spawn point works in one of two modes, chosen by copSpwner. As a cop spawner, it spawns at
 * its own position while the selected car is inside the spawner's cop distance band, then waits
 * allowSpawnTime seconds before the next spawn. Otherwise it activates all its copBlocks once,
 * when the car enters the block distance band and difficulty has reached level.
 */
using UnityEngine;

public class ScrAiGenerator : MonoBehaviour {

	public bool allowSpawn;
    public float allowSpawnTimer;
    public int level;
    public GameObject[] copBlocks;
    public bool copSpwner=true;

    public float maxChekDists = 25f;
    public float minDists = 15f;

    public float allowSpawnTime=5f;

    public float copMinDist = 10f;
	// Use this for initialization
	void Start () {
		allowSpawn = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (copSpwner) {
			if (Vector3.Distance (transform.position, ScrChracterManager.instance.lastSelectedCar.model.position) < ScrAiSpawner.instance.maxdistToCreateCop &&
				Vector3.Distance (transform.position, ScrChracterManager.instance.lastSelectedCar.model.position) > ScrAiSpawner.instance.mindistToCreateCop) {

                if (allowSpawn) {
					ScrAiSpawner.instance.Spawn (transform.position);

                }
                // The timer only advances while the car is in the band, so with allowSpawnTime 5 a
                // spawn happens roughly every 5 seconds plus one frame.
                if (allowSpawnTimer < allowSpawnTime) {
                    allowSpawnTimer += Time.deltaTime;
                    allowSpawn = false;

                } else {
                    allowSpawnTimer = 0f;
                    allowSpawn = true;
                }
			}
		}
			
		else if (Vector3.Distance (transform.position, ScrChracterManager.instance.lastSelectedCar.model.position) < ScrAiSpawner.instance.maxdistToCreateBlock 
			&& Vector3.Distance(transform.position,ScrChracterManager.instance.lastSelectedCar.model.position)>ScrAiSpawner.instance.mindistToCreateBlock
			&& ScrGameManager.instance.currentDifficulty >= level) {
			foreach(GameObject item in copBlocks) {
				item.SetActive (true);
			}
			this.enabled = false;
		}
	}
}
