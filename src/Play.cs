/*
 * Button handler that loads TitleScene when LoadScene is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Play : MonoBehaviour
{
    
    public void LoadScene()
    {
        SceneManager.LoadScene("TitleScene");

    }
    
}
