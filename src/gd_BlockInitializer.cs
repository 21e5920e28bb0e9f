/*
 * Starts the creation of neighbouring world blocks as this object moves. Entering a trigger whose
 * name is one of eight directions asks the block manager for a block one scaleFactor step that
 * way, at height 0. Update records the previous and current positions. InitPointsController turns
 * the current position into grid counters and looks for a block at that cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class gd_BlockInitializer : MonoBehaviour {
	public Vector3 oldPos;
	public Vector3 currentPos;

	public GameObject initPointObject;

	public int xPointCounter;
	public int zPointCounter;
	public float distance;
	
	public int max;

	public List<BlocksStruct> blocks = new List<BlocksStruct>();
	public List<InitPointsStruct> initPointsList = new List<InitPointsStruct>();

	void OnTriggerEnter(Collider col) {
		float f = gd_ScrBlockManager.instance.scaleFactor;

		// The collider's name chooses the direction, with z as forward. With scaleFactor 100, a
		// "topRight" collider at (200, 5, 300) requests a block at (300, 0, 400). Any other name
		// does nothing.
		switch(col.name) {
			case "top" :
				gd_ScrBlockManager.instance.CreateBlockAtPos(new Vector3(col.transform.position.x, 
																		0,
																		col.transform.position.z + f), 
																		"top"
															);
				break;

			case "topRight" :
				gd_ScrBlockManager.instance.CreateBlockAtPos(new Vector3(col.transform.position.x + f, 
																		0,
																		col.transform.position.z + f), 
																		"topRight"
															);
				break;
				
			case "topLeft" :
				gd_ScrBlockManager.instance.CreateBlockAtPos(new Vector3(col.transform.position.x - f, 
																		0,
																		col.transform.position.z + f), 
																		"topLeft"
															);
				break;

			case "down" :
				gd_ScrBlockManager.instance.CreateBlockAtPos(new Vector3(col.transform.position.x, 
																		0,
																		col.transform.position.z - f), 
																		"down"
															);
				break;

			case "downRight" :
				gd_ScrBlockManager.instance.CreateBlockAtPos(new Vector3(col.transform.position.x + f, 
																		0,
																		col.transform.position.z - f), 
																		"downRight"
															);
				break;

			case "downLeft" :
				gd_ScrBlockManager.instance.CreateBlockAtPos(new Vector3(col.transform.position.x - f, 
																		0,
																		col.transform.position.z - f), 
																		"downLeft"
															);
				break;

			case "right" :
				gd_ScrBlockManager.instance.CreateBlockAtPos(new Vector3(col.transform.position.x + f, 
																		0,
																		col.transform.position.z), 
																		"right"
															);
				break;

			case "left" :
				gd_ScrBlockManager.instance.CreateBlockAtPos(new Vector3(col.transform.position.x - f, 
																		0,
																		col.transform.position.z), 
																		"left"
															);
				break;

			default:
			break;
		}
	}
	
	public void InitPointsController() {
		float f = gd_ScrBlockManager.instance.blocksDistance;

		// The previous counters are read here before they are overwritten below, with 0 replaced
		// by 1.
		float xCounter = xPointCounter > 0 ? xPointCounter : 1;
		float zCounter = zPointCounter > 0 ? zPointCounter : 1;
		
		// The cast truncates toward zero, so 250 with distance 100 gives 2, and -250 gives -2.
		xPointCounter = (int) (currentPos.x / distance);
		zPointCounter = (int) (currentPos.z / distance);
		
		// A match means a block's x and z equal the counters times blocksDistance.
		foreach(BlocksStruct b in blocks) {
			if(b.x == xPointCounter * f && 
				b.z == zPointCounter * f) {
				return;
			}
		}
	}

	void Update() {
		// oldPos takes the last position before the new one is read, so the two always hold
		// consecutive frames.
		oldPos = currentPos;
		currentPos = transform.position;
	}
}
