using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T s_instance;

    /// <summary>
    /// Looks up the first object of type T on first use. If none exists it returns null and
    /// searches again on the next access.
    /// </summary>
    public static T instance
    {
        get
        {
            if (s_instance == null)
            {
                // if the singleton hasn't been initialized yet,
                // find and assign it.
                s_instance = (T)FindObjectOfType(typeof(T));
            }
            return s_instance;
        }
    }
}
