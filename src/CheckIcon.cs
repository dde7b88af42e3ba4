/*
 * Plays a check mark's animation only on click: enabling leaves the animator off, Clicked shows
 * the object and restarts it from its first state, and OnParentDisable resets and hides it.
 */
using UnityEngine;

public class CheckIcon : MonoBehaviour
{
    public Animator anim;

    void OnEnable()
    {
        anim.enabled = false;
    }

    public void OnParentDisable()
    {
        anim.Rebind();
        anim.enabled = false;
        gameObject.SetActive(false);
    }

    public void Clicked()
    {
        gameObject.SetActive(true);
        anim.enabled = true;
        anim.Rebind();
    }
}
