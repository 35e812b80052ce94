/*
 * Shows a centered splash image, then loads the stage-select scene after three seconds or any key.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour 
{
	public Texture SplashScreenTexture;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnGUI ()
	{
		float width;
		float height;
		// Draws a square: wider than 1.8 uses 1.8 times the screen height, otherwise the screen
		// width, cropping top and bottom.
		if ((float)Screen.width / Screen.height > 1.8f)
		{
			height = Screen.height * 1.8f;
			width = height;
		}
		else
		{
			width = Screen.width;
			height = width;
		}

		Rect rectangle = new Rect((Screen.width - width) /2, (Screen.height - height) / 2, width, height);

		GUI.DrawTexture(rectangle, SplashScreenTexture);
	}

    void Update()
    {
        if ((Time.time > 3) || Input.anyKey)
        {
            Application.LoadLevel("StageSelect");
        }
    }
}
