/*
 * Switches its object's animator between the Win and Idle clips. Start looks up the animator, so
 * neither may be called before Start.
 */
using UnityEngine;

public class WinPanel : MonoBehaviour
{
    private tk2dSpriteAnimator Animator { get; set; }

    // Use this for initialization
    void Start()
    {
        Animator = GetComponent<tk2dSpriteAnimator>();
    }

    public void Win()
    {
        Animator.Play("Win");
    }

    public void Idle()
    {
        Animator.Play("Idle");
    }
}
