/*
 * Controls the player body. It bobs in place until GameManager calls SetGravity; after that, Fire1
 * flaps by setting a fixed velocity, and FixedUpdate tilts it nose-down while it falls. Score
 * triggers add points. The first collision kills it: it reports STATE_DEATH, is knocked up and
 * back with its collider off, and the camera shakes. Once it has fallen below y -11, the
 * ground-hit flash starts, and FlashFade then ends the game.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
    public GameObject go;
    public FlashFade flash;

    [HideInInspector]
    public int curScore = 0;
    private Vector2 yForce;
    private Vector2 deathForce;
    private bool isDeath;
    private bool isTutorial;
    private bool isHitGround = false;
    private Animator dragonAnim;
	
	void Awake ()
    {
        dragonAnim = GetComponent<Animator>();
	}

    void Start()
    {
        flash = go.GetComponent<FlashFade>();
        yForce = new Vector2(UConstant.BIRD_X_FORCE, UConstant.BIRD_Y_FORCE);

        // Starting in the dead state blocks flap input until SetGravity clears it.
        isDeath = true;
        isTutorial = true;
        isHitGround = false;
    }

    void Update ()
    {
        // Control bird rotation
        if (!isDeath && Input.GetButtonDown("Fire1"))
        {
            SoundManager.instance.playSound(SoundManager.FLAP);
            moveUp();

            // fallDown disables the animator while descending, so a flap turns the animation back
            // on.
            if(!dragonAnim.enabled)
            {
                dragonAnim.enabled = true;
            }
        }

        // If death effect moving
        if (isDeath)
        {
            // isHitGround makes the ground sound and the flash start only once.
            if(transform.position.y < -11f && !isHitGround)
            {
                SoundManager.instance.playSound(SoundManager.HIT_GROUND);
                isHitGround = true;
                flash.BeginFlash();
            }
        }

        if(isTutorial)
        {
            transform.position = new Vector3(transform.position.x, Mathf.PingPong(Time.time, 1), transform.position.z);
        }
	}

    void FixedUpdate()
    {
        if (rigidbody2D.velocity.y < -1)
        {
            fallDown();
        }
    }

    public void SetGravity(float gravity)
    {
        isTutorial = false;
        isDeath = false;
        rigidbody2D.gravityScale = gravity;
        moveUp();
    }
    
    void OnCollisionEnter2D(Collision2D other)
    {
        if (!isDeath)
        {
            // Play sound
            SoundManager.instance.playSound(SoundManager.HIT);
        }
        
        isDeath = true;
        dragonAnim.enabled = false;
        GameManager.instance.SetGameState(GameState.STATE_DEATH);
        collider2D.enabled = false;
        // With the collider disabled, no further collisions or score triggers register. The body
        // keeps the velocity (6, 5) and then falls under gravity.
        deathForce = new Vector2(6, 5);
        rigidbody2D.velocity = deathForce;

        StartCoroutine(playFallingSound());
        // Shake screen
        flash.BeginFlash(true);
    }

    IEnumerator playFallingSound() 
    { 
        yield return new WaitForSeconds(0.25f);
        SoundManager.instance.playSound(SoundManager.FALL);
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("ScoreTrigger"))
        {
            SoundManager.instance.playSound(SoundManager.POINT);
            curScore++;
        }
    }

    public void RestartGame()
    {
        // Reloads the current scene. Static fields such as GameManager's rate counter keep their
        // values.
        Application.LoadLevel(Application.loadedLevelName);
    }

    private void moveUp()
    {
        rigidbody2D.velocity = yForce;
        // RotateTowards caps the angle at 90 degrees. The nose lifts by as many degrees as the
        // upward velocity.
        transform.rotation = Quaternion.RotateTowards(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 90), rigidbody2D.velocity.y);
    }

    private void fallDown()
    {
        // The tilt is four degrees per unit of fall speed, capped at 90. For example, falling at
        // 10 gives 40 degrees down.
        transform.rotation = Quaternion.RotateTowards(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -90), -rigidbody2D.velocity.y * 4);
        dragonAnim.enabled = false;
    }
}
