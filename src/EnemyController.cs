/*
 * Runs one enemy: patrolling between its spawn x and a target's x, or standing when its parent is
 * tagged stand, attacking while the player stays in its trigger, and dying by bolt or head jump.
 * Update drops an attack once the player is beyond the capsule radius plus 1. Otherwise an
 * attacking enemy chases, fires bolts under a parent named sniper, or turns to face the player.
 * Death disables colliders, plays die and, after 2 seconds, removes the parent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyController : MonoBehaviour
{
    public int walkSpeed = 7;
    public int gravity = 30;
    public GameObject weapon;
    public GameObject weapon2;
    public bool canWalkDuringAttack;
    public int attackWalkSpeed = 1;
    public float rotationTime = 1f;
    public float rotationMultiply = 1;
    private bool isWalkingDuringAttack;
    private EnemyAnimation enemyAnimation;
    private CharacterController characterController;






    /// <summary>
    /// The player's transform, found by tag in Start; every distance, chase and aim check uses it.
    /// </summary>
    private Transform tellPlayer;

    private Vector3 startPos;

    public float headJumpSize = 0.7f;

    /// <summary>
    /// Set by OnTriggerStay and cleared by Patrouille(true); while true, Update skips patrol
    /// movement.
    /// </summary>
    [HideInInspector] public bool isAttacking;
    private bool stand;
    private bool grounded;
    private bool isTargetOnRight;
    private float posStartSpawn;
    private float posTarget;
    private float posCurrent;
    /// <summary>
    /// +1 walks toward +x and -1 toward -x. It starts at 0, so patrol motion begins only once
    /// Update finds the enemy within 0.5 of either end.
    /// </summary>
    private int moveFactor;
    private int currentAngle;
    private float targetAngle;
    private int startAngle;
    private float t;
    private Vector3 moveDirection = Vector3.zero;
    private bool isEnemyKilled;

    public float arrowForce = 3000;
    public float shootInterval = 100;
    public float shootDelay = 0.5f;
    public float shootAngle = 1f;

    /// <summary>
    /// Counts Update frames, not seconds; e.g. shootInterval 100 at 50 frames per second fires
    /// every 2 seconds.
    /// </summary>
    private float currentShootInterval;

    private GameObject bolt;
    private CapsuleCollider capsuleCollider;

    private float effect;
    private AudioClip headJumpSound;
    private AudioClip ploppSound;



    #region methods
    public virtual void Start()
    {

        tellPlayer = GameObject.FindGameObjectWithTag("Player").transform;
        startPos = gameObject.transform.position;
        enemyAnimation = (EnemyAnimation)transform.GetComponent(typeof(EnemyAnimation));
        characterController = (CharacterController)transform.GetComponent(typeof(CharacterController));

        bolt = (GameObject)Resources.Load("items/bolt", typeof(GameObject));

        capsuleCollider = (CapsuleCollider)gameObject.GetComponent(typeof(CapsuleCollider));

        currentAngle = (int)transform.eulerAngles.y;

        // Standing enemies never set posStartSpawn or posTarget; Update returns before the patrol
        // code for them.
        if (transform.parent.tag == "stand")
            stand = true;
        else
        {
            posStartSpawn = transform.position.x;
            posTarget = transform.parent.Find("target").position.x;

            // A target at the spawn x or to its left counts as left.
            if (posStartSpawn >= posTarget)
                isTargetOnRight = false;
            else
                isTargetOnRight = true;
        }

        // Effect volume, 1 when unset; it scales both one-shot sounds.
        effect = PlayerPrefs.GetFloat("effect", 1);


        //load head jump sounds
        headJumpSound = (AudioClip)Resources.Load("audio/Enemy_HeadJump_Boing");
        ploppSound = (AudioClip)Resources.Load("audio/Enemy_Pop");



    }


    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !isEnemyKilled)
        {
            // Weapon colliders stay on after the player leaves; only DeactivateAllColliders turns
            // them off here.
            if (weapon)
                weapon.collider.enabled = true;
            if (weapon2)
                weapon2.collider.enabled = true;
        }
    }

    public virtual void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && !isEnemyKilled)
        {
            isAttacking = true;
            enemyAnimation.Patrouille(false);
            // isAttacking was just set, so this Patrouille call finds no change and does nothing;
            // the animation switch comes from the call above.
            Patrouille(false);
        }
    }

    /// <summary>
    /// Stops any iTween on this object, such as a chase or turn, then Patrouille(true) clears
    /// isAttacking and turns back to the patrol angle.
    /// </summary>
    public virtual void StopAttaking()
    {
        if (isAttacking)
        {
            if (gameObject)
                iTween.Stop(gameObject);
            enemyAnimation.Patrouille(true);
            Patrouille(true);
        }
    }

    public virtual void Update()
    {
        if (!isEnemyKilled)
        {
            if (capsuleCollider != null)
            {
                // E.g. radius 3 ends the attack once the player is more than 4 units away.
                if (Vector3.Distance(gameObject.transform.position, tellPlayer.position) > capsuleCollider.radius + 1)
                {
                    StopAttaking();
                }
            }


            // Measured from the spawn point, not the current position, so chasing only happens
            // while the player is near the enemy's home.
            if (Vector3.Distance(startPos, tellPlayer.position) < 15 && canWalkDuringAttack)
            {
                isWalkingDuringAttack = true;

            }
            else
            {
                isWalkingDuringAttack = false;
            }
            if (gameObject.tag != "enemy")
            {
                // Restores the enemy tag that BoltController checks for and drops any attack in
                // progress.
                gameObject.tag = "enemy";
                StopAttaking();
            }
            if (isAttacking)
            {

                Patrouille(false);
                if (isWalkingDuringAttack)
                {
                    // Duration is 50 / attackWalkSpeed in integer division; e.g. 1 gives 50
                    // seconds and 3 gives 16, so higher values chase faster. A new MoveTo starts
                    // each frame.
                    iTween.MoveTo(gameObject, new Vector3(tellPlayer.position.x, transform.position.y, tellPlayer.position.z), 50 / attackWalkSpeed);
                }

                if (gameObject.transform.parent.name == "sniper")
                {
                    currentShootInterval = currentShootInterval + 1;
                    if (currentShootInterval == shootInterval)
                    {
                        currentShootInterval = 0;

                        //calculate distance to player
                        float dist = Vector3.Distance(tellPlayer.transform.position, gameObject.transform.position);

                        //calculate target position
                        Vector3 targetPos = new Vector3(tellPlayer.transform.position.x, tellPlayer.transform.position.y + ((dist / 10) * shootAngle), tellPlayer.transform.position.z);

                        //calculate arrow direction
                        Vector3 direction = targetPos - transform.position;
                        Quaternion rotationQuaternion = Quaternion.LookRotation(direction);

                        //turn to player                    
                        transform.LookAt(new Vector3(tellPlayer.transform.position.x, transform.position.y, tellPlayer.transform.position.z));
                        // The bolt prefab needs a rigidbody; the relative forward force pushes it
                        // along the aim rotation it was spawned with, from 2 units above the
                        // pivot.
                        GameObject shootedBolt = (GameObject)Instantiate(bolt, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), rotationQuaternion);
                        shootedBolt.rigidbody.AddRelativeForce(Vector3.forward * arrowForce);
                    }
                }


                else
                {
                    //get player position if not position "Sniper"
                    if (tellPlayer.transform.position.x < transform.position.x)
                    {
                        // Faces -x at 270 degrees when the player is to the left, otherwise +x at
                        // 90.
                        iTween.RotateTo(gameObject, new Vector3(0, 270, 0), rotationTime);
                    }
                    else
                    {
                        iTween.RotateTo(gameObject, new Vector3(0, 90, 0), rotationTime);
                    }

                }
            }

            // Gravity and patrol movement below apply only to patrolling enemies that are not
            // attacking.
            if (isAttacking || stand)
                return;
            grounded = characterController.isGrounded;
            posCurrent = transform.position.x;
            // At either end, moveFactor points toward the other end and targetAngle becomes 180 -
            // 90 * moveFactor: 90 for +x, 270 for -x.
            if (Mathf.Abs(posStartSpawn - posCurrent) < 0.5f)
            {
                moveFactor = (isTargetOnRight) ? 1 : -1;
                targetAngle = 180 - 90 * moveFactor;
                Turn();
            }
            if (Mathf.Abs(posTarget - posCurrent) < 0.5f)
            {
                moveFactor = (isTargetOnRight) ? -1 : 1;
                targetAngle = 180 - 90 * moveFactor;
                Turn();
            }
            // Grounded enemies get a fresh vector with zero fall speed; airborne ones keep falling
            // while x follows walkSpeed * moveFactor.
            if (grounded)
            {
                moveDirection = new Vector3(walkSpeed * moveFactor, 0, 0);
            }
            else
            {
                moveDirection.x = walkSpeed * moveFactor;
            }

            moveDirection.y -= gravity * Time.deltaTime;

            characterController.Move(moveDirection * Time.deltaTime);

            if (moveDirection.x == -2)
            {
                if (gameObject.transform.rotation.y < 0)
                {

                    iTween.RotateTo(gameObject, new Vector3(0, 270, 0), rotationTime);

                }
                return;
            }
            if (moveDirection.x == 2)
            {
                if (gameObject.transform.rotation.y > 0)
                {

                    iTween.RotateTo(gameObject, new Vector3(0, 90, 0), rotationTime);

                }
            }
        }
    }

    public virtual void Turn()
    {
        iTween.RotateTo(gameObject, new Vector3(0, targetAngle, 0), rotationTime);
    }

    /// <summary>
    /// Acts only on a change: true ends an attack and turns to the patrol direction, false starts
    /// one and repeats the last Turn. A call matching the current state does nothing.
    /// </summary>
    public virtual void Patrouille(bool status)
    {
        if (isAttacking == status)
        {
            isAttacking = !status;
            if (status)
            {
                targetAngle = 180 - 90 * moveFactor;
                Turn();
            }
            else
                Turn();
            enemyAnimation.Patrouille(status);
        }
    }

    public virtual void KillEnemyBolt()
    {
        // The flag makes death run once even if a bolt and a head jump both arrive.
        if (!isEnemyKilled)
        {
            isEnemyKilled = true;
            DeactivateAllColliders();

            enemyAnimation.Killed();

            StartCoroutine(CorRemoveEnemy(2f));

            StartCoroutine(playSound());
        }
    }

    /// <summary>
    /// Must run as a coroutine. It squashes the parent's height to size minus headJumpSize (0.3 by
    /// default, 0.6 for a parent named riese at 1.3), then 0.1 seconds later starts scaling it
    /// back.
    /// </summary>
    public virtual IEnumerator KillEnemyHead()
    {
        if (!isEnemyKilled)
        {
            isEnemyKilled = true;
            DeactivateAllColliders();

            enemyAnimation.Stop();

            float size;

            if (gameObject.transform.parent.name != "riese")
                size = 1;
            else
                size = 1.3f;

            iTween.ScaleTo(gameObject.transform.parent.gameObject, new Vector3(size, size - headJumpSize, size), .5f);

            //play head jump sound
            audio.PlayOneShot(headJumpSound, effect);

            yield return new WaitForSeconds(0.1f);

            iTween.ScaleTo(gameObject.transform.parent.gameObject, new Vector3(size, size, size), .5f);

            enemyAnimation.Killed();

            StartCoroutine(CorRemoveEnemy(2f));

            StartCoroutine(playSound());
        }
    }

    public virtual IEnumerator playSound()
    {
        // The 1.9-second wait plays the pop just before CorRemoveEnemy destroys the parent at 2
        // seconds.
        yield return new WaitForSeconds(1.9f);

        audio.PlayOneShot(ploppSound, effect);
    }

    public virtual void DeactivateAllColliders()
    {
        walkSpeed = 0;
        if (weapon)
            weapon.collider.enabled = false;
        if (weapon2)
            weapon2.collider.enabled = false;

        if (gameObject.transform.Find("Head") != null && gameObject.transform.Find("Head").GetComponent("Collider"))
            gameObject.transform.Find("Head").GetComponent("Collider").active = false;

        // Includes this object's own collider, which the loop skips; it and the
        // CharacterController are destroyed below, so the body no longer blocks, triggers or
        // moves.
        Collider[] allColliders = gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider col in allColliders)
        {
            if (col.gameObject != gameObject)
                col.enabled = false;
        }

        Destroy(transform.collider);
        Destroy(characterController);
    }

    public virtual IEnumerator CorRemoveEnemy(float secondsToWaitFor)
    {
        yield return new WaitForSeconds(secondsToWaitFor);

        Instantiate(Resources.Load("items/parsys_cloud"), gameObject.transform.position, Quaternion.identity);

        // Destroys the parent, taking this enemy and its siblings with it.
        GameObject.Destroy(transform.parent.gameObject);
    }
    #endregion
}
