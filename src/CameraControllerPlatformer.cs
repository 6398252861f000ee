using UnityEngine;

/// <summary>
/// Follows its target at the offset it starts with. The player's deaths and the level's end stop
/// the follow, and an animation trigger can shake the camera or make it follow another object.
/// </summary>
[System.Serializable]
public class CameraControllerPlatformer : MonoBehaviour
{
    public float smoothTime = 0.3f;
    public float shakeTime = 0.5f;

    private Transform target;
    private Vector3 offset;
    private Vector3 goal;
    private Vector3 position;
    private Vector3 velocity;
    private bool following = true;
    private bool stopped;
    private float shakeEnd;
    private int shakeStrength;

    #region methods
    public virtual void Start()
    {
        target = GameObject.FindWithTag("Player").transform;
        position = transform.position;
        offset = position - target.position;
    }

    public virtual void Update()
    {
        if (following)
            goal = target.position + offset;

        if (!stopped)
        {
            position.x = Mathf.SmoothDamp(position.x, goal.x, ref velocity.x, smoothTime);
            position.y = Mathf.SmoothDamp(position.y, goal.y, ref velocity.y, smoothTime);
        }

        transform.position = position;
        if (Time.time < shakeEnd)
            transform.position = position + new Vector3(Random.Range(-shakeStrength, shakeStrength), Random.Range(-shakeStrength, shakeStrength), 0);
    }

    public virtual void ChangeTarget(Transform newTarget)
    {
        target = newTarget;
    }

    public virtual void Shake(int strength)
    {
        shakeStrength = strength;
        shakeEnd = Time.time + shakeTime;
    }

    /// <summary>
    /// The camera glides on to where its target was and stays there.
    /// </summary>
    public virtual void CameraControllerStopSoft()
    {
        following = false;
    }

    public virtual void CameraControllerStopHard()
    {
        following = false;
        stopped = true;
    }

    /// <summary>
    /// The camera stays where it is, so the player runs out of the view.
    /// </summary>
    public virtual void Outro()
    {
        CameraControllerStopHard();
    }
    #endregion
}
