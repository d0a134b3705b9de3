/*
 * Plays the attached sprite animator's "Active" or "Idle" clip; Start must run first, because it
 * fetches the animator.
 */
using UnityEngine;

public class Lian : MonoBehaviour
{
    private tk2dSpriteAnimator Animator { get; set; }

    // Use this for initialization
    void Start()
    {
        Animator = GetComponent<tk2dSpriteAnimator>();
    }

    public void Active()
    {
        Animator.Play("Active");
    }

    public void Idle()
    {
        Animator.Play("Idle");
    }
}
