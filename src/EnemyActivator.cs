/*
 * Shows a child named enemy only while the player is inside this object's box trigger. Start hides
 * it and sizes the box from this object's own x to a target child's local x, or to 0 when the tag
 * is not Patrouille.
 */
using UnityEngine;

[System.Serializable]
public class EnemyActivator : MonoBehaviour
{
    private EnemyController enemyController;
    private EnemyAnimation enemyAnimation;
    private GameObject enemy;
    private BoxCollider boxCollider;

    private float targetPosX;

    #region methods
    public virtual void Start()
    {
        enemy = transform.Find("enemy").gameObject;
        enemy.active = false;
        boxCollider = (BoxCollider)gameObject.collider;
        targetPosX = (transform.tag == "Patrouille") ? transform.Find("target").localPosition.x : 0;
        // E.g. a target at local x = -40 gives centre -20 and width 190, covering both patrol ends
        // with 75 units spare on each side.
        boxCollider.center = new Vector3(targetPosX / 2, 0, 0);
        boxCollider.size = new Vector3(Mathf.Abs(targetPosX) + 150, 100, 80);
    }


    public virtual void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag != "Player")
            return;

        enemy.active = true;
        animation.enabled = true;
    }

    public virtual void OnTriggerExit(Collider col)
    {

        if (col.gameObject.tag != "Player")
            return;

        enemy.active = false;
        animation.enabled = false;

    }


    #endregion
}
