/*
 * Scrolls a renderer's main texture sideways by moving its offset every frame.
 */
using UnityEngine;

public class Tiling : MonoBehaviour {
	
	public Renderer rend;   
	float offset;
	public float scrollSpeed = 0.6f;
	
	
	void Update () {
		
		// The offset steps once per frame, not per second: at 0.6 it goes 0.6, then 1.2 resets to
		// -1, then -0.4.
		offset += scrollSpeed;
		
		if(offset >= 1 ){
			offset = -1;
		}
		
		rend.material.SetTextureOffset ("_MainTex", new Vector2(-offset,0) );
		
		
		
	}
}
