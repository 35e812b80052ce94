using UnityEngine;

/// <summary>
/// The menu styles, shared by every menu. Made once, by the first InitializeStyles call.
/// </summary>
public class GUIStyles
{
	public static GUIStyle MenuBackgroundStyle;
	public static GUIStyle TitleLabelStyle;
	public static GUIStyle MediumLabelStyle;
	public static GUIStyle NormalLabelStyle;
	public static GUIStyle ButtonStyle;
	public static GUIStyle ToggleStyle;
	public static GUIStyle RecordBarStyle;
	
	public static void InitializeStyles()
	{
		if (MenuBackgroundStyle != null)
		{
			return;
		}
		
		MenuBackgroundStyle = new GUIStyle();
		// SelectMenu sets the title size every frame from the screen width.
		TitleLabelStyle = new GUIStyle();
		MediumLabelStyle = new GUIStyle();
		MediumLabelStyle.fontSize = 48;
		NormalLabelStyle = new GUIStyle();
		NormalLabelStyle.fontSize = 24;
		ButtonStyle = new GUIStyle();
		ButtonStyle.fontSize = 32;
		ToggleStyle = new GUIStyle();
		ToggleStyle.fontSize = 24;
		RecordBarStyle = new GUIStyle();
	}
}
