/*
 * Hides this balloon and releases its piece rigidbodies as free physics debris the first time the
 * linked player is no longer alive.
 */
using UnityEngine;

public class BalloonControl : MonoBehaviour {
	
	public Rigidbody[] theGuts;
	public float blastStrength = 1.0f;
	
	public PlayerController connectedPlayer;
	
	private bool burst = false;
	
	void Start() {
		
		if (connectedPlayer == null)
		{
			// Falls back to the first PlayerController found anywhere under this object's root.
			connectedPlayer = transform.root.GetComponentInChildren<PlayerController>();
		}
	}
	
	void Update () {
		
		// Bursts once, on the first frame the player is dead.
		if (!connectedPlayer.IsAlive && !burst)
		{
			burst = true;
			Debug.Log ("UNLEASH THE BALLOOOOOOON");
			gameObject.GetComponent<Renderer>().enabled = false;
			foreach (Rigidbody gut in theGuts)
			{
				gut.gameObject.SetActive(true);
				gut.isKinematic = false;
				// Each piece takes the balloon's velocity, gains one unit upward, and is pushed
				// outward along its offset from the balloon's centre, scaled by blastStrength.
				gut.velocity = rigidbody.velocity + Vector3.up + (gut.transform.position - transform.position) * blastStrength;
				gut.transform.parent = null;
			}
		}
		
	}
}
