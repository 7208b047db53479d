/*
 * Each frame, writes the price of item ItemID into priceTxt with a leading "$", reading it from
 * row 2 of the shopItems grid on ShopManager's ShopManagerScript.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ButtonInfo : MonoBehaviour
{
    public int ItemID;
    public Text priceTxt;
    public Text quantityTxt;
    public GameObject ShopManager;

    
    // Update is called once per frame
    void Update()
    {
        priceTxt.text = "$" + ShopManager.GetComponent<ShopManagerScript>().shopItems[2,ItemID].ToString();
    }
}
