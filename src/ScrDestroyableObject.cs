/*
 * Makes an object break when a Player, Enemy or Block collider enters its trigger: the mesh and
 * box collider turn off, its first child turns on as the particle effect, and a Player hit adds
 * score. Generate then restores the object after generateTime seconds.
 */
using UnityEngine;

public class ScrDestroyableObject : MonoBehaviour {
    public GameObject  particlesOnDie;
    public Renderer mr;

    [Header("Debug")]
    public float generateTimer;
    public float generateTime=4f;
    void OnTriggerEnter(Collider col) {
        particlesOnDie = transform.GetChild(0).gameObject;
        mr = GetComponent<MeshRenderer>();


        if (col.tag=="Player"||col.tag=="Enemy"||col.tag=="Block") {

            if (col.tag=="Player") {
                ScrGameManager.instance.earnedScore += ScrGameManager.instance.getScoreWhenTreeDie;
            }
            particlesOnDie.gameObject.SetActive(true);
            mr.enabled = false;
            GetComponent<BoxCollider>().enabled = false;
           

            generateTimer = 0f;
            Generate();
        }
    }

    void Generate() {
        // The next step is scheduled first, so the restore branch's CancelInvoke is what ends the
        // loop.
        Invoke("Generate", Time.deltaTime);
        if (generateTimer < generateTime) {
            generateTimer += Time.deltaTime;

        } else {
            particlesOnDie.gameObject.SetActive(false);
            mr.enabled = true;
            GetComponent<BoxCollider>().enabled = true;
           
            CancelInvoke();
        }
    }
}
