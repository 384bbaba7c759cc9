using UnityEngine;

/// <summary>
/// Component singleton: Instance is the scene's component of type T if there is one, otherwise a
/// new object named after T that gets the component. Once the cached component is destroyed it
/// counts as null, so the next read looks it up again.
/// </summary>
public class CSingletonMonobehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Does nothing; subclasses may hide it with a Start of their own.
    /// </summary>
    protected void Start()
    {
    }
}
