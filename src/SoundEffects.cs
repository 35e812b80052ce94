using UnityEngine;

public class SoundEffects : MonoBehaviour
{
}
