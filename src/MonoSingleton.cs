using UnityEngine;

/// <summary>
/// Component singleton: the instance is the component of that type in the scene, hidden or not, and
/// is made on a new GameObject when the scene has none. Init runs when it is first found.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>(true);
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                instance.Init();
            }
            return instance;
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void UnInit()
    {
    }
}
