/*
 * Clicking this object loads the scene named menu.
 */
using UnityEngine;

[System.Serializable]
public class HomeButton : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void OnMouseDown()
    {
        Application.LoadLevel("menu");
    }
}
