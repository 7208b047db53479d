/*
 * Runs the enemy waves. Start sums each wave's configured counts into a threshold and starts wave
 * 1. spawnEnemy waits interval seconds, then instantiates the whole wave at once. Enemy.Die
 * reports each kill through enemyDefeated, and Update compares the running kill count with the
 * running sum of thresholds to start waves 2 to 8. After that the king spawns as wave 9, and once
 * its kill is counted TitleScene loads 6 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Wave counters and thresholds are static; Start sets them afresh, so a reloaded scene starts over
/// at wave 1.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    
    /// <summary>
    /// Seconds between a wave starting and its enemies appearing.
    /// </summary>
    public float interval = 5f;
    public int height = -3;

    /// <summary>
    /// Enemy.Start sets its type from the instance name, such as "Enemy_sword(Clone)", so these
    /// prefabs' names decide how the spawned enemies behave.
    /// </summary>
    [SerializeField] public GameObject swordsman;
    [SerializeField] public GameObject clubman;
    [SerializeField] public GameObject speedster;
    [SerializeField] public GameObject king;
    private GameObject enemy;
    public int leftLimit;
    public int rightLimit;
    [HideInInspector]
    public static int defeatedEnemies;
    [HideInInspector]
    public static int wave;
    [HideInInspector]
    public static int swordsmanWaveLimit;
    [HideInInspector]
    public static int clubmanWaveLimit;
    [HideInInspector]
    public static int speedsterWaveLimit;
    [HideInInspector]
    public static int spawnedEnemies;
    [HideInInspector]
    public static int currentLimit; 
    /// <summary>
    /// Cleared when a wave starts and set again by Update only after every planned enemy has
    /// spawned and died, so a threshold that stays reached cannot start its wave twice.
    /// </summary>
    private bool beginSpawning = true;
    /// <summary>
    /// Limits the boss branch of beginWave to a single run.
    /// </summary>
    private bool beginBoss = true;
    [HideInInspector]
    public static bool endgame = false;

    //Wave 1
    public int swordsmanLimitWave1;
    public int clubmanLimitWave1;
    public int speedsterLimitWave1;
    [HideInInspector]
    public static int wave1Threshold;

    //Wave 2
    public int swordsmanLimitWave2;
    public int clubmanLimitWave2;
    public int speedsterLimitWave2;
    [HideInInspector]
    public static int wave2Threshold;

    //Wave 3
    public int swordsmanLimitWave3;
    public int clubmanLimitWave3;
    public int speedsterLimitWave3;
    [HideInInspector]
    public static int wave3Threshold;

    //Wave 4
    public int swordsmanLimitWave4;
    public int clubmanLimitWave4;
    public int speedsterLimitWave4;
    [HideInInspector]
    public static int wave4Threshold;

    //Wave 5
    public int swordsmanLimitWave5;
    public int clubmanLimitWave5;
    public int speedsterLimitWave5;
    [HideInInspector]
    public static int wave5Threshold;

    //Wave 6
    public int swordsmanLimitWave6;
    public int clubmanLimitWave6;
    public int speedsterLimitWave6;
    [HideInInspector]
    public static int wave6Threshold;

    //Wave 7
    public int swordsmanLimitWave7;
    public int clubmanLimitWave7;
    public int speedsterLimitWave7;
    [HideInInspector]
    public static int wave7Threshold;

    //Wave 8
    public int swordsmanLimitWave8;
    public int clubmanLimitWave8;
    public int speedsterLimitWave8;
    [HideInInspector]
    public static int wave8Threshold;

    /// <summary>
    /// Any value above 0 spawns one king in wave 9; 0 spawns none.
    /// </summary>
    public int kingCounter;

    void Start()
    {
        wave = 1;
        endgame = false;
        defeatedEnemies = 0;
        spawnedEnemies = 0;
        currentLimit = 0;
        // For example, 3 swordsmen, 2 clubmen and 0 speedsters give wave1Threshold 5.
        wave1Threshold = swordsmanLimitWave1 + clubmanLimitWave1 + speedsterLimitWave1;
        wave2Threshold = swordsmanLimitWave2 + clubmanLimitWave2 + speedsterLimitWave2;
        wave3Threshold = swordsmanLimitWave3 + clubmanLimitWave3 + speedsterLimitWave3;
        wave4Threshold = swordsmanLimitWave4 + clubmanLimitWave4 + speedsterLimitWave4;
        wave5Threshold = swordsmanLimitWave5 + clubmanLimitWave5 + speedsterLimitWave5;
        wave6Threshold = swordsmanLimitWave6 + clubmanLimitWave6 + speedsterLimitWave6;
        wave7Threshold = swordsmanLimitWave7 + clubmanLimitWave7 + speedsterLimitWave7;
        wave8Threshold = swordsmanLimitWave8 + clubmanLimitWave8 + speedsterLimitWave8;
        
        

        enemy = swordsman;
        beginWave();
    }

    // Spawn desired number of enemies at desired intervals
    IEnumerator spawnEnemy(float interval, GameObject enemy, int swordsmanLimit, int clubmanLimit, int speedsterLimit)
    {   
        // Waits once, then spawns the whole wave in the same frame: swordsmen first, then clubmen,
        // then speedsters.
        yield return new WaitForSeconds(interval);

        while (swordsmanLimit > 0)
        {
            swordsmanLimit -= 1;
            spawnSwordsman();
            spawnedEnemies += 1;
        }

        while (clubmanLimit > 0)
        {
            clubmanLimit -= 1;
            spawnClubman();
            spawnedEnemies += 1;
        }

        while (speedsterLimit > 0)
        {
            speedsterLimit -= 1;
            spawnSpeedster();
            spawnedEnemies += 1;
        }
    }

    IEnumerator delay(){
        // Leaves 6 s after the boss kill before returning to the title scene.
        yield return new WaitForSeconds(6);
        SceneManager.LoadScene("TitleScene");
    }

    // Spawn Swordsman
    void spawnSwordsman(){
        // With int arguments, Random.Range excludes the maximum, so x is a whole number from
        // leftLimit to rightLimit − 1 (−5 and 5 give −5 to 4) and y is always height.
        GameObject instance = Instantiate (swordsman, new Vector3(Random.Range(leftLimit, rightLimit), Random.Range(height, height+1), 0f), Quaternion.Euler(0f, 0f, 0f));
        
    }

    // Spawn Clubman
    void spawnClubman(){
        GameObject instance = Instantiate(clubman, new Vector3(Random.Range(leftLimit, rightLimit), Random.Range(height, height+1), 0f), Quaternion.Euler(0f, 0f, 0f));
        
    }

    // Spawn Speedster
    void spawnSpeedster(){
        GameObject instance = Instantiate(speedster, new Vector3(Random.Range(leftLimit, rightLimit), Random.Range(height, height+1), 0f), Quaternion.Euler(0f, 0f, 0f));
    }

    // Spawn Boss
    void spawnKing(){
        GameObject instance = Instantiate(king, new Vector3(Random.Range(leftLimit, rightLimit), Random.Range(height, height+1), 0f), Quaternion.Euler(0f, 0f, 0f));
        
    }

    // Update is called once per frame
    void Update()
    {   
        // Initialize updates for the wave manager
        updateWave();

        // With 5 enemies in wave 2 and 5 in wave 1, this turns true once spawnedEnemies and
        // currentLimit are both 10 and 10 have died. updateWave has already run this frame, so the
        // next wave begins on the following frame.
        if (defeatedEnemies == spawnedEnemies && defeatedEnemies != 0 && spawnedEnemies == currentLimit){
            
            beginSpawning = true;
        }

    }

    void updateWave(){
        // Wave 1 needs no reset because beginSpawning is still true from its initializer. Each
        // branch compares kills with the sum of thresholds so far, so thresholds of 5 and 7 start
        // wave 3 at 12 kills.
        if ( defeatedEnemies == wave1Threshold && beginSpawning){
            beginSpawning = false;
            wave = 2;
            beginWave();
        } else if (defeatedEnemies == wave2Threshold + wave1Threshold && beginSpawning){
            beginSpawning = false;
            wave = 3;
            beginWave();
        } else if (defeatedEnemies == wave3Threshold + wave2Threshold + wave1Threshold && beginSpawning){
            beginSpawning = false;
            wave = 4;
            beginWave();
        } else if (defeatedEnemies == wave4Threshold + wave3Threshold + wave2Threshold + wave1Threshold && beginSpawning){
            beginSpawning = false;
            wave = 5;
            beginWave();
        } else if (defeatedEnemies == wave5Threshold + wave4Threshold + wave3Threshold + wave2Threshold + wave1Threshold && beginSpawning){
            beginSpawning = false;
            wave = 6;
            beginWave();
        } else if (defeatedEnemies == wave6Threshold + wave5Threshold + wave4Threshold + wave3Threshold + wave2Threshold + wave1Threshold && beginSpawning){
            beginSpawning = false;
            wave = 7;
            beginWave();
        } else if (defeatedEnemies == wave7Threshold + wave6Threshold + wave5Threshold + wave4Threshold + wave3Threshold + wave2Threshold + wave1Threshold && beginSpawning){
            beginSpawning = false;
            wave = 8;
            beginWave();
        } else if (defeatedEnemies == wave8Threshold + wave7Threshold + wave6Threshold + wave5Threshold + wave4Threshold + wave3Threshold + wave2Threshold + wave1Threshold && beginSpawning){
            beginSpawning = false;
            wave = 9;
            beginWave();
        } else if (wave == 9 && defeatedEnemies == currentLimit + 1) {
            endgame = true;
            StartCoroutine(delay());
        }
    }

    /// <summary>
    /// Waves 1–8 start their spawn coroutine and raise currentLimit at once, so Update's reset
    /// check waits for that wave's spawns to finish.
    /// </summary>
    void beginWave() {
        if (wave == 1)
        {
            
            StartCoroutine(spawnEnemy(interval, enemy, swordsmanLimitWave1, clubmanLimitWave1, speedsterLimitWave1));
            currentLimit += swordsmanLimitWave1 + clubmanLimitWave1 + speedsterLimitWave1;
            

        } else if (wave == 2) {
            StartCoroutine(spawnEnemy(interval, enemy, swordsmanLimitWave2, clubmanLimitWave2, speedsterLimitWave2));
            currentLimit += swordsmanLimitWave2 + clubmanLimitWave2 + speedsterLimitWave2;
        } else if (wave == 3) {
            StartCoroutine(spawnEnemy(interval, enemy, swordsmanLimitWave3, clubmanLimitWave3, speedsterLimitWave3));
            currentLimit += swordsmanLimitWave3 + clubmanLimitWave3 + speedsterLimitWave3;
        } else if (wave == 4) {
            StartCoroutine(spawnEnemy(interval, enemy, swordsmanLimitWave4, clubmanLimitWave4, speedsterLimitWave4));
            currentLimit += swordsmanLimitWave4 + clubmanLimitWave4 + speedsterLimitWave4;
        } else if (wave == 5) {
            StartCoroutine(spawnEnemy(interval, enemy, swordsmanLimitWave5, clubmanLimitWave5, speedsterLimitWave5));
            currentLimit += swordsmanLimitWave5 + clubmanLimitWave5 + speedsterLimitWave5;
        } else if (wave == 6) {
            StartCoroutine(spawnEnemy(interval, enemy, swordsmanLimitWave6, clubmanLimitWave6, speedsterLimitWave6));
            currentLimit += swordsmanLimitWave6 + clubmanLimitWave6 + speedsterLimitWave6;
        } else if (wave == 7) {
            StartCoroutine(spawnEnemy(interval, enemy, swordsmanLimitWave7, clubmanLimitWave7, speedsterLimitWave7));
            currentLimit += swordsmanLimitWave7 + clubmanLimitWave7 + speedsterLimitWave7;
        } else if (wave == 8) {
            StartCoroutine(spawnEnemy(interval, enemy, swordsmanLimitWave8, clubmanLimitWave8, speedsterLimitWave8));
            currentLimit += swordsmanLimitWave8 + clubmanLimitWave8 + speedsterLimitWave8;
        } else if (wave == 9 && beginBoss){
            beginBoss = false;
            while (kingCounter > 0){ // Will only spawn at most 1 boss
                spawnKing();
                kingCounter = 0;
            }
        }
    }

    // Call this function in when enemy dies
    public static void enemyDefeated(){
        // Called from Enemy.Die for each dying enemy, the king included.
        defeatedEnemies += 1;
    }
    
}
