/*
 * Holds one traffic setup per difficulty; Start picks the first, and Changedifficulty switches to
 * the one at the given index, which must lie inside waveSetting.
 */
using System;
using UnityEngine;

public class ScrLevelManager : MonoBehaviour
{
    public static ScrLevelManager instance;
    [Serializable]
    public struct WaveSetting
    {
        public string title;

        public int trafficCountInEachBlock;
        public Transform[] trafficCar;
        public float speed;
    }

    [Header("Developer")]
    public int trafficsMinGapPerOneSpeed;
    [Space(20)]
    public WaveSetting[] waveSetting;
    /// <summary>
    /// A struct copy, so editing it does not change the entry in waveSetting.
    /// </summary>
    public WaveSetting currentSetting;

    void Start()
    {
        currentSetting = waveSetting[0];
    }

    /// <summary>
    /// instance is assigned only here, and Unity does not call this method on its own.
    /// </summary>
    void Initial()
    {
        instance = this;
    }

    public void Changedifficulty(int diff)
    {
        currentSetting = waveSetting[diff];
    }

    void Update()
    {
    }
}
