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
        // Called here with the coin's own collider, which is not tagged "Player", so nothing happens;
        // the engine calls it again when a collider enters the trigger.
        OnTriggerEnter2D(_collider);
    }

    private void OnTriggerEnter2D(Collider2D collision){
        if (collision.CompareTag("Player")){
            Debug.Log("hit");
            Destroy(gameObject);
          }
    }
}
