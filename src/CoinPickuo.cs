using UnityEngine;

/// <summary>
/// Empty component with no behaviour; attaching it changes nothing.
/// </summary>
public class CoinPickuo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
