/*
 * Lazily creates one shared GameObject that survives scene loads and adds a component of type T on
 * first access. Each T has its own static instance, so all singletons live on that same object.
 */
using UnityEngine;

public class 单例<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
     
            if (单例对象.go == null)
            {
                单例对象.go = new GameObject("单例对象");
                
                DontDestroyOnLoad(单例对象.go);
            }
            if (单例对象.go!=null)
            {    
                if (instance == null)
                {
                    instance = 单例对象.go.AddComponent<T>();
                }                     
            }      
            return instance;
        }
    }
}

public class 单例对象 
{
    public static GameObject go;

}
