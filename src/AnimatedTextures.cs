/*
 * Scrolls the renderer's main texture every frame by setting its offset to speed times elapsed
 * game time; speed 0.5 at 4 seconds gives offset 2.
 */
using UnityEngine;

public class AnimatedTextures : MonoBehaviour {
	
	public float uvAnimationSpeedX = 1.0F; // x直接平移速度
	public float uvAnimationSpeedY = 1.0F; // y直接平移速度
	
	void Start () {
	}
	
	void Update () {
		Vector2 uvAnimationOffset = new Vector2(uvAnimationSpeedX * Time.time,uvAnimationSpeedY*Time.time);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex",uvAnimationOffset);
		
	}
}
