/*
 * An enemy base that sends a wave every spawnTime seconds and shows the countdown on a slider.
 * destroy acts as the base's health: move drains it while the player stands in the trigger, and
 * FixedUpdate refills it up to 100. At 0 the base spawns an explosion and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class spawn : MonoBehaviour
{
    public float destroy = 100;
    public float spawnTime = 10;
    private float spawnCooldown;
    public float spawnZone = 10;
    public int spawnMin = 1;
    public int spawnMax = 5;

    public Transform ennemy = null;
    public Slider nextWave = null;

    public Transform player = null;
    public Transform explosion = null;
    void Start()
    {
        spawnCooldown = Time.time + spawnTime;
    }

    void Update()
    {
        if(destroy <= 0)
        {
            Destroy(Instantiate(explosion, transform.position - new Vector3(0,8,0), transform.rotation).gameObject, 1f);
            // Deactivating stops Update, so the explosion happens only once.
            this.gameObject.SetActive(false);
        }
        else
        {
            if(spawnCooldown > Time.time && nextWave)
            {
                nextWave.value = 1 - ((spawnCooldown - Time.time) / spawnTime);
            }
            if(spawnCooldown < Time.time) 
            {
                // Random.Range with ints leaves out spawnMax. It is drawn again on each pass, so
                // the loop stops at the first i that is not below a fresh draw.
                for (int i = 0; i < Random.Range(spawnMin, spawnMax); i++)
                {
                    // Each enemy lands at a random spot in a square of side spawnZone centred on
                    // the base, at height 2, e.g. offsets from -5 to 5 when spawnZone is 10.
                    Transform newEnnemy = Instantiate(ennemy, new Vector3(Random.value * spawnZone - spawnZone / 2 + this.transform.position.x, 2, Random.value * spawnZone - spawnZone / 2 + this.transform.position.z), this.transform.rotation);
                    // Giving the enemy the player lets it steer and credit kills.
                    newEnnemy.GetComponent<enemy>().player = player;
                }
                spawnCooldown = Time.time + spawnTime;
            }
        }
    }

    void FixedUpdate()
    {
        // Refills 0.5 per physics step, which offsets part of the player's drain of 1.
        if(destroy < 100) destroy += 0.5f;
    }
}
