/*
 * Scrolls the material's main texture offset at a constant rate. DoActivateTrigger toggles the
 * scrolling, and because the offset is computed from Time.time, resuming jumps ahead to the
 * current time-based offset instead of continuing.
 */
using UnityEngine;

[AddComponentMenu("Fragile/Texture/Scrolling Texture")]
public class ScrollingTextures : MonoBehaviour {
	
	public float horizontalScrollSpeed = 0.25f;
	public float verticalScrollSpeed = 0.25f;
	
	private bool scroll = true;
	
	public void FixedUpdate() {
		if (scroll)
		{
			float verticalOffset = Time.time * verticalScrollSpeed;
			float horizontalOffset = Time.time * horizontalScrollSpeed;
			renderer.material.mainTextureOffset = new Vector2(horizontalOffset, verticalOffset);
		}
	}
	
	public void DoActivateTrigger() {
		scroll = !scroll;
	}
}
