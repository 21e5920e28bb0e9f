/*
 * Builds an endless road from prefab sections. Each new section is placed at the endPoint of the
 * last created one, or at startPoint when none exist, and is given the dead point and told to
 * move. StartBlockManager(int) clears old sections and starts a loop that reschedules itself every
 * 0.1 seconds, adding a section whenever the list is empty or once the timer passes the delay and
 * the count allows. Sections remove themselves from createdBlocks when destroyed, and Update plays
 * the chosen category's ambiance only during the game section.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrBlockManager : MonoBehaviour
{
    public static ScrBlockManager instance;

    [Header("Developer Needs")]
    public BlocksCategory[] blocksCategory;

    [Space(10)]
    public Transform            startPoint;
    public Transform            deadPoint;
    public int                  maxBlockInOnView;
    public float                dalayToCreateBlock;

    public float                timer;
    public int                  selectedCategory;

    [Header("Debug")]
    public List<Transform>      createdBlocks = new List<Transform>();

    public float                speed
    {
        // Read live by every section each frame, so changing the level setting changes road speed
        // at once.
        get { return ScrLevelManager.instance.currentSetting.speed; }
    }

    public void Initial()
    {
        instance = this;
    }

    void Start()
    {
    }

    /// <summary>
    /// Also records the chosen road in game data.
    /// </summary>
    public void StartBlockManager(int categoryNum)
    {
        ClearCreatedBlocks();
        createdBlocks       = new List<Transform>();
        selectedCategory  = categoryNum;
        ScrGameData.instance.selectedRoad = categoryNum;

        StartBlockManager();
    }

    public void ClearCreatedBlocks()
    {
        foreach (Transform block in createdBlocks)
        {
            Destroy(block.gameObject);
            createdBlocks = new List<Transform>();
        }
        // Cancels the pending self-rescheduled call, ending the loop until it is started again.
        CancelInvoke("StartBlockManager");
    }

    void StartBlockManager()
    {
        // Reschedules first, so the loop repeats every 0.1 seconds until cancelled.
        Invoke("StartBlockManager", 0.1f);
        if (createdBlocks.Count == 0)
        {
            CreateBlock(SelectBlock(selectedCategory));
        }
        if (timer > dalayToCreateBlock)
        {
            // The <= test lets the count reach maxBlockInOnView + 1.
            if (createdBlocks.Count <= maxBlockInOnView)
            {
                CreateBlock(SelectBlock(selectedCategory));
            }
            timer = 0;
        }
        else
        {
            // Time.deltaTime is the last frame's duration, not the 0.1 second interval, so the
            // timer grows by one frame's time per call.
            timer += Time.deltaTime;
        }
    }

    public Transform SelectBlock(int categoryNum)
    {
        int blockNum = UnityEngine.Random.Range(0, blocksCategory[categoryNum].blocks.Length);
        return blocksCategory[categoryNum].blocks[blockNum];
    }

    public void CreateBlock(Transform block)
    {
        // Chains sections end to end, starting the new one where the last one's endPoint currently
        // is.
        Vector3 startTemp = createdBlocks.Count > 0 ? createdBlocks[createdBlocks.Count - 1].GetComponent<ScrBlockController>().endPoint.position : startPoint.position;
        Transform createdBlock = Instantiate(block, startTemp, block.rotation) as Transform;
        createdBlock.GetComponent<ScrBlockController>().InitialData(deadPoint);
        createdBlock.GetComponent<ScrBlockController>().StartMove();
        createdBlocks.Add(createdBlock);
    }

    void Update()
    {
        if (ScrGuiManager.instance.currentSection == SectionEnum.game)
        {
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().clip = blocksCategory[selectedCategory].ambiance;
                GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    [Serializable]
    public class BlocksCategory
    {
        public string       name;
        public Transform[]  blocks;
        public AudioClip    ambiance;
    }
}
