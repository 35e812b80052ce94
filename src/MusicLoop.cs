using UnityEngine;

/// <summary>
/// Loops the menu music. MusicInstance is set on wake, so the record menu can pause the music while
/// a player records.
/// </summary>
public class MusicLoop : MonoBehaviour
{
	public static MusicLoop MusicInstance;
	
	public AudioClip Music;
	
	private AudioSource musicSource;
	
	void Awake()
	{
		MusicInstance = this;
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.clip = Music;
		musicSource.loop = true;
	}
	
	void Start()
	{
		musicSource.Play();
	}
	
	public void Pause()
	{
		musicSource.Pause();
	}
	
	public void Resume()
	{
		musicSource.Play();
	}
}
