/*
 * Menu button handlers: each one plays buttonSound on one shared AudioSource, then loads a named
 * scene (MVP, StoryScene, Credits or TitleScene) or quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SceneController : MonoBehaviour
{
    [SerializeField] private AudioSource soundPlayer;
    [SerializeField] private AudioClip buttonSound;
    
    public void Play()
    {
        soundPlayer.clip = buttonSound;
        soundPlayer.Play();
        // LoadScene without a mode replaces every loaded scene, so the objects here, soundPlayer
        // included, are destroyed unless DontDestroyOnLoad keeps them.
        SceneManager.LoadScene("MVP");

    }
    public void Begin()
    {
        soundPlayer.clip = buttonSound;
        soundPlayer.Play();
        SceneManager.LoadScene("StoryScene");

    }
    public void Credits()
    {
        soundPlayer.clip = buttonSound;
        soundPlayer.Play();
        SceneManager.LoadScene("Credits");
    }
    public void Menu()
    {
        soundPlayer.clip = buttonSound;
        soundPlayer.Play();
        SceneManager.LoadScene("TitleScene");
    }
    public void Quit()
    {
        soundPlayer.clip = buttonSound;
        soundPlayer.Play();
        Application.Quit();
    }
    
}
