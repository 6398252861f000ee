/*
 * Plays an enemy's clips on its parent's Animation. Awake picks walk or stand as the base clip
 * from the parent's tag; Patrouille crossfades between that clip and attack, Killed plays die, and
 * Stop halts playback.
 */
using UnityEngine;

[System.Serializable]
public class EnemyAnimation : MonoBehaviour
{

    private string standard;
    private Animation anim;

    #region methods
    public virtual void Awake()
    {
        anim = transform.parent.animation;
        // A parent tagged Patrouille walks; any other stands.
        if (transform.parent.tag == "Patrouille")
            standard = "walk";
        else
            standard = "stand";
        anim.Stop();
        anim.Play(standard);
    }

    public virtual void Patrouille(bool status)
    {
        if (status)
        {
            // CrossFade brings in one clip while Blend to weight 0 fades the other out.
            anim.CrossFade(standard);
            anim.Blend("attack", 0);
        }
        else
        {
            anim.CrossFade("attack");
            anim.Blend(standard, 0);
        }
    }

    public virtual void Killed()
    {
        anim.Stop();
        anim.Play("die");
    }

    public virtual void Stop()
    {
        anim.Stop();
    }

    #endregion
}
