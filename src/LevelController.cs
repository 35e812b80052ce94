using UnityEngine;

public class LevelController : MonoBehaviour
{
}
