using UnityEngine;

/// <summary>
/// Helper class to insulate the rest of the code from Unity version API changes / removals. Should always return >= target, so users
/// should query "greater than" comparisons, as opposed to "equals."
/// <example>
/// (pbVersionBridge.GetMajorVersion() > 3) does the job, as opposed to (pbVersionBridge.GetMajorVersion() == 4)
/// </example>
/// </summary>
[AddComponentMenu("")]
public class pbVersionBridge
{
    /// <summary>
    /// Hard-coded rather than read from the running engine, so any check against it gives the same
    /// result on every Unity version.
    /// </summary>
    public static int GetMajorVersion()
    {
        return 4;
    }

    /// <summary>
    /// Always false, whatever the editor or license.
    /// </summary>
    public static bool IsPro()
    {
        return false;
    }

    /// <summary>
    /// Ignores go and always reports true.
    /// </summary>
    public static bool StaticBatchingEnabled(GameObject go)
    {
        return true;
    }

	public static void SetActive(GameObject go, bool isActive)
	{
		go.SetActive(isActive);
	}
}

/**
 * Extension methods go in this class.
 */
public static class GameObjectExtensions
{
	public static void SetActive(this GameObject go, bool isActive)
	{
		// Inside this extension, go.SetActive binds to GameObject's own instance method, so the
		// call does not recurse.
		go.SetActive(isActive);
	}
}
