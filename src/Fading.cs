using UnityEngine;

/// <summary>
/// Full-screen texture fade drawn with OnGUI.
/// </summary>
public class Fading : MonoBehaviour {

	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.8f;
	private int drawDepth = -1000;
	public float alpha = 1.0f; // the texture's alpha
	/// <summary>
	/// -1 fades in (alpha falls) and 1 fades out (alpha rises).
	/// </summary>
	private int fadeDir = -1; 

	void Start () {
	
	}
	
	void OnGUI(){	
		// fade out/in by changing the alpha of the color texture on it's own depth overlaying everything
		alpha += fadeDir * fadeSpeed * Time.deltaTime;	
		
		// force alpha to stay between 0 - 1 if it went over or under will mess with the texture
		alpha = Mathf.Clamp01(alpha);	
		
		
		// set color of the texture to display
		GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b, alpha);
		// give depth - negative num draws on top
		GUI.depth = drawDepth;
		
		// draw the fade texture over the whole screen
		GUI.DrawTexture(new Rect(0, 0, Screen.width , Screen.height), fadeOutTexture);
	}
	
	
	/// <summary>
	/// The returned fadeSpeed is used as a wait time in seconds. A full 0-to-1 fade actually takes
	/// 1/0.8 = 1.25 s.
	/// </summary>
	public float BeginFade (int direction){
		fadeDir = direction;
		return (fadeSpeed); // how many seconds for fading
	}
	
	/// <summary>
	/// A newly loaded level starts opaque and fades in.
	/// </summary>
	void OnLevelWasLoaded() {
		BeginFade(-1);
	}
}
