/*
 * Fires arrows from shootPoint, turned 90 degrees about z, while the player is within 10 units,
 * with one try every shootTime seconds.
 */
using UnityEngine;

public class ShootMechineController : MonoBehaviour
{
    public GameObject arrowProjectile;
    public float shootTime;
    public int chanceShoot;

    public Transform shootPoint;

    private float nextShootTime;

    void Start()
    {
        nextShootTime = 0f;
    }

    void Update()
    {
        if (Vector3.Distance(PlayerController.instance.transform.position, transform.position) <= 10)
        {
            if (nextShootTime < Time.time)
            {
                // Every try resets the timer, fired or not; a roll of 0 to 9 fires when it is at
                // least chanceShoot, so a chanceShoot of 3 fires on 7 tries in 10.
                nextShootTime = Time.time + shootTime;
                int shootRandom = Random.Range(0, 10);
                if (shootRandom >= chanceShoot)
                {
                    Instantiate(arrowProjectile, shootPoint.position, Quaternion.Euler(new Vector3(0f,0f,90f)));
                }
            }
        }
    }
}
