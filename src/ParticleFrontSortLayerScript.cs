using UnityEngine;

public class ParticleFrontSortLayerScript : MonoBehaviour {
    
    // Use this for initialization
	void Start ()
    {
        // Places the particles on the ParticleFront sorting layer instead of the default one.
        particleSystem.renderer.sortingLayerName = "ParticleFront";
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
