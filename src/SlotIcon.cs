using System;
using System.Collections;
using UnityEngine;

public class SlotIcon : MonoBehaviour
{
    private int _iconType;

    /// <summary>
    /// Which of the 9 pictures the icon shows; clip names carry the type, e.g. Idle_5 and Win_5.
    /// </summary>
    public int IconType
    {
        get
        {
            return _iconType;
        }
        set
        {
            _iconType = value;
            // Slot.Awake may set this before this icon's own Awake has run, so the animator is
            // looked up here.
            Idle();
        }
    }

    /// <summary>
    /// The top icon of its slot.
    /// </summary>
    public bool First;

    /// <summary>
    /// Y units a second; negative moves down.
    /// </summary>
    public float Speed { get; set; }

    private SpinState _spinState;

    public SpinState SpinState
    {
        get
        {
            return _spinState;
        }
        private set
        {
            _spinState = value;
            var handler = value == SpinState.Starting ? OnStarting
                : value == SpinState.Started ? OnStarted
                : value == SpinState.Stoping ? OnStoping
                : OnStopped;
            if (handler != null)
            {
                handler();
            }
        }
    }

    private float StopY { get; set; }

    public event Action OnStarting;

    public event Action OnStarted;

    public event Action OnStoping;

    public event Action OnStopped;

    public void StartSpin(float delay)
    {
        StartCoroutine(StartSpinCoroutine(delay));
    }

    private IEnumerator StartSpinCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        SpinState = SpinState.Starting;
        yield return null;
        SpinState = SpinState.Started;
    }

    public void StopSpin()
    {
        // Rows are 1.1 apart; the icon goes on to the next row below. Every icon of a slot lies
        // the same way between rows, so they all reach theirs on the same frame.
        StopY = Mathf.Floor(transform.localPosition.y / 1.1f + 0.01f) * 1.1f;
        SpinState = SpinState.Stoping;
    }

    // Update is called once per frame
    void Update()
    {
        if (SpinState != SpinState.Started && SpinState != SpinState.Stoping)
        {
            return;
        }

        var position = transform.localPosition;
        position.y += Speed * Time.deltaTime;
        var stopped = SpinState == SpinState.Stoping && position.y <= StopY;
        if (stopped)
        {
            position.y = StopY;
        }

        transform.localPosition = position;
        if (stopped)
        {
            SpinState = SpinState.Stoped;
        }
    }

    public void Win()
    {
        GetComponent<tk2dSpriteAnimator>().Play(string.Format("Win_{0}", IconType));
    }

    public void Idle()
    {
        GetComponent<tk2dSpriteAnimator>().Play(string.Format("Idle_{0}", IconType));
    }
}
