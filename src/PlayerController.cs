using UnityEngine;

public class PlayerController : MonoBehaviour
{
	// Every player starts alive.
	public bool IsAlive = true;
}
