/*
 * Keeps one GameMusic-tagged object across scene loads, destroying any later duplicate.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    private void Awake()
    {
        if (GameObject.FindGameObjectsWithTag("GameMusic").Length >  1){
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
