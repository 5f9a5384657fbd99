/*
 * Gives each subclass one shared static instance, set by the first Awake or found in the scene on
 * first access, with Init run when it is assigned.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T instance
    {
        get
        {
            if( m_Instance == null )
            {
                m_Instance = FindObjectOfType( typeof( T ) ) as T;
                if( m_Instance != null )
                {
                    m_Instance.Init();
                }
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        // A later copy's Awake leaves the existing instance in place.
        if( m_Instance == null )
        {
            m_Instance = this as T;
            m_Instance.Init();
        }
    }

    public virtual void Init() { }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

    static T m_Instance = null;
}
