/*
 * An enemy that keeps moving forward while turning toward the player. It shows its health on a
 * slider and explodes at 0 hp, adding a kill to the player's move count. Hitting the player does
 * damage, plays the player's audio and removes the enemy without counting a kill.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemy : MonoBehaviour
{
    public Transform player = null;
    public Slider life = null;
    public float speed = 5f;
    public int rotation = 70;
    public int maxHealth = 100;
    public int hp = 100;
    public int damage = 20;
    public Transform explosion;
    void Start()
    {
        // Each enemy gets a random speed from 0.5 below to 0.5 above the set value.
        speed += -0.5f + Random.value;
    }

    void Update()
    {
        transform.Translate(0, 0, speed * Time.deltaTime);
        if(player != null)
        {
            Vector3 direction = player.position - transform.position;
            // RotateTowards reads this limit in radians, so the turn rate is rotation radians per
            // second.
            float limitedRotation = this.rotation * Time.deltaTime;
            Vector3 turn = Vector3.RotateTowards(transform.forward, direction, limitedRotation, 0);
            Debug.DrawRay(this.transform.position, turn, Color.red);
            transform.rotation = Quaternion.LookRotation(turn);
        }

        // The cast stops integer division, which would make 50 / 100 give 0.
        if(life != null) life.value = (float)hp / maxHealth;

        if(hp <= 0) 
        {
            Destroy(Instantiate(explosion, transform.position, transform.rotation).gameObject, 1f);
            // Needs player to be set, which spawn does for each enemy it creates.
            player.GetComponent<move>().killed++;
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        move playerMove = collision.gameObject.GetComponent<move>();
        if(playerMove == null) return;

        playerMove.hp -= damage;
        collision.gameObject.GetComponent<AudioSource>().Play();
        Destroy(gameObject);
    }


}
