using UnityEngine;

/// <summary>
/// Base of the scripts that exist once. Instance is the live T: it is looked up on first use and
/// again once the cached one has been destroyed.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// A destroyed object compares equal to null, so a new lookup follows.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
			}
			return instance;
		}
	}
}
