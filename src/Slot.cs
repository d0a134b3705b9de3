/*
 * Runs one column of icons. Awake gives each icon a distinct type and subscribes to its state
 * events. The slot's SpinState advances only when every icon reports the same state, and it then
 * raises the matching slot event that Reel listens to. While Started, LateUpdate wraps the icon
 * that has scrolled off the bottom back above the First icon, so the column loops. StopSpin asks
 * every icon to stop, and GetVisibleSlotIcons picks the icons resting on the three row positions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class Slot : MonoBehaviour
{
    public SlotIcon[] Icons;

    /// <summary>
    /// Pool of icon types; Awake removes each type as it is assigned, so no two icons in this slot
    /// share a type.
    /// </summary>
    private readonly List<int> _iconTypes = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 };

    public SpinState SpinState { get; private set; }

    public AudioSource SlotStartSound;
    public AudioSource SlotStopSound;

    public event Action OnStarting;

    public event Action OnStarted;

    public event Action OnStoping;

    public event Action OnStopped;

    private void Awake()
    {
        SpinState = SpinState.Stoped;

        foreach (var icon in Icons)
        {
            var randomIconTypeIndex = UnityEngine.Random.Range(0, _iconTypes.Count);

            icon.IconType = _iconTypes[randomIconTypeIndex];

            _iconTypes.RemoveAt(randomIconTypeIndex);

            icon.OnStarting += OnIconStarting;
            icon.OnStarted += OnIconStarted;
            icon.OnStoping += OnIconStoping;
            icon.OnStopped += OnIconStoped;
        }
    }

    private void OnIconStoped()
    {
        if (Icons.All(i => i.SpinState == SpinState.Stoped) && SpinState != SpinState.Stoped)
        {
            SpinState = SpinState.Stoped;
            if (OnStopped != null)
            {
                OnStopped();
            }
        }
    }

    private void OnIconStoping()
    {
        if (Icons.All(i => i.SpinState == SpinState.Stoping) && SpinState != SpinState.Stoping)
        {
            SpinState = SpinState.Stoping;
            if (OnStoping != null)
            {
                OnStoping();
            }
        }
    }

    private void OnIconStarted()
    {
        if (Icons.All(i => i.SpinState == SpinState.Started) && SpinState != SpinState.Started)
        {
            SpinState = SpinState.Started;
            if (OnStarted != null)
            {
                OnStarted();
            }
        }
    }

    private void OnIconStarting()
    {
        // The start sound plays once per spin, when the last icon enters Starting.
        if (Icons.All(i => i.SpinState == SpinState.Starting) && SpinState != SpinState.Starting)
        {
            SpinState = SpinState.Starting;
            SlotStartSound.Play();
            if (OnStarting != null)
            {
                OnStarting();
            }
        }
    }

    private void LateUpdate()
    {
        if (SpinState == SpinState.Started)
        {
            SlotIcon first = null;
            SlotIcon last = null;
            foreach (var icon in Icons)
            {
                // Wrapped icons are placed above the icon flagged First. An icon at world y of
                // -3.3 or lower has left the view.
                if (icon.First)
                {
                    first = icon;
                }

                if (icon.transform.position.y <= -3.3)
                {
                    last = icon;
                }
            }

            // For example, with First at y 2.0 and an icon at -3.35, that icon moves to 3.1 and
            // takes the First flag, keeping the 1.1 spacing.
            if (first != null && last != null)
            {
                last.First = true;
                first.First = false;

                var position = first.transform.position;
                position.y += 1.1f;

                last.transform.position = position;
            }
        }
    }

    public void StartSpin(float delay)
    {
        // Integer bounds give a speed from -8 to -11. One shared value keeps all icons in the
        // column at the same spacing.
        var speed = -UnityEngine.Random.Range(8, 12);

        foreach (SlotIcon icon in Icons)
        {
            icon.Speed = speed;
            icon.StartSpin(delay);
        }
    }

    public void StopSpin()
    {
        // Ignored unless Started, which also keeps the stop sound to one play per spin.
        if (SpinState != SpinState.Started)
        {
            return;
        }

        foreach (SlotIcon icon in Icons)
        {
            icon.StopSpin();
            
        }
        SlotStopSound.Play();
    }

    public SlotIcon[] GetVisibleSlotIcons()
    {
        // Matches icons within 0.05 of local y 1.1, 0 or -1.1 and orders them by descending y, so
        // the result runs top to bottom. While the column is scrolling it may hold fewer than
        // three.
        return Icons.Where(i => 
            Math.Abs(i.transform.localPosition.y - (-1.1f)) < 0.05 || 
            Math.Abs(i.transform.localPosition.y) < 0.05 || 
            Math.Abs(i.transform.localPosition.y - (1.1f)) < 0.05).OrderByDescending(i => i.transform.localPosition.y).ToArray();
    }
}
