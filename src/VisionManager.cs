/*
 * Drives two player view panels, each made of a screen and a gun overlay. Every physics step it
 * turns each screen about its own forward axis toward a target roll angle at a capped speed, then
 * copies that rotation onto its gun overlay. Two optional modes scroll the top pair's alpha
 * texture or blink the top pair on and off at a fixed interval. SetToDefault turns both modes off
 * and restores the materials captured in Start, while the other public methods swap materials on
 * the top or bottom pair.
 */
using UnityEngine;

[AddComponentMenu("Fragile/Vision/Vision Manager")]
public class VisionManager : MonoBehaviour {
	
	public Transform gunScreen1;
	public Transform gunScreen2;
	public Transform screen1;
	public Transform screen2;
	
	public float player1RotSpeed;
	public float player2RotSpeed;
	public float player1TargetRot;
	public float player2TargetRot;
	
	public bool scrollingAlphaMode = false;
	public float horizontalScrollSpeed = 0.25f;
	public float verticalScrollSpeed;

    //four default materials: top gun, top screen, bottom gun, bottom screen
    public Material defaultMaterialGun1;
    public Material defaultMaterialScreen1;
    public Material defaultMaterialGun2;
    public Material defaultMaterialScreen2;
	
	/// <summary>
	/// Seconds between visibility toggles in rapid-alternation mode.
	/// </summary>
	public float alternationDelay = 0.25f;
	public bool rapidAlternation = false;
	private float alternationTimer;
	
	/// <summary>
	/// Top refers to the first screen pair and bottom to the second.
	/// </summary>
	Renderer topGunRenderer;
	Renderer topScreenRenderer;
	Renderer bottomGunRenderer;
	Renderer bottomScreenRenderer;
	
	private void Start() {
        // Reading .material gives each renderer its own material instance, and that instance
        // becomes the default SetToDefault restores, replacing any material assigned to these
        // fields in the Inspector.
        topGunRenderer = gunScreen1.gameObject.GetComponent<Renderer>();
        Debug.Log("top Gun Renderer = " + topGunRenderer);
        defaultMaterialGun1 = topGunRenderer.material;

        topScreenRenderer = screen1.gameObject.GetComponent<Renderer>();
        Debug.Log("top Screen Renderer = " + topScreenRenderer);
        defaultMaterialScreen1 = topScreenRenderer.material;

        bottomGunRenderer  = gunScreen2.gameObject.GetComponent<Renderer>();
        Debug.Log("bottom Gun Renderer = " + bottomGunRenderer);
        defaultMaterialGun2 = bottomGunRenderer.material;

        bottomScreenRenderer = screen2.gameObject.GetComponent<Renderer>();
        Debug.Log("bottom Screen Renderer = " + bottomScreenRenderer);
        defaultMaterialScreen2 = bottomScreenRenderer.material;


    }
	
