/*
 * Spawns AI vehicles from prefab lists while counting how many of each type exist, reached through
 * a static instance set in Initial. Spawning is allowed only while nothing is in this object's
 * trigger, as toggled by OnTriggerEnter and OnTriggerExit. SpawnManager calls Spawn(int) with the
 * difficulty index once per spawnRate seconds, while Spawn(Vector3) tries every type whose level
 * is at most the difficulty. Each spawned object takes its prefab's name, so RemoveAi can match it
 * back to its type and decrement createdNum. Reset and ClearAi destroy everything in
 * createdAiList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AiSpawnDatabase
{
    public int                  maxSpawn;
    public List<GameObject> createdAi = new List<GameObject>();
}

[Serializable]
public class AiSpawnClass
{
    public string               name;
    public int                  level;
    public int                  maxSpawn;
    public int                  createdNum;
    public GameObject      aiPrefab;
    public List<GameObject> aiPrefabs = new List<GameObject>();

    public GameObject GetRandomAi()
    {
        // Random.Range with int bounds excludes the upper bound, so any index 0..Count-1 can be
        // picked; an empty list throws.
        return aiPrefabs[UnityEngine.Random.Range(0, aiPrefabs.Count)];
    }
}

public class ScrAiSpawner : MonoBehaviour
{
    public static ScrAiSpawner     instance;

    public List<AiSpawnClass> aiList         = new List<AiSpawnClass>();
    public List<GameObject>   createdAiList = new List<GameObject>();

    public float              minDistanceToSpawn;
    public int                difficultyRate;
    public bool               allowSpawn;
    public float              spawnRate;
    public float              mindistToCreateBlock;
    public float              maxdistToCreateBlock;
    public float              mindistToCreateCop;
    public float              maxdistToCreateCop;

    [Header("Debug")]
    public float                   spawnRateTimer;

    Transform                      tr;

    /// <summary>
    /// Must run before any other script reads instance.
    /// </summary>
    public void Initial()
    {
        instance = this;
    }

    void Awake()
    {
        tr = transform;
    }

    void Start()
    {}

    void OnTriggerEnter(Collider col)
    {
        // Any collider entering blocks spawning and any exiting allows it again, so with two
        // overlapping colliders the first exit re-enables spawning.
        allowSpawn = false;
    }

    void OnTriggerExit(Collider col)
    {
        allowSpawn = true;
    }

    /// <summary>
    /// Zeroes every type's counter, destroys tracked objects and resets difficulty to 0; ClearAi
    /// does the same destruction without touching counters or difficulty.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < aiList.Count; i++)
        {
            aiList[i].createdNum = 0;
        }

        foreach (GameObject go in createdAiList)
        {
            Destroy(go);
        }

        createdAiList    = new List<GameObject>();
        difficultyRate = 0;
    }

    public void SpawnManager()
    {
        // With spawnRate 2 an attempt happens about every 2 seconds plus one frame, since the
        // frame that resets the timer adds no time.
        if (spawnRateTimer < spawnRate)
        {
            spawnRateTimer += Time.deltaTime;
        }
        else
        {
            spawnRateTimer = 0;
            Spawn(difficultyRate);
        }
    }

    public void difficulty(int x)
    {
        difficultyRate = x;
    }


    /// <summary>
    /// rate is used directly as an index into aiList, so it must be within 0..Count-1.
    /// </summary>
    public void Spawn(int rate)
    {
        if (allowSpawn)
        {
            if (aiList[rate].createdNum < aiList[rate].maxSpawn)
            {
                GameObject ai = Instantiate(aiList[rate].aiPrefab, tr.position, Quaternion.identity) as GameObject;
                ai.transform.rotation = Quaternion.LookRotation(tr.position, ai.transform.position);
                ai.name = aiList[rate].aiPrefab.name;
                createdAiList.Add(ai);
                aiList[rate].createdNum++;
            }
        }
    }

    public void Spawn(Vector3 pos)
    {
        if (ScrGuiManager.instance.currentSection != SectionEnum.game || !allowSpawn)
        {
            return;
        }

        // Can create several objects at the same position in one call, one per eligible type; e.g.
        // at difficulty 1, types of level 0 and 1 each spawn if under their cap.
        foreach (AiSpawnClass ai in aiList)
        {
            if (ai.level <= difficultyRate && ai.createdNum < ai.maxSpawn)
            {
                // Keeps the prefab's own height instead of the caller's.
                pos.y = ai.aiPrefab.transform.position.y;
                GameObject createdAi = Instantiate(ai.aiPrefab, pos, ai.aiPrefab.transform.rotation) as GameObject;
                // Each new AI pursues the player's currently selected car.
                createdAi.GetComponent<ScrAiController>().target = ScrChracterManager.instance.lastSelectedCar.model;
                createdAi.name = ai.aiPrefab.name;
                createdAiList.Add(createdAi);
                ai.createdNum++;
            }
        }
    }

    public void RemoveAi(GameObject go)
    {
        for (int i = 0; i < aiList.Count; i++)
        {
            // Matches by name, so spawned objects must keep their prefab name; only the first type
            // with that name is decremented.
            if (go.name == aiList[i].aiPrefab.name)
            {
                aiList[i].createdNum--;
                return;
            }
        }
    }

    public void ClearAi()
    {
        foreach (GameObject go in createdAiList)
        {
            Destroy(go);
        }
        createdAiList = new List<GameObject>();
    }
}
