using System.Collections;
using UnityEngine;

/* Runs coroutines on a hidden persistent object, so they go on whatever happens to the caller */
public class Coroutiner : MonoBehaviour
{
    static Coroutiner pInstance;

    public static new Coroutine StartCoroutine(IEnumerator routine)
    {
        if (pInstance == null)
        {
            GameObject pObject = new GameObject("Coroutiner");
            DontDestroyOnLoad(pObject);
            pInstance = pObject.AddComponent<Coroutiner>();
        }
        return ((MonoBehaviour)pInstance).StartCoroutine(routine);
    }
}
