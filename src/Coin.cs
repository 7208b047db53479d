using UnityEngine;

/// <summary>
/// Gives no coins of its own; pickupQuantity is not read, and coins are added when an enemy dies.
/// </summary>
public class Coin : MonoBehaviour
{
    public int pickupQuantity;
    private void Awake(){
        var _collider = GetComponent<Collider2D>();
        _collider.isTrigger = true;
        // A lower-case method name, so Unity does not call it on collisions; it runs only here,
        // with the coin's own collider.
        onTriggerEnter2D(_collider);
    }

    private void onTriggerEnter2D(Collider2D collision){
        if (collision.CompareTag("Player")){
            Debug.Log("hit");
            Destroy(gameObject);
          }
    }
}
