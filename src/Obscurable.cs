using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Obscurable : MonoBehaviour {
    // whatever value this is, the next obscured object should be at renderqueueVal - 1
    public int renderQueue = 2002;                  // 2002 = OPAQUE + 2
    public bool inAllChildren                       = true;
	void Start () 
    {
        // Assigning via .material gives each renderer its own material instance, leaving the
        // shared material asset unchanged.
        if(inAllChildren)
        {
            List<Renderer> renderers = GetComponentsInChildren<Renderer>().ToList();
            foreach (Renderer r in renderers)
            {
                r.material.renderQueue = renderQueue;
            }
        }
        else
            gameObject.renderer.material.renderQueue = renderQueue;
	}
}