	private void FixedUpdate() {
		// eulerAngles.z is reported in 0–360, so values above 180 are mapped into -180..180 before
		// subtracting. For example, a target of -30 and a reading of 350 (that is, -10) give a
		// difference of -20.
		float angleDiff = player1TargetRot - (screen1.eulerAngles.z > 180.0f ? screen1.eulerAngles.z - 360.0f : screen1.eulerAngles.z);
		// The step is clamped by the sign of the target, not of the difference. With speed 90,
		// deltaTime 0.02 and a difference of -20 the step is -1.8, but a difference whose sign is
		// opposite to the target's is applied whole in one step.
		if (player1TargetRot < 0.0f)
		{
			screen1.RotateAround(screen1.position, screen1.forward, Mathf.Max(angleDiff, -player1RotSpeed * Time.deltaTime ));
		}
        else
		{
			screen1.RotateAround(screen1.position, screen1.forward, Mathf.Min(angleDiff, player1RotSpeed * Time.deltaTime));
		}
		// The gun overlay takes the screen's rotation exactly, so the two always stay aligned.
		gunScreen1.rotation = screen1.rotation;
		
		// The same clamped turn is applied to the second screen, using player two's speed and
		// target.
		angleDiff = player2TargetRot - (screen2.eulerAngles.z >180.0f ? screen2.eulerAngles.z - 360.0f : screen2.eulerAngles.z);
		if (player2TargetRot < 0.0f)
		{
			screen2.RotateAround(screen2.position, screen2.forward, Mathf.Max(angleDiff, -player2RotSpeed * Time.deltaTime ));
		}
		else
		{
			screen2.RotateAround(screen2.position, screen2.forward, Mathf.Min(angleDiff, player2RotSpeed * Time.deltaTime ));
		}
		gunScreen2.rotation = screen2.rotation;
		
		// Only the top pair scrolls; the offsets come from Time.time, so they are absolute
		// positions rather than accumulated ones.
		if (scrollingAlphaMode)
		{
			float verticalOffset = Time.time * verticalScrollSpeed;
			float horizontalOffset = Time.time * horizontalScrollSpeed;
            topGunRenderer.material.SetTextureOffset("_alpha", new Vector2(horizontalOffset, verticalOffset));
            topScreenRenderer.material.SetTextureOffset("_alpha", new Vector2(horizontalOffset, verticalOffset));
		}
		
		if (rapidAlternation)
		{
            // Forces full opacity on the top pair every step, replacing the half-transparent
            // colour that SetToDefault sets.
            topGunRenderer.material.color = Color.white;
            topScreenRenderer.material.color = Color.white;
			
			// The timer counts down by Time.deltaTime and toggles once it reaches zero, so a 0.25
			// s delay at a 0.02 s step flips roughly every 14 steps.
			if (alternationTimer <= 0.0f)
			{
				gunScreen1.gameObject.SetActive(!gunScreen1.gameObject.activeInHierarchy);
				screen1.gameObject.SetActive(!screen1.gameObject.activeInHierarchy);
				alternationTimer = alternationDelay;
			}
			else
			{
				alternationTimer -= Time.deltaTime;
			}
		}
	}
	
	private void Update() {
		
		// Pressing the 0 key swaps the main textures of the two screens.
		if (Input.GetKeyDown("0"))
		{
			Debug.Log ("SWITCH TEXTURES JUST TO BE SURE!");
			Texture oldTextureTop = screen1.gameObject.renderer.material.mainTexture;
			screen1.gameObject.renderer.material.mainTexture = screen2.gameObject.renderer.material.mainTexture;
			screen2.gameObject.renderer.material.mainTexture = oldTextureTop;
		}
	}
	
	/// <summary>
	/// Shows the top pair again in case blinking left it hidden, then restores the captured
	/// materials and sets the top pair to half transparency.
	/// </summary>
	public void SetToDefault()
	{
		rapidAlternation = false;
		scrollingAlphaMode = false;
		gunScreen1.gameObject.SetActive(true);
		screen1.gameObject.SetActive(true);

        topGunRenderer.material = defaultMaterialGun1;
        topScreenRenderer.material = defaultMaterialScreen1;
        bottomGunRenderer.material = defaultMaterialGun2;
        bottomScreenRenderer.material = defaultMaterialScreen2;

        topGunRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        topScreenRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    }
	
	
	/// <summary>
	/// None of these setters touch the captured defaults, so SetToDefault can still restore the
	/// originals afterwards.
	/// </summary>
	public void SetTopMaterials(Material newMaterial)
	{
		topGunRenderer.material = newMaterial;
		topScreenRenderer.material = newMaterial;
	}
	
	public void SetTopGunMaterial(Material newMaterial)
	{
		topGunRenderer.material = newMaterial;
	}
	
	public void SetTopVisionMaterial(Material newMaterial)
	{
		topScreenRenderer.material = newMaterial;
	}
	
	public void SetBottomMaterials(Material newMaterial)
	{
		bottomGunRenderer.material = newMaterial;
		bottomScreenRenderer.material = newMaterial;
	}
	
	public void SetBottomGunMaterial(Material newMaterial)
	{
		bottomGunRenderer.material = newMaterial;
	}
	
	/// <summary>
	/// Within this class, the bottom renderers change only through these setters and SetToDefault.
	/// </summary>
	public void SetBottomVisionMaterial(Material newMaterial)
	{
		bottomScreenRenderer.material = newMaterial;
	}
	
}
