/*
 * Moves and jumps the 2D player, reads ground contact, and handles pickups, hazards and the level
 * exit. Mobile buttons and the space key only set isMove and isJump; FixedUpdate applies them to
 * the Rigidbody2D. Hazards call GameManager.Respawn and take a life, and flowers raise
 * GameManager.flowerCount. The level end saves through GameManager.SaveMyGame before loading scene
 * index 1. While the player rises in a jump, it also turns on PlayerShootController's shooting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;

    public float playerSpeed;
    public float playerJumpHeight;

    private Rigidbody2D myRigidbody;
    private Animator myAnimator;

    //ground check values
    public Transform groundCheck;
    /// <summary>
    /// Radius of the circle at groundCheck, tested against the whatIsGround layers on each physics
    /// step.
    /// </summary>
    public float groundCheckRadius;
    public LayerMask whatIsGround;
    public bool isGrounded;

    //respawn values
    public Vector2 respawnPosition;
    /// <summary>
    /// Captured in Start and used by GameManager.RespawnCo to put the player back.
    /// </summary>
    public Quaternion respawnRotation;

    public bool isMove, isJump;

    //Audio sources
    public AudioSource flowerSFX;   

    // Use this for initialization
    void Start()
    {
        instance = this;

        myRigidbody = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();

        respawnPosition = transform.position;
        respawnRotation = transform.rotation;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, whatIsGround);

        //player speed multiply by delta time to make it smooth
        //Moving forward/right
        if (isMove == true)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so the x speed is playerSpeed
            // times that step; with the default 0.02 s, playerSpeed 300 gives 6 units per second.
            myRigidbody.velocity = new Vector2(playerSpeed * Time.deltaTime, myRigidbody.velocity.y);
        }
        if (isMove == false)
        {
            // Releasing the move control stops horizontal motion at once and keeps the vertical
            // speed.
            myRigidbody.velocity = new Vector2(0, myRigidbody.velocity.y);
        }

        //Player jump
        if (isJump == true && isGrounded == true)
        {
            // Sets the upward speed rather than adding force. isJump is cleared so one press gives
            // one jump, but a button press while airborne stays set until the player lands.
            myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, playerJumpHeight * Time.deltaTime);
            isJump = false;
        }

        //rotation on jump
        if (myRigidbody.velocity.y > 1f && !isGrounded)
        {
            // Rising faster than 1 while airborne starts the spin and lets PlayerShootController
            // fire. Falling faster than 5 stops both, and speeds in between keep the current
            // state.
            myAnimator.SetBool("JumpRotate", true);
            if (PlayerShootController.instance != null)
            {
                PlayerShootController.instance.isPlayerShoot = true;
            }

        }
        if (myRigidbody.velocity.y < -5f)
        {
            myAnimator.SetBool("JumpRotate", false);
            if (PlayerShootController.instance != null)
            {
                PlayerShootController.instance.isPlayerShoot = false;
            }
        }

    }

    // Key-down holds for one rendered frame only, so it is read here and not in FixedUpdate
    void Update()
    {
        //for jump on space key so you can play on windows platform
        if (Input.GetKeyDown("space") && isGrounded == true)
        {
            isJump = true;
        }
    }

    //Mobile controls
    public void MoveFunction()
    {
        isMove = true;
    }

    public void MoveNoFunction()
    {
        isMove = false;
    }

    public void JumpFunction()
    {
        isJump = true;
    }

    public void JumpNoFunction()
    {
        isJump = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "FlowerPickup")
        {
            // Each flower adds one to the HUD count; the pickup is deactivated so it cannot be
            // counted twice.
            GameManager.instance.flowerCount = GameManager.instance.flowerCount + 1;

            other.gameObject.SetActive(false);
            GameManager.instance.FlowerPickParticles();
            flowerSFX.Play();
        }

        if(other.tag == "Enemy" || other.tag == "SpellTag")
        {
            // Enemies and spells cost a life, which is saved at once; GameManager checks for 0
            // lives to show game over.
            GameManager.instance.Respawn();

            GameController.instance.totalLives--;
            GameController.instance.Save();
        }

        if(other.tag == "LevelEnd")
        {
            // Progress is saved before the 0.5 s wait and the load of scene index 1.
            GameManager.instance.SaveMyGame();

            StartCoroutine("LoadLevelScene");
           
        }

        if(other.tag == "MagicPower")
        {
            other.gameObject.SetActive(false);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "MovingPlatform") //moving platform
        {
            // Parenting makes the player ride along with the platform; OnCollisionExit2D and
            // RespawnCo clear it.
            transform.parent = other.transform;
        }

        if (other.gameObject.tag == "Rocks") //rocks
        {
            GameManager.instance.Respawn();

            GameController.instance.totalLives--;
            GameController.instance.Save();
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "MovingPlatform")
        {
            transform.parent = null;
        }
    }

    IEnumerator LoadLevelScene()
    {   
        yield return new WaitForSeconds(0.5f);

        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
}
