using UnityEngine;

/// <summary>
/// One shared component, made on first use on its own object that survives scene changes.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_inst;

    public static T inst
    {
        get
        {
            if (m_inst == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                m_inst = go.AddComponent<T>();
            }
            return m_inst;
        }
    }
}
