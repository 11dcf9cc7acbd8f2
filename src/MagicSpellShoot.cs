/*
 * Runs the boss. While the player is within 15 units it fires magicSpellProjectile on a timer. It
 * loses 0.5 health per PlayerBullet hit, mirrors health on bossKingSlider, and switches itself off
 * with finalBlast when health reaches 0. The static instance lets GameManager restore
 * bossKingHealth to 10 on respawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicSpellShoot : MonoBehaviour
{
    public static MagicSpellShoot instance;

    public GameObject magicSpellProjectile;
    public GameObject door;
    public float shootTime;
    public int chanceShoot;
    public Transform shootPoint;

    private float nextShootTime;

    public float bossKingHealth;
    public Slider bossKingSlider;
    public ParticleSystem hitParticles;

    public ParticleSystem finalBlast;

    public AudioSource bossKingHitSound;

    // Use this for initialization
    void Start()
    {
        instance = this;

        nextShootTime = 0f;
        bossKingHealth = 10f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(PlayerController.instance.transform.position, gameObject.transform.position) <= 15 &&
            nextShootTime < Time.time)
        {
            nextShootTime = Time.time + shootTime;

            // Fires when a roll of 0 to 9 is at least chanceShoot; chanceShoot 0 always fires, and
            // 10 or more never does.
            if (Random.Range(0, 10) >= chanceShoot)
            {
                Instantiate(magicSpellProjectile, shootPoint.position, Quaternion.identity);
            }
        }

        bossKingSlider.value = bossKingHealth;

        // Starting at 10 and losing 0.5 per hit, the boss falls after 20 hits; deactivating it
        // stops this Update.
        if (bossKingHealth <= 0)
        {
            gameObject.SetActive(false);
            finalBlast.Play();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerBullet")
        {
            Destroy(other.gameObject);
            hitParticles.Play();
            bossKingHealth = bossKingHealth - .5f;
            bossKingHitSound.Play();
        }
    }
}
