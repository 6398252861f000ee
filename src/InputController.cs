using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the player from the input, shoots bolts and plays the reactions that PlayerStats sends.
/// It creates the HUD that PlayerStats and StoryLocal look up.
/// </summary>
[System.Serializable]
public class InputController : MonoBehaviour
{
    public bool isInMenu;

    public float walkSpeed = 10;
    public float boostSpeed = 16;
    public float boostTime = 5;
    public float jumpSpeed = 15;
    public float headJumpSpeed = 12;
    public float boltForce = 2000;
    public float hitTime = 0.5f;

    private PlayerStats playerStats;
    private Animator animator;
    private GameObject bolt;
    private bool boltsEnabled = true;
    private float boostEnd;
    private float hitEnd;
    private int facing = 1;

    #region methods
    public virtual void Awake()
    {
        playerStats = (PlayerStats)GetComponent(typeof(PlayerStats));
        animator = (Animator)GetComponent(typeof(Animator));
        bolt = (GameObject)Resources.Load("items/bolt", typeof(GameObject));

        Instantiate(Resources.Load("playerMenu/playerGUI"), Vector3.zero, Quaternion.identity);
    }

    public virtual void Update()
    {
        // A knockback is not walked off at once: input waits until the hit is over. A story
        // stops time without a menu, and its Fire1 pages on.
        if (isInMenu || Time.timeScale == 0 || Time.time < hitEnd)
            return;

        float horizontal = Input.GetAxis("Horizontal");
        if (horizontal != 0)
            facing = (horizontal > 0) ? 1 : -1;

        Vector3 velocity = rigidbody.velocity;
        velocity.x = horizontal * ((Time.time < boostEnd) ? boostSpeed : walkSpeed);
        // Standing on the ground is the only time the body does not move up or down.
        if (Input.GetButtonDown("Jump") && Mathf.Abs(velocity.y) < 0.01f)
            velocity.y = jumpSpeed;
        rigidbody.velocity = velocity;

        if (Input.GetButtonDown("Fire1") && boltsEnabled)
        {
            GameObject shotBolt = (GameObject)Instantiate(bolt, transform.position + new Vector3(facing, 2, 0), Quaternion.Euler(0, 90 * facing, 0));
            shotBolt.rigidbody.AddRelativeForce(Vector3.forward * boltForce);
            playerStats.BoltUsed();
        }
    }

    public virtual void BoltsEnable(bool status)
    {
        boltsEnabled = status;
    }

    public virtual void Boost()
    {
        boostEnd = Time.time + boostTime;
    }

    public virtual void HeadJump()
    {
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, headJumpSpeed, 0);
    }

    public virtual void GotHit()
    {
        hitEnd = Time.time + hitTime;
        animator.Play("gotHit", 0, 0);
    }

    public virtual void PlayGetLifeAnimation()
    {
        animator.Play("getLife", 0, 0);
    }

    public virtual void DieAnimation()
    {
        animator.Play("die", 0, 0);
    }

    public virtual void PlayWaterDeathAnimation()
    {
        animator.Play("waterDeath", 0, 0);
    }

    public virtual void PlaySpikeDeathAnimation()
    {
        animator.Play("spikeDeath", 0, 0);
    }
    #endregion
}
