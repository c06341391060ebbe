/*
 * Scrolls the material's main texture vertically and its _HeightLight texture horizontally every
 * frame, starting from the offsets the material had at Start.
 */
using UnityEngine;

public class TurretMapController : MonoBehaviour {

    public float mainSpeed = 0.01f;
    private Vector2 mainVecOffset = Vector2.zero;
    public float hightSpeed = 0.005f;
    private Vector2 hightVecOffset = Vector2.zero;
    // Use this for initialization
    void Start () {
	    Material material = renderer.material;
        if (material != null)
        { 
            mainVecOffset = material.mainTextureOffset;
            hightVecOffset = material.GetTextureOffset("_HeightLight");
        }
    }
	
	// Update is called once per frame
	void Update () {
        Material material = renderer.material;
        if (material != null)
        {
            // Speeds are added per frame, not scaled by frame time; the modulo keeps a positive
            // offset wrapping within 0 to 1.
            mainVecOffset.y = (mainVecOffset.y + mainSpeed) % 1;
            material.mainTextureOffset = mainVecOffset;
            hightVecOffset.x = (hightVecOffset.x + hightSpeed) % 1;
            material.SetTextureOffset("_HeightLight", hightVecOffset);
        }
	}
	
}
