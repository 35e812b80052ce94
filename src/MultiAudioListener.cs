using UnityEngine;
using System.Collections.Generic;

/*
 * IMPORTANT -- Multiple AudioListeners are illegal, but for
 * this game we need to simulate split screen having multiple
 * listeners -- this class covers it all up 
 * 
 * Replace all usages of AudioSource.PlayClipAtPoint	
 * with MultiAudioListener.PlaySound
 */ 
public class MultiAudioListener : MonoBehaviour 
{
	/*
	 * used for sounds that don't have "real" locations,
	 * play at this location 
	 */
	private static MultiAudioListener Listener;
	
	public Transform AudioListenerLocation;
	
	public GameObject AmplifiedSoundObject;
	
	//use this list to peform spatialization calculations
	private List<Transform> listeners = new List<Transform>();
	
	// use this for the sounds that sound different than the rest of the sounds 
	private Dictionary<string,AudioSource> amplifiedSources = new Dictionary<string,AudioSource>();
	private List<string> sourcesToRemove = new List<string>();
	

	// conveniance method to use the the same interface as PlayClipAtPoint
	public static void PlaySound(AudioSource sound, Transform sourceLocation = null, float volume = 0.25f)
	{
		PlaySound(sound.clip, sourceLocation, volume);
	}
	
	public static void PlaySound(AudioClip clip, Transform sourceLocation = null, float volume = 0.25f)
	{
		// Without a source position, or with no registered listeners, the clip plays once at the
		// global listener.
		if(sourceLocation == null || Listener.listeners.Count == 0)
		{
			AudioSource.PlayClipAtPoint(clip,Listener.transform.position, volume);
		}
		else
		{
			// make it sound consistent globally and locally (ie screenXscreenXscreenXglobal) 
			foreach(Transform listener in Listener.listeners)
			{
				// Plays once per split-screen listener, at the source's offset from that listener
				// taken from the global listener, so each screen hears it from its own relative
				// position; two listeners mean two copies at this volume.
				AudioSource.PlayClipAtPoint(clip,Listener.transform.position + sourceLocation.position - listener.position, volume);
			}
		}
	}
	
	// get the position of the "global" listner 
	public static Vector3 GetListenerLocation()
	{
		// Every static member reads Listener, which is set only in Awake, so one instance must
		// have woken before any of them is called.
		return Listener.transform.position;
	}
	
	public static void RemoveListeners()
	{
		Listener.listeners.Clear();
	}
	
	public static void AddListener(Transform listener)
	{
		Listener.listeners.Add(listener);
	}
	
	public static void PlayAmplifiedSound(AudioClip clip, string channel)
	{
		// One source per channel: replaying a channel cuts off its current clip instead of
		// layering a second one.
		if(Listener.amplifiedSources.ContainsKey(channel))
		{
			AudioSource source = Listener.amplifiedSources[channel];
			source.Stop();
			source.clip = clip;
			source.Play();
		}
		else
		{
			// Cloned from the template, placed under the same parent, and played at full volume,
			// ignoring the listener volume, so these clips stand out from the rest.
			GameObject ampObject = (GameObject)GameObject.Instantiate(Listener.AmplifiedSoundObject);
			ampObject.transform.parent = Listener.AmplifiedSoundObject.transform.parent;
			AudioSource source = ampObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = 1f;
			source.ignoreListenerVolume = true;
			source.Play();
			Listener.amplifiedSources.Add(channel, source);
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		Listener = this;
	}
	
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// make sure there are no unused sources 
		foreach(KeyValuePair<string, AudioSource> pair in amplifiedSources)
		{
			if(!pair.Value.isPlaying)
			{
				Object.Destroy(pair.Value.gameObject);
				sourcesToRemove.Add(pair.Key);
			}
		}
		
		// Keys are removed after the loop because a Dictionary can't be changed while it is being
		// enumerated.
		foreach(string s in sourcesToRemove)
		{
			amplifiedSources.Remove(s);
		}
		sourcesToRemove.Clear();
		
	}
}
