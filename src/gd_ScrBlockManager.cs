/*
 * Keeps pools of inactive world blocks and places them on a grid as the player moves.
 * CreateBlockAtPos skips cells already listed in createdBlocks. Otherwise it takes a random block
 * from the pre-game or main pool, chosen by the current GUI section, then activates it, moves it
 * into place and records its truncated x and z. ClearCreatedBlocks hands every placed block back
 * through its controller. ChekCopRoadBlockForAllBlocks sends the current difficulty to each placed
 * block.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Block {
	public string name;
	public GameObject mainBlock;
	public float x;
	public float y;
	public float z;

	public Block (string name, GameObject go, float x, float y, float z) {
		this.name = name;
		this.mainBlock = go;
		this.x = x;
		this.y = y;
		this.z = z;
	}
}

public class gd_ScrBlockManager : MonoBehaviour {

	public static gd_ScrBlockManager instance;

	public gd_BlockInitializer initializer;
	
	public float scaleFactor;
	public float topFactor;
	public float topRightFactor;
	public float topLeftFactor;
	public float downFactor;
	public float downRightFactor;
	public float downLeftFactor;
	public float rightFactor;
	public float LeftFactor;
	public float blocksDistance;

	public List<Block> blockBeforStart = new List<Block>();
	public List<Block> blocksPrefab = new List<Block>();

	[Header("Debug")]
	public List<BlocksStruct> createdBlocks = new List<BlocksStruct>();



	Block preGameBlock = new Block("sd", null, 0, 0, 0);



	public List<Block> blockBeforStartTemp = new List<Block>();
	public List<Block> blocksPrefabTemp = new List<Block>();


	void Awake() {
		instance = this;
	}

	void Start() {
		// These assignments share references rather than copying, so the Temp lists are the same
		// lists that GetRandomBlock removes from.
		blockBeforStartTemp = blockBeforStart;
		blocksPrefabTemp = blocksPrefab;
	}

	public void Restart() {
		// Nothing is placed if createdBlocks still records a block at the origin cell.
		CreateBlockAtPos(Vector3.zero, string.Empty);
		preGameBlock = new Block(string.Empty, null, 0, 0, 0);
	}
	
	public void CreateBlockAtPos(Vector3 pos, string type) {
		// Positions are compared after truncation to int, so (100.7, 0, 200.2) and (100.2, 0,
		// 200.9) count as the same cell.
		foreach(BlocksStruct b in createdBlocks) {
			if(b.x == (int) pos.x && 
				b.z == (int) pos.z) {
				return;
			}
		}
		
		GameObject g = GetRandomBlock().mainBlock;
		g.SetActive(true);
		g.transform.position = pos;
		
		BlocksStruct blocksStruct = new BlocksStruct();
		blocksStruct.block = g;
		blocksStruct.x = (int) pos.x;
		blocksStruct.z = (int) pos.z;

		
		blocksStruct.name = g.name;
		
		createdBlocks.Add(blocksStruct);
	}
                     
	
	public Block GetRandomBlock() {
		// The pre-game section draws from blockBeforStart and every other section draws from
		// blocksPrefab.
		if (ScrGuiManager.instance.currentSection == SectionEnum.preGame) {
			if (blockBeforStart.Count > 0) {
				int num =  UnityEngine.Random.Range(0, blockBeforStart.Count);
				preGameBlock = blockBeforStart[num];
				// A block in use is taken out of its pool until LodManager or ClearCreatedBlocks
				// hands it back, so no block is moved from under the car.
				blockBeforStart.RemoveAt(num);
				return preGameBlock; 
			} else {
				print ("WTHHHHHH");
				return null;
			}
		}
		else {
			if (blocksPrefab.Count > 0) {
				int num = UnityEngine.Random.Range(0, blocksPrefab.Count);
				Block b = blocksPrefab[num];
				blocksPrefab.RemoveAt(num);
				return b;
			} else {
				print ("WTHHHHHH 2");
				return null;
			}
		}
	}

	public void ChekCopRoadBlockForAllBlocks() {
		foreach (BlocksStruct b in createdBlocks) {
			// The difficulty reaches each block as the index into its road-block list.
			b.block.SendMessage("ChekCopRoadBlocks", ScrGameManager.instance.currentDifficulty);
		}
	}


	public void RemoveFromInventory(GameObject obj) {
	}

	public void ClearCreatedBlocks() {
		foreach (BlocksStruct b in createdBlocks) {
			// Hands the block back to its pools for the next run.
			b.block.GetComponent<gd_ScrBlockController>().ReturnToPool();
		}
		// Replacing the list forgets every placed cell, so any position can be filled again.
		createdBlocks = new List<BlocksStruct>();
	}
}
