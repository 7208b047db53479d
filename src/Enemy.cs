using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// enemyType is set from the spawned name: 1 swordsman, 2 club, 3 speedster, 4 king.
/// </summary>
public class Enemy : MonoBehaviour
{
    public int maxHealth = 100;
    [HideInInspector]
    public int currentHealth;
    public Animator animator;
    public SpriteRenderer spriteRenderer;
    public Sprite deadSprite;
    public float attackRange = 0.5f;
    public int attackDamage = 20;
    [SerializeField] private AudioSource soundPlayer;
    [SerializeField] private AudioClip attackSound;
    [SerializeField] private AudioClip hitSound;
    [SerializeField] private AudioClip deathSound;
    private bool dead;
    private float lastAttack = -9999f;
    public float cooldown = 1f;
    void Start()
    {
        // Only prefab clones carry "(Clone)"; an enemy placed in the scene by hand keeps type 0
        // unless set in the Inspector.
        if (gameObject.name == "Enemy_sword(Clone)")
        {
            enemyType = 1;
        } else if (gameObject.name == "Enemy_club(Clone)") {
            enemyType = 2;
        } else if (gameObject.name == "Enemy_speedster(Clone)") {
            enemyType = 3;
        } else if (gameObject.name == "Enemy_king(Clone)") {
            enemyType = 4;
        }

        // The boss starts with at least the player's maximum health; other types use their own
        // maxHealth.
        if (enemyType == 4){ // If enemy was spawned as boss
            if (Character2DController.maxHealth > currentHealth){
                currentHealth = Character2DController.maxHealth;
            }
        } else {
            currentHealth = maxHealth;
        }
    }

    // Enemy being attacked
    public void TakeDamage(int damage, string type)
    {
        // A parry kills swordsmen outright, does nothing to club men and the king, and deals
        // normal damage to speedsters.
        if (type == "parry")  // If player parried attack - enemies will take a certain amount of damage depending on their type
        {
            
            if (enemyType == 1)
            {
                damage = maxHealth;
            } else if (enemyType == 2 || enemyType == 4){
                damage = 0;
            }
        }

        // Knockback deals no damage to swordsmen
        if (type == "knockback" && enemyType == 1) {
            damage = 0; 
        }
        
        currentHealth -= damage;

        //Only play sounds/animation/coroutine if enemy was hit
        if (damage != 0){
            if (currentHealth <= 0)
            {
                soundPlayer.clip = deathSound;
                soundPlayer.Play();
                StartCoroutine(Die());
                // Turning the script off stops Update, so a dying enemy no longer chases or
                // attacks.
                enabled = false;
                

            } else {
                soundPlayer.clip = hitSound;
                soundPlayer.Play();
                StartCoroutine(beingHit());
            }
        }
        
    }   

// Coroutines
    // Coroutine when the emeny is being attacked
    IEnumerator beingHit()
    {
        animator.SetBool("isHit", true);
        yield return new WaitForSeconds (0.4f);
        animator.SetBool("isHit", false);
    }

    // Coroutine used for letting attack animation play out before starting the cooldown
    IEnumerator coolingdown(){
        yield return new WaitForSeconds (0.6f);
    }

    // Coroutine for enemy death 
    IEnumerator Die()
    {
        // The coin and the defeat count are given at the start of death, before the animation.
        ShopManagerScript.coins += 1; // Allows player to earn more money for defeating an enemy

        dead = true;
        
        // The spawner compares this running total with its wave thresholds.
        EnemySpawner.enemyDefeated();
        // Death Animation
        animator.SetBool("isDying", true);
        yield return new WaitForSeconds (0.6f);
        
        

        animator.enabled = false;
        spriteRenderer.sprite = deadSprite;
        // Gravity is turned off along with the collider, so the corpse stays put instead of
        // falling.
        GetComponent<Rigidbody2D>().gravityScale = 0f;
        GetComponent<Collider2D>().enabled = false;
        
        enabled = false;
    }

    // raycast
    public Transform rayCast;
    public LayerMask raycastMask;
    public float rayCastLength;
    public float attackDistance; //min distance for attack
    public float moveSpeed;
    public float timer; //timer for cooldown between attacks
    private RaycastHit2D hitLeft;
    private RaycastHit2D hitRight;
    private GameObject target;
    private Animator anim;
    private float distance; //store distance
    private bool attackMode;
    private bool inRange; //check if player is in range
    private bool cooling; //check if enemy is cooling after attack
    private float intTimer;


