/*
 * A projectile that flies forward along its local z axis, removes itself after lifetime seconds,
 * and takes damage off any enemy it hits.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
    public float lifetime = 3f;
    public float speed = 50f;
    public int damage = 30;
    private float time;
    private Rigidbody rb;

    void Start()
    {
        time = Time.time;
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        // Moved by the transform rather than the Rigidbody.
        transform.Translate(0, 0, speed * Time.deltaTime);
        if(time + lifetime < Time.time) Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Touching the player leaves the bullet alive, so it can leave the spawn point inside the
        // player.
        if(collision.gameObject.GetComponent<move>()) return;

        enemy wounded = collision.gameObject.GetComponent<enemy>();
        if(wounded != null) wounded.hp -= damage;

        // Any other contact destroys it, whether or not an enemy was hit.
        Destroy(gameObject);
    }



}
