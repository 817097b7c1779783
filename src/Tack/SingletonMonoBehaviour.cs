/*
 * Generic base that keeps one static instance per subclass T. Accessing Instance creates that
 * instance on a new GameObject if none exists yet.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

namespace Tack{
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    protected static T instance;
    public static T Instance
    {
        get
        {
            if(instance == null)
            {
                var gameObject = new GameObject(typeof(T).ToString());
                instance = gameObject.AddComponent<T>();
                // IndexOf > 0 means "Service" appears after the first character of the type's full
                // name, as in ObroLin.ADService. Such instances survive scene loads.
                if(typeof(T).ToString().IndexOf("Service") > 0)
                {
                    DontDestroyOnLoad(instance);
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        // Only the first object to wake registers itself; a later copy is not stored in instance.
        if(instance == null)
        {
            instance = (T)this;
            if(typeof(T).ToString().IndexOf("Service") > 0)
            {
                DontDestroyOnLoad(instance);
            }
        }
    }
}
}
