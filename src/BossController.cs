/*
 * Drives a boss that walks along +x under its own gravity and dies after three bolt hits. Awake
 * finds the player's PlayerStats, the health bar, four enemies named habsburger_1 to habsburger_4
 * and a horse sound object. Each bolt lowers life, shrinks the bar, plays the hit clip and raises
 * the boss's and surviving enemies' walkSpeed by 2. A Finish-tagged trigger starts the player's
 * WaterDeath.
 */
using UnityEngine;

[System.Serializable]
public class BossController : MonoBehaviour
{

    public int walkSpeed = 20;
    public int gravity = 60;

    private PlayerGameOver playerGameOver;
    private PlayerStats playerStats;


    private CharacterController characterController;

    private EnemyController[] enemyController;
    private AudioClip effect;
    private AudioSource bossHitSound;

    private int life = 3;
    private int i;
    private Vector3 moveDirection;

    public GameObject healthBar;

    private GameObject horseSound; 

    private float healthBarWidth;

    #region methods
    public virtual void Awake()
    {
        playerStats = (PlayerStats)GameObject.Find("CharacterControllerPlatformer").GetComponent(typeof(PlayerStats));

        characterController = (CharacterController)transform.GetComponent(typeof(CharacterController));
        healthBar = GameObject.Find("HealthBar");
        healthBarWidth = healthBar.transform.localScale.x;
       
        enemyController = new EnemyController[4];

        for(i = 0; i<4; i++)
        {
            // All four enemies must exist at load; later some may be destroyed, which the hit loop
            // checks before raising their speed.
            enemyController[i] = (EnemyController)GameObject.Find("habsburger_" + (i+1) + "/enemy").GetComponent(typeof(EnemyController));
        }

        // Hit on layer 1 outranks walk on layer 0, so it shows over the walk without stopping it.
        animation["walk"].layer = 0;
        animation["hit"].layer = 1;
        animation.Play("walk");

        horseSound = GameObject.Find("gesslerHorse_sound");

    }

    public virtual void Update()
    {
        if (characterController.isGrounded)
        {
            // Vertical speed resets only on the ground; in the air y keeps dropping by gravity *
            // deltaTime each frame while x stays walkSpeed.
            moveDirection = Vector3.zero;
        }

        moveDirection.x = walkSpeed;
        moveDirection.y -= gravity * Time.deltaTime;
        characterController.Move(moveDirection * Time.deltaTime);
    }

    public virtual void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Finish")
        {
            StartCoroutine(playerStats.WaterDeath());
        }

        if(col.gameObject.tag == "Bolt")
        {
            life--;
            
            if(life == 0)
            {
                StartCoroutine(playerStats.SaveExit());
                // Disabling the script stops Update, so the boss stops moving; the bar code below
                // still runs and scales it to zero.
                this.enabled = false;
                healthBar.SetActive(false);
                GameObject.Find("HealthBar Text").SetActive(false);

                GameObject.Destroy(horseSound);

            }
            // The bar shows life/3 of its full width: 2/3, then 1/3, then 0.
            healthBar.transform.localScale = new Vector3(healthBarWidth * life / 3, 0.01f, 1);
            
            float healthBarPosX = 0.6758f;

            if (life == 1)
                healthBarPosX = 0.6758f;

            // Centres the bar at healthBarPosX plus half its width, so its left edge stays at
            // 0.6758; e.g. width 0.3 puts x at 0.8258.
            healthBar.transform.position = new Vector3(healthBarPosX + healthBar.transform.localScale.x / 2, healthBar.transform.position.y, healthBar.transform.position.z);

            walkSpeed += 2;
            animation.Play("hit");

            for (int i = 0; i < 4; i++)
            {
                if (enemyController[i])
                    enemyController[i].walkSpeed += 2;
            }
        }
    }
    #endregion
}