    //Attack
    public Transform attackPoint;
    public LayerMask playerLayer;
    private Collider2D player;
    private bool hasAttacked;

    public int enemyType;

    private void Awake()
    {
        intTimer = timer;
    }

    // Update is called once per frame 
    private void Update()
    {
        if (inRange == true)  //Raycast
        {
            // Rays are cast only once the player has entered the trigger; the last hits are kept
            // until then.
            hitLeft = Physics2D.Raycast(rayCast.position, Vector2.left, rayCastLength, raycastMask);
            hitRight = Physics2D.Raycast(rayCast.position, Vector2.right, rayCastLength, raycastMask);

        }
        if (hitLeft.collider != null || hitRight.collider != null)  //Player in range
        {
            EnemyLogic(); //enemy activated - follows player

        } else {

            animator.SetBool("isWalking", false);
            StopAttack();

        }

    }
    private void OnTriggerEnter2D(Collider2D trig)
    {
        //check if player enters range
        if (trig.gameObject.name == "Player" && !dead)
        {
            target = trig.gameObject;
            player = trig;
            inRange = true; //player entered enemy range

            Flip();
        }
    }

    void EnemyLogic()
    {
        distance = Vector2.Distance(transform.position, target.transform.position);

        if(distance > attackDistance) //player not in attack range
        {
            Move();
            StopAttack();
        } else if (attackDistance >= distance && hasAttacked == false && currentHealth > 0) {
            Attack();

        }
        
    }

    void Move()
    {
       
        animator.SetBool("isWalking", true);
        // The enemy stands still while its attack or hit animation plays.
        if ( ! animator.GetCurrentAnimatorStateInfo(0).IsName("enemy_attack") && ! animator.GetCurrentAnimatorStateInfo(0).IsName("enemy_hit"))
        {
          

            // Only x follows the player; the enemy keeps its own height.
            Vector2 targetPosition = new Vector2(target.transform.position.x, transform.position.y);
            transform.position = Vector2.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);
        }
        
    }

    void Attack() //cooling & attack
    {
        // Reset waits only when hasAttacked is already true, so this first call ends at once.
        StartCoroutine(Reset());
        attackMode = true;
        animator.SetBool("isWalking", false);
        animator.SetBool("isAttacking", true);

        if (hasAttacked == false)
        {
            hasAttacked = true;
            // This call sees hasAttacked true and clears it after 0.8 seconds, which sets the
            // attack rate.
            StartCoroutine(Reset());
        }
        
        if (Time.time > lastAttack + cooldown && hasAttacked == false)
            {
                animator.SetBool("isAttacking", true);
            }
    }

    // Enemy Attack Player
    void dealDamage()
    {
        soundPlayer.clip = attackSound;
        soundPlayer.Play();
        if (enemyType == 2){ 
            player.GetComponent<Character2DController>().Damage(attackDamage, false);  
        }
        else {
            player.GetComponent<Character2DController>().Damage(attackDamage, true);
        }
    }

    void StopAttack() //cooling done - reset
    {
        
        cooling = false;
        attackMode = false;
        animator.SetBool("isAttacking", false);
        hasAttacked = false;
    }

    IEnumerator Reset()
    {
        if (hasAttacked == true) {
            yield return new WaitForSeconds (0.8f);
            hasAttacked = false;
        }
    }

    void Flip() //flip enemy
    {
        StopAttack();
        Vector3 rotation = transform.eulerAngles;
        if (transform.position.x > target.transform.position.x)
        {
            rotation.y = 180f;
        } else
        {
            rotation.y = 0f;
        }
        transform.eulerAngles = rotation;
    }

    public void TriggerCooling() //argument for Cooldown method to start it only when it's true (cooling)
    {
        cooling = true;
    }

    void Cooldown() //timer for cooldown
    {
        timer -= Time.deltaTime;
       Reset();
        if (cooling) {
            cooling = false;
            EnemyLogic(); // basically attack ends so cooling is also done
        }
        
    }
}
