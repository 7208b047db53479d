/*
 * Drives the player character. Update reads input every frame to move, jump, dash, parry, push
 * enemies back or start a sword combo, while Enemy objects call Damage to hurt the player. Each
 * input window is a flag that a coroutine holds true for 0.5 s. A special key (E or Q) followed
 * within that time by Horizontal, Down or Up selects a dash, a parry or a knockback. Health,
 * shield, damage and speed are static, so HealthBarScript and Enemy read them directly and they
 * keep their values across scene loads. At zero health, Die shows the dead sprite and loads the
 * Shop scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class Character2DController : MonoBehaviour
{
    /// <summary>
    /// Static, like maxHealth, currentHealth, shield and attackDamage, so the value is shared by
    /// every instance and survives scene loads.
    /// </summary>
    public static float MovementSpeed = 4f;
    public float JumpForce = 6f;
    private bool canMove = true;
    public Animator animator;
    private Rigidbody2D _rigidbody;
    public SpriteRenderer spriteRenderer;
    public Sprite parrySprite;
    public Sprite deadSprite;
    public HealthBarScript healthBar;
    [SerializeField] private AudioSource soundPlayer;
    [SerializeField] private AudioClip parrySound;
    [SerializeField] private AudioClip dashSound;
    public Transform attackPoint;
    public float attackRange = 0.5f;
    public LayerMask enemyLayers;
    /// <summary>
    /// Sword presses not yet handled by sword(): 1 runs a single attack and 2 or more runs the
    /// combo, and the branch that runs sets it back to 0.
    /// </summary>
    private int attackNum = 0;
    private bool canAttack = true;
    /// <summary>
    /// False only inside knockbackAttack, where it makes dealDamage push enemies away instead of
    /// hurting them.
    /// </summary>
    private bool canDealDamage = true;
    public static int maxHealth = 100;
    public static int currentHealth;
    private bool isDashing;
    public float dashForce;
    public float maxDashTime;
    private float currentDashTimer;
    private float dashDirection;
    private bool isParrying;
    private bool isDead;
    public float maxParryTime;
    private float currentParryTimer;
    /// <summary>
    /// Minimum number of seconds between accepted attack presses, measured from lastAttack.
    /// </summary>
    private float delay = 0.5f;
    private bool isPushing;
    private bool special;
    private bool horizontal;
    private bool up;
    private bool down;
    /// <summary>
    /// Each nonzero point absorbs one whole hit, whatever its damage, before health is touched.
    /// </summary>
    public static int shield = 0;
    public static int attackDamage = 15;
    private float lastAttack = 0f;

    // Character Attack Damage
    public void dealDamage(string type)
    {
        // Collects enemies on enemyLayers within attackRange of attackPoint; the next check then
        // drops any more than 1 unit above or below the player, so with the player at y 0 an enemy
        // at y 1.5 is skipped.
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);
        foreach(Collider2D enemy in hitEnemies)
        {
                if (enemy.transform.position.y <= transform.position.y + 1 && enemy.transform.position.y >= transform.position.y - 1){
                    if (!canDealDamage)
                    {
                        // The knockback path pushes with an impulse of length 4 from the player
                        // toward the enemy, and knockBackEnemy stops the enemy 0.1 s later; the
                        // body is made non-kinematic so the force takes effect.
                        Rigidbody2D enemyBody = enemy.GetComponent<Rigidbody2D>();
                        if (enemy != null){
                            enemyBody.isKinematic = false;
                            Vector2 awayFromPlayer = enemy.transform.position - transform.position;
                            awayFromPlayer = awayFromPlayer.normalized * 4;
                            enemyBody.AddForce(awayFromPlayer, ForceMode2D.Impulse);
                            StartCoroutine(knockBackEnemy(enemyBody));
                        
                    }
                        
                    }
                    else if (enemy.GetComponent<Enemy>().currentHealth > 0){
                        enemy.GetComponent<Enemy>().TakeDamage(attackDamage, type);
                    }
                        
                }
                
        }
    }
    // Character Sword Attack
    void Attack()
    {
        animator.SetBool("isAttacking", true);
        dealDamage("sword");
    }
    // Character being attacked
    public void Damage(int damage, bool blockable)
    {
        // Only blockable hits are parried (Enemy passes false for its club type); a parried hit
        // costs no health and answers with a parry-type hit on nearby enemies.
        if (isParrying && blockable == true)
        {
            
            dealDamage("parry");
            // A blocked hit also takes one frame's time off the parry timer; Update counts it down
            // every frame.
            currentParryTimer -= Time.deltaTime;
            
            if (currentParryTimer <= 0)
            {
                isParrying = false;
            }
            
        } else if (shield != 0) {
            shield -= 1;
        } else {  //else when character gets attacked by enemies
            // Health is not clamped and can drop below zero; HealthBarScript displays 0 in that
            // case.
            currentHealth -= damage;

            healthBar.SetHealth(currentHealth);
            StartCoroutine(beingHit());  
            
            
            
        }
        

        // Only the first hit at zero starts the Die coroutine.
        if (currentHealth <= 0 && !isDead)
        {
            isDead = true;
            animator.SetBool("isDead", true);
            
            
            StartCoroutine(Die());

        }
    }

    // Coroutine for Death
    IEnumerator Die()
    { 
        // This schedules input and animator to return after 5 s, while the Shop scene loads 3.45 s
        // (0.45 + 3) after Die begins.
        StartCoroutine(delayPlayerInput(5));
        animator.SetBool("isDead", true);
        canMove = false;
        yield return new WaitForSeconds (0.45f);
        // Turning the animator off stops animation from driving the sprite, so the dead sprite set
        // next stays visible.
        animator.enabled = false;
        spriteRenderer.sprite = deadSprite;
        
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("Shop");
    }

    // Coroutine for the 0.45 secconds where the player is being attacked
    IEnumerator beingHit()
    {
        
        yield return new WaitForSeconds (0.45f);
        
    }

    // Coroutine for input delay
    IEnumerator delayPlayerInput(float delayLength)
    {
        // Ends the input lock started by a parry (0.6 s) or by Die (5 s).
        yield return new WaitForSeconds (delayLength);
        canMove = true;
        animator.enabled = true;
    }

    // Coroutine for special
    IEnumerator specialInput()
    {
        // One of four input windows: the flag stays true for 0.5 s after the press, so a following
        // key can combine with it.
        special = true;
        yield return new WaitForSeconds(0.5f);
        special = false;
    }

    // Coroutine for Down
    IEnumerator downInput()
    {
        down = true;
        yield return new WaitForSeconds(0.5f);
        down = false;
    }

    // Coroutine for horizontal
    IEnumerator horizontalInput()
    {
        horizontal = true;
        yield return new WaitForSeconds(0.5f);
        horizontal = false;
    }

    // Coroutine for Up
    IEnumerator upInput()
    {
        up = true;
        yield return new WaitForSeconds(0.5f);
        up = false;
    }

    // Coroutine for Sword Attack
    IEnumerator sword()
    {
        // A single attack strikes at once and the count clears after 0.6 s. A press during that
        // wait that also passes the 0.5 s delay raises attackNum to 2, and its own sword() run
        // plays the combo animation and strikes again 0.6 s later.
        if (attackNum == 1)
        {
            Attack();
            yield return new WaitForSeconds (0.6f);
            attackNum = 0;     
        }
        if (attackNum >= 2)
        {
            animator.SetBool("isComboing", true);
            yield return new WaitForSeconds (0.6f);
            Attack();
            attackNum = 0;
        }
        // Reached once a branch has reset the count, and clears both attack animation flags.
        if (attackNum == 0)
        {
            animator.SetBool("isAttacking", false);
            animator.SetBool("isComboing", false);
        }
    }

    // Character Knockback Attack
    void knockbackAttack()
    {
        // Switched off for this one call only, so ordinary sword and parry hits keep dealing
        // damage.
        canDealDamage = false;
        dealDamage("knockback");
        canDealDamage = true;
    }

    // Coroutine for Enemy Knockup
    IEnumerator knockBackEnemy(Rigidbody2D enemy)
    {
        if (enemy != null){
            yield return new WaitForSeconds(0.1f);
            enemy.velocity = Vector2.zero;
        }
    }

    void Start()
    {
        _rigidbody = GetComponent<Rigidbody2D>();  // Gets the player
        // Because health is static, each scene start refills it and sets the bar's maximum to
        // match.
        currentHealth = maxHealth;
        healthBar.SetMaxHealth(maxHealth);
    }

    // Update is called once per frame
    // Used for moving the player
    void Update()
    {
        //Change player so that he cannot go out of screen
        Vector3 inGame = Camera.main.WorldToViewportPoint(transform.position);
        // Only the horizontal viewport coordinate is clamped to 0–1, which keeps the player
        // between the left and right screen edges.
        inGame.x = Mathf.Clamp01(inGame.x);
        transform.position = Camera.main.ViewportToWorldPoint(inGame);
        
        // A parry lasts maxParryTime, input blocked or not.
        if (isParrying)
        {
            currentParryTimer -= Time.deltaTime;
            if (currentParryTimer <= 0)
            {
                isParrying = false;
            }
        }

        // canMove is false during a parry's 0.6 s lock and after death.
        if (canMove){   // Disables inputing when player is killed

            if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Q)){
                StartCoroutine(specialInput());
            }

            if (Input.GetButtonDown("Down"))
            {
                StartCoroutine(downInput());
            }

            if (Input.GetButtonDown("Up"))
            {
                StartCoroutine(upInput());
            }

            float moveInput = Input.GetAxisRaw("Horizontal");
            // Moves the transform directly rather than the rigidbody; at full input of 1 and speed
            // 4, the player covers 4 units per second.
            transform.position += new Vector3(moveInput, 0f, 0f) * Time.deltaTime * MovementSpeed;
            
            
            // Player Sword Attack
            if (Input.GetButtonDown("Attack") && canAttack)
            {
                // For example, with the last attack at 2.0 s and a delay of 0.5, the next press is
                // accepted only after 2.5 s.
                if (Time.time > lastAttack + delay)
                { 
                    attackNum += 1;
                    StartCoroutine(sword());
                    lastAttack = Time.time;
                }
            }
            // Player Movement
            else if (Input.GetButtonDown("Horizontal"))
            {
                // Only one branch of this chain runs per frame, so a dash advances only on frames
                // with no attack press and no new Horizontal press.
                StartCoroutine(horizontalInput());
                animator.SetBool("isAttacking", false);
                animator.SetBool("isRunning", true);

                // A dash needs a special key within the last 0.5 s; horizontal is already true
                // because the coroutine just started runs up to its first wait. The sign of
                // moveInput sets the dash direction.
                if (special == true && horizontal == true)
                {
                    isDashing = true;
                    soundPlayer.clip = dashSound;
                    soundPlayer.Play();
                    currentDashTimer = maxDashTime;
                    _rigidbody.velocity = Vector2.zero;
                    dashDirection = moveInput;

                }
                
                // Player Dash
            } else if (isDashing == true)
            {
                // While dashing, the collider is off and velocity is forced to dashDirection ×
                // dashForce every frame; when maxDashTime runs out, the collider and velocity are
                // restored.
                Collider2D _collider = GetComponent<Collider2D>();
                _collider.enabled = false;
                _rigidbody.velocity = Vector3.right * dashDirection * dashForce;
                currentDashTimer -= Time.deltaTime;

                if(currentDashTimer <= 0)
                {
                    isDashing = false;
                    _collider.enabled = true;
                    _rigidbody.velocity = Vector2.zero;
                }
                
                
                // Player Parry
            } else if (down == true && special == true){
                // A parry freezes the player on parrySprite with input and animator off until
                // delayPlayerInput restores them after 0.6 s; the parry itself lasts maxParryTime.
                isParrying = true;
                currentParryTimer = maxParryTime;
                animator.enabled = false;
                spriteRenderer.sprite = parrySprite;
                canMove = false;
                soundPlayer.clip = parrySound;
                soundPlayer.Play();
                StartCoroutine(delayPlayerInput(0.6f));
                
                // Player Knockback
            }  else if (up == true && special == true) {
                
                knockbackAttack();
                // Up is used up, so one press pushes once.
                up = false;
                soundPlayer.clip = dashSound;
                soundPlayer.Play();

            } else if (moveInput != 0){
                
                animator.SetBool("isRunning", true);

            } else {
                animator.SetBool("isRunning", false);
                
            }
            // Player Rotation
            if (!Mathf.Approximately(0, moveInput))
            {
                // Facing follows the last nonzero input; a 180° turn about the Y axis mirrors the
                // player to face left.
                transform.rotation = moveInput < 0 ? Quaternion.Euler(0, 180, 0) : Quaternion.identity;
            }

            //Player Jump
            if (Input.GetButtonDown("Up") && Mathf.Abs(_rigidbody.velocity.y) < 0.001f && special == false){
                _rigidbody.AddForce(new Vector2(0f, JumpForce), ForceMode2D.Impulse);
                animator.SetBool("isJumping", true);
                animator.SetBool("isFalling", true);
                canAttack = false;
            } else if (_rigidbody.velocity.y < 0){
                animator.SetBool("isFalling", true);
                animator.SetBool("isJumping", false);
            } else if (_rigidbody.velocity.y < 0.001f && _rigidbody.velocity.y > -0.001f){
                animator.SetBool("isFalling", false);
                canAttack = true;
            }
            
        }
    }
}
