/*
 * Runs the player: input drives movement, jumping and firing, and it tracks health, kills and the
 * win and lose screens. Start freezes time and Play resumes it. Update handles shooting, the UI
 * sliders, healing, the shrinking border and the end states; FixedUpdate moves the body. The enemy
 * class lowers hp and raises killed on this component. Standing in a Base trigger wears down that
 * spawn's destroy value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class move : MonoBehaviour
{
    public float speed = 20f;
    public float jump = 10f;
    public float rotation = 20f;
    public float hp = 100f;
    public float healAmmount = 0.02f;
    public int maxHp = 100;
    public int killed = 0;

    public float cooldown = 5f;
    /// <summary>
    /// Time.time after which a normal shot may fire again.
    /// </summary>
    private float cooldownTime;
    public Transform bullet = null;
    public Transform bulletSpawnPoint = null;
    public float ultCooldown = 30f;
    private float ultCooldownTime;
    /// <summary>
    /// Time.time after which the hidden heal pickup reappears.
    /// </summary>
    private float healTime;

    private Rigidbody rb = null;
    public Slider reload = null;
    public Slider ultReload = null;
    public Slider life = null;

    public Transform border = null;
    public GameObject heal = null;
    public float boderSize = 125f;


    public int win = 10;
    public Text text = null;
    public Text kill = null;

    public Material damageMat;
    /// <summary>
    /// Restores time scale and locks the cursor. Nothing in this class unfreezes the game after
    /// Start.
    /// </summary>
    public void Play()
    {
        Time.timeScale = 1f;
        Cursor.lockState = CursorLockMode.Locked;
    }
    void Start()
    {
        // With the time scale at zero, Time.time stops and FixedUpdate does not run until Play is
        // called, but Update still runs.
        Time.timeScale = 0f;

        cooldownTime = Time.time;
        healTime = Time.time;
        // The first ult is ready only after ultCooldown seconds of game time, 30 by default.
        ultCooldownTime = Time.time + ultCooldown;
        rb = transform.GetComponent<Rigidbody>();
        damageMat.SetFloat("_dark", 0f);
        damageMat.SetFloat("_softness", 1f);
        if(bulletSpawnPoint == null) bulletSpawnPoint = transform;
    }

    void Update()
    {
        // Each respawn moves the pickup by (5, 0, 5) from where it was last taken.
        if(healTime <= Time.time && !heal.activeSelf)
        {
            heal.transform.position += new Vector3(5, 0, 5);
            heal.SetActive(true);
        }
        // Enter reloads the current scene at any moment, not only after a win or loss.
        if(Input.GetKey(KeyCode.Return))
        {
            Cursor.lockState = CursorLockMode.None;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        kill.text = killed + "/" + win;
        if(killed == win)
        {
            Time.timeScale = 0;
            text.text = "YOU WIN\n" + "Presse Enter to restart";
        }
        // When both shots are ready, the ult wins. It scales the bullet and its damage by 10, so
        // 30 becomes 300, and leaves the normal cooldown untouched.
        if(Input.GetMouseButton(0) && ultCooldownTime < Time.time) 
        {
            Transform newBullet = Instantiate(bullet, bulletSpawnPoint.position, transform.rotation);
            newBullet.localScale *= 10;
            newBullet.GetComponent<bullet>().damage *= 10;
            ultCooldownTime = Time.time + ultCooldown;
        }
        else if(Input.GetMouseButton(0) && cooldownTime < Time.time) 
        {
            Instantiate(bullet, bulletSpawnPoint.position, transform.rotation);
            cooldownTime = Time.time + cooldown;
        }

        if(ultCooldownTime > Time.time && ultReload)
        {
            // Fraction of the wait that has passed, e.g. with 12 of 30 seconds left, 1 - 12/30 =
            // 0.6. Once ready, the slider keeps its last value.
            ultReload.value = 1 - ((ultCooldownTime - Time.time) / ultCooldown);
        }
        if(cooldownTime > Time.time && reload)
        {
            reload.value = 1 - ((cooldownTime - Time.time) / cooldown);
        }
        if(life)
        {
            // hp is a float, so the division does not truncate: 50 / 100 gives 0.5.
            life.value = hp / maxHp;
        }
        
        Jump();
        if(hp <= 0)
        {
            Time.timeScale = 0;
            damageMat.SetFloat("_softness", 0);
            text.text = "YOU LOSE\n" + "Presse Enter to restart";
        }
        // Shrinks 0.2 units per game second down to 10, so from 125 it takes (125 - 10) / 0.2 =
        // 575 s.
        if(boderSize > 10)
        {
            boderSize -= Time.deltaTime * 0.2f;
            border.localScale = new Vector3(boderSize, border.localScale.y, boderSize);
        }
        // boderSize is a diameter, so half of it is the safe radius. Outside it the player loses
        // 0.1 hp each frame.
        if(Vector3.Distance(transform.position, border.position) > boderSize / 2) hp -= 0.1f;
        if(hp < maxHp)
        {
            // Healing is per frame. The darkness follows the missing fraction, e.g. hp 75 gives
            // 0.25.
            hp += healAmmount;
            damageMat.SetFloat("_dark", 1 - (hp / maxHp));
        }
    }

    void FixedUpdate()
    {
        Movement();
    }

    private void Jump()
    {
        // A vertical speed near zero serves as the grounded test.
        if (Input.GetButtonDown("Jump") && rb.velocity.y > -0.1f && rb.velocity.y < 0.1f ) 
        {
            rb.velocity = new Vector3(rb.velocity.x, jump, rb.velocity.z);
        }
        // Letting go of jump while rising halves the upward speed, giving a shorter hop.
        if (Input.GetButtonUp("Jump") && rb.velocity.y > 0f) 
        {
            rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y * 0.5f, rb.velocity.z);
        }
    }

    private void Movement()
    {
        // Velocity is rebuilt each physics step: axis "X" drives forward, "Y" strafes, and the old
        // vertical speed is kept so gravity and jumps carry on.
        rb.velocity =   transform.forward * Input.GetAxis("X") * speed + 
                        Input.GetAxis("Y") * speed * transform.right + rb.velocity.y * transform.up;
        transform.eulerAngles += new Vector3(0, rotation * Input.GetAxis("Mouse X"), 0);
    }

    private void OnTriggerEnter(Collider other) 
    {
        // Objects on layer 7 act as heal pickups. They give 30 hp up to maxHp, hide, and come back
        // 10 s later through Update.
        if(other.gameObject.layer == 7) 
        {
            hp += 30;
            if(hp > maxHp) hp = maxHp;
            other.gameObject.SetActive(false);
            healTime = Time.time + 10;
        }
    }
    private void OnTriggerStay(Collider other) 
    {
        // Runs every physics step while touching a base. spawn adds 0.5 back each step, so the net
        // drain is 0.5 per step.
        if(other.gameObject.tag == "Base") 
        {
            other.GetComponent<spawn>().destroy -= 1;
        }
    }
}
