/*
 * Soft-clips the audio stream: each sample becomes atan(3x)·0.85, so magnitudes stay below about
 * 1.34.
 */
using UnityEngine;

[AddComponentMenu("Fragile/Helper/Audio Gain Filter")]
public class AudioGainFilter : MonoBehaviour {
	
	
	void Start () {
	
	}
	
	void OnAudioFilterRead(float[] data, int channels) {
        for (int i = 0; i < data.Length; i++) {
            data[i] = Mathf.Atan(3.0f*data[i]) * 0.85f;
        }
	}
}
