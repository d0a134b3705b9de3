using UnityEngine;

public class LinesNumber : MonoBehaviour
{
    public int Line = 1;

    private tk2dSpriteAnimator Animator { get; set; }

    public bool IsActive { get; private set; }

    // Use this for initialization
    void Start()
    {
        Animator = GetComponent<tk2dSpriteAnimator>();
        // Every option starts inactive; GameManager then activates the saved one.
        Inactive();
    }

    public void Active()
    {
        IsActive = true;
        // Clip names carry the line count, e.g. Active_5, so each Line value needs matching
        // Active_N and Inactive_N clips.
        Animator.Play(string.Format("Active_{0}", Line));
    }

    public void Inactive()
    {
        IsActive = false;
        Animator.Play(string.Format("Inactive_{0}", Line));
    }
}
