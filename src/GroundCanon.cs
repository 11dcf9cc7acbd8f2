/*
 * Fires cannonProjectile from shootPoint while the player is within 10 units, at most once every
 * shootTime seconds, and triggers the cannon animation on each shot.
 */
using UnityEngine;

public class GroundCanon : MonoBehaviour
{
    public GameObject cannonProjectile;
    public float shootTime;
    public int chanceShoot;
    public Transform shootPoint;

    private float nextShootTime;
    private Animator cannonAnimator;

    // Use this for initialization
    void Start ()
    {
        cannonAnimator = GetComponentInChildren<Animator>();
        nextShootTime = 0f;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Vector3.Distance(PlayerController.instance.transform.position, gameObject.transform.position) <= 10 &&
            nextShootTime < Time.time)
        {
            nextShootTime = Time.time + shootTime;

            // Random.Range(0, 10) gives 0 to 9, so chanceShoot 3 fires on 7 of 10 tries. The timer
            // is spent even when no shot fires.
            if (Random.Range(0, 10) >= chanceShoot)
            {
                Instantiate(cannonProjectile, shootPoint.position, Quaternion.identity);          
                cannonAnimator.SetTrigger("CannonTrigger");

            }

        }

    }
}
