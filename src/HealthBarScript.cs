using UnityEngine;
using UnityEngine.UI;
public class HealthBarScript : MonoBehaviour
{
    public Slider slider;
    public Text healthDisplay;

    // Use this to set max health when start() is called
    public void SetMaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;
    }

    // Use this to update the number of health
    public void SetHealth (int health)
    {
        slider.value = health;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame from the static player health, for example "85 / 100".
        healthDisplay.text = Character2DController.currentHealth.ToString() + " / " + Character2DController.maxHealth.ToString() ;
        // Negative health is shown as 0.
        if (Character2DController.currentHealth <= 0){
            healthDisplay.text = 0.ToString() + " / " + Character2DController.maxHealth.ToString();
        }
    }
}
