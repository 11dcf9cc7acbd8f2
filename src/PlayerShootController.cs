/*
 * Fires playerShootProjectile while PlayerController sets isPlayerShoot during a jump, at most
 * once per shootTime seconds. It also tracks player health against BossKingBullet hits and shows
 * it on playerSlider.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerShootController : MonoBehaviour
{
    public static PlayerShootController instance;

    public GameObject playerShootProjectile;

    public float shootTime;
    public int chanceShoot;
    public Transform playerShootPoint;

    private float nextShootTime;

    public bool isPlayerShoot;

    public float playerHealth;
    public Slider playerSlider;

    public ParticleSystem hitParticles;

    public AudioSource playerShootSound;
    public AudioSource playerHitSound;

    // Use this for initialization
    void Start()
    {
        instance = this;
        nextShootTime = 0f;
        playerHealth = 10f;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlayerShoot && nextShootTime < Time.time)
        {
            nextShootTime = Time.time + shootTime;

            // A roll of 0 to 9 at or above chanceShoot fires; chanceShoot 0 always fires, and 10
            // or more never does.
            if (Random.Range(0, 10) >= chanceShoot)
            {
                Instantiate(playerShootProjectile, playerShootPoint.position, Quaternion.identity);
                playerShootSound.Play();
            }
        }

        playerSlider.value = playerHealth;

        // Starting at 10 and losing 1 per hit, ten hits lead to Respawn; RespawnCo puts health
        // back to 10 after its wait.
        if (playerHealth <= 0)
        {
            GameManager.instance.Respawn();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "BossKingBullet")
        {
            Destroy(other.gameObject);
            hitParticles.Play();
            playerHealth--;
            playerHitSound.Play();
        }
    }

}
