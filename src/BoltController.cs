/*
 * Keeps a fired bolt facing along its rigidbody's velocity and enables its collider once it is
 * more than 4 units from where it started. It removes itself after touching a non-trigger
 * collider, or after killing an enemy-tagged object through KillEnemyBolt. RemoveBolt waits 0.1
 * seconds, stops the tail emission and destroys the bolt.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BoltController : MonoBehaviour
{
    private Vector3 direction;
    private float distance;
    private Vector3 startPos;
    private bool isArrowActive;
    private ParticleSystem parsys_tail;

    #region methods
    public virtual void Start()
    {
        startPos = transform.position;

        // The bolt must have a child named parsys_tail with a ParticleSystem, which RemoveBolt
        // switches off.
        parsys_tail = (ParticleSystem)transform.FindChild("parsys_tail").GetComponent(typeof(ParticleSystem));
    }

    public virtual void Update()
    {
        if (gameObject.rigidbody)
        {
            transform.rotation = Quaternion.LookRotation(rigidbody.velocity);
        }

        distance = Vector3.Distance(startPos, transform.position);

        if (distance > 4)
        {
            // Nothing here disables the collider again, so once past 4 units it stays on.
            if (gameObject.collider != null)
            {
                gameObject.collider.enabled = true;
            }
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!other.collider.isTrigger)
        {
            StartCoroutine(RemoveBolt());
        }
    }

    public virtual void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "enemy")
        {
            Vector3 objectPos = new Vector3(other.transform.position.x, other.transform.position.y + 2, other.transform.position.z);
            // The target point is 2 units above the enemy's pivot; e.g. an enemy at y = 0 is hit
            // when the bolt is within 2 units of (x, 2, z).
            if (Vector3.Distance(objectPos, gameObject.transform.position) < 2)
            {
                EnemyController enemy = (EnemyController)other.transform.GetComponent(typeof(EnemyController));
                enemy.KillEnemyBolt();
                StartCoroutine(RemoveBolt());
            }

        }
    }

    public virtual IEnumerator RemoveBolt()
    {
        yield return new WaitForSeconds(0.1f);
        parsys_tail.enableEmission = false;
        GameObject.Destroy(gameObject);
    }
    #endregion
}
