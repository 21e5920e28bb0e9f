/*
 * Mutes all audio at scene start, then in Awake calls the method named by initialFunction on each
 * assigned target in list order, so one object can drive the set-up of others.
 */
using UnityEngine;
using System.Collections.Generic;
public class ScrInitialScripts : MonoBehaviour
{
    public string initialFunction;
    public List<GameObject> targets = new List<GameObject>();

    void Awake()
    {
        AudioListener.volume = 0;
        Initial();
    }
    public void Initial()
    {
        foreach (var item in targets)
        {
            if(item)
            {
                // With DontRequireReceiver, a target without such a method is silently skipped;
                // null entries are skipped by the check above.
                item.SendMessage(initialFunction, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
