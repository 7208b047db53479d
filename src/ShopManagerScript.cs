using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// coins is static, so the coins earned in the fight outlive the scene loads into the shop.
/// </summary>
public class ShopManagerScript : MonoBehaviour
{
    public static int coins;
    // Row 1 is the item's ID, row 2 its price, row 3 the quantity bought; columns 1 to 4 are
    // health, damage, speed and shield.
    public int[,] shopItems = {
        {0, 0, 0, 0, 0},
        {0, 1, 2, 3, 4},
        {0, 1, 2, 2, 3},
        {0, 0, 0, 0, 0}
    };

    // Called by a shop button's click; with too few coins nothing changes.
    public void Buy(ButtonInfo button)
    {
        int id = button.ItemID;
        if (coins >= shopItems[2,id])
        {
            coins -= shopItems[2,id];
            shopItems[3,id] += 1;
            button.quantityTxt.text = shopItems[3,id].ToString();

            if (id == 1){
                Character2DController.maxHealth += 20;
            } else if (id == 2) {
                Character2DController.attackDamage += 5;
            } else if (id == 3) {
                Character2DController.MovementSpeed += 1;
            } else if (id == 4) {
                Character2DController.shield += 1;
            }
        }
    }
}
