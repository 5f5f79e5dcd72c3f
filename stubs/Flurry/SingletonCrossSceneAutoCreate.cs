// KHD's cross-scene singleton of the Flurry plugin (plain stand-in): creates the component on a kept object when first asked.
using UnityEngine;

namespace KHD
{
    public class SingletonCrossSceneAutoCreate<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
