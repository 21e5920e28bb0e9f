/*
 * Spawns once at an AIGenerator this trigger touches, if that point allows spawning and lies at
 * least the spawner's minimum distance from the selected car.
 */
using UnityEngine;

public class ScrAIGeneratorFinder : MonoBehaviour {
	void OnTriggerEnter(Collider col)
	{
		float distance=Vector3.Distance(ScrChracterManager.instance.lastSelectedCar.model.position,col.transform.position);

		if (col.tag == "AIGenerator" && distance >= ScrAiSpawner.instance.minDistanceToSpawn && col.GetComponent<ScrAiGenerator>().allowSpawn) {

			ScrAiSpawner.instance.Spawn (col.transform.position);
			col.GetComponent<ScrAiGenerator> ().allowSpawn = false;
		}
	}
}
