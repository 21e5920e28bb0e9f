/*
 * Holds menu and in-game audio clips and a list of in-game audio sources as inspector-set data,
 * with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrAudioManager : MonoBehaviour
{
    public AudioClip      menuMusic;
    public AudioClip[]    sceneAmbiances;
    public AudioClip      crash;
    public AudioClip      sideScrollOnCars;
    public AudioClip      menuBtns;
    public AudioClip      gameOver;

    public List<AudioSource> inGameSources = new List<AudioSource>();

    void Start()
    {
    }
}
