/*
 * Moves a boss between waypoint x positions and fires bursts of aimed projectiles at the player.
 * Two coroutines started together share the isShoot flag: movement sets it on reaching a waypoint
 * and then pauses 8 seconds, while shooting waits for it, fires a burst with the open sprite
 * shown, then shows the closed sprite and clears the flag.
 */
using System.Collections;
using UnityEngine;

public class SkullBoss : MonoBehaviour
{
    public static SkullBoss instance;

    public int curPosition;

    public Transform[] waypoints = new Transform[7];

    public float speed;

    public Transform shootPoint;
    public GameObject spellProjectile;
    public bool isShoot;

    public GameObject skullBossMain;

    public Sprite skullClose;
    public Sprite skullOpen;

    void Start()
    {
        instance = this;

        StartCoroutine("ClownMovement");
        StartCoroutine("Shooting");
    }

    private IEnumerator ClownMovement()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            // On arrival the index advances, then wraps to 0 past the last waypoint, before it is
            // used again to pick the next target.
            if (transform.position.x == waypoints[curPosition].position.x)
            {
                isShoot = true;
                curPosition += 1;

                yield return new WaitForSeconds(8f);
            }
            if (curPosition >= waypoints.Length)
            {
                curPosition = 0;
            }

            // Only x moves toward the waypoint and y stays put; speed is a distance per frame,
            // since it is not scaled by frame time.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(waypoints[curPosition].position.x, transform.position.y), speed);
          
            yield return null;
        }

    }

    private IEnumerator Shooting()
    {

       while (true)
       {
            int i = 0;
            // The integer Range excludes its upper bound, so a burst is 3 or 4 shots.
            int shootRandom = Random.Range(3, 5);
            while (i < shootRandom)
            {
                // While isShoot is false, this loop only yields each frame, holding the burst
                // until the boss reaches a waypoint.
                if (isShoot == true)
                {
                    skullBossMain.GetComponent<SpriteRenderer>().sprite = skullOpen;

                    GameObject player = GameObject.FindWithTag("Player");
                    {
                        GameObject projectile = Instantiate(spellProjectile, shootPoint.position, Quaternion.identity);
                        if (player != null)
                        {
                            projectile.GetComponent<Rigidbody2D>().velocity = (player.transform.position - transform.position).normalized * 10;
                        }

                        i++;

                        yield return new WaitForSeconds(0.6f);

                        // Destroy is scheduled after the 0.6 second gap between shots, so each
                        // projectile lives about 4.6 seconds.
                        Destroy(projectile, 4f);
                    }
                }
                yield return null;
            }

            skullBossMain.GetComponent<SpriteRenderer>().sprite = skullClose;
            
            isShoot = false;

            yield return null;
       }
    }

    /// <summary>
    /// Contact with an Enemy-tagged collider deactivates the boss, which also halts both
    /// coroutines, and plays the shared death particles at its position.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            gameObject.SetActive(false);

            GameManager.instance.deathParticles.transform.position = transform.position;
            GameManager.instance.deathParticles.Play();

        }
    }
}
