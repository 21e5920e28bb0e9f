using UnityEngine;

public class ScrCubemapRenderer : MonoBehaviour {

    public Cubemap cubemap;
    public Camera cam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () { 
        // Renders all six faces every frame, so the reflection stays current at the cost of six
        // extra renders per frame.
        cam.RenderToCubemap(cubemap);
	}
}
