/*
 * Drives a row of slots as one reel. It subscribes to each slot's state events and moves its own
 * SpinState only once every slot has reached the same state; at those points it plays the spin
 * sound and raises OnSpinStarted or OnSpinStoped. StartSpin starts the slots with staggered delays
 * and draws an increasing stop time for each slot. Update then counts time only while the whole
 * reel is Started and stops each slot once its time has passed. GetLines reads the visible icons
 * of the first five slots and builds the paylines from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Reel : MonoBehaviour
{
    public Slot[] Slots;

    public AudioSource SpinnSound;

    public SpinState SpinState { get; private set; }
	
    /// <summary>
    /// Stop time for each slot, in seconds, counted from the moment the whole reel reaches Started;
    /// StartSpin fills it and Update reads it.
    /// </summary>
    private float[] SlotSpinTime { get; set; }

    private float SpinTime { get; set; }

    public event Action OnSpinStarted;

    public event Action OnSpinStoped;

    public void Start()
    {
        foreach (Slot slot in Slots)
        {
            slot.OnStopped += OnSlotStopped;
            slot.OnStarted += OnSlotStarted;
            slot.OnStarting += OnSlotStarting;
            slot.OnStoping += OnSlotStoping;
        }

        // Sized here from Slots, so StartSpin and Update rely on Start having run first.
        SlotSpinTime = new float[Slots.Length];
    }

    private void OnSlotStoping()
    {
        if (Slots.All(s => s.SpinState == SpinState.Stoping) && SpinState != SpinState.Stoping)
        {
            SpinState = SpinState.Stoping;
        }
    }

    private void OnSlotStarting()
    {
        if (Slots.All(s => s.SpinState == SpinState.Starting) && SpinState != SpinState.Starting)
        {
            SpinState = SpinState.Starting;
        }
    }

    private void OnSlotStarted()
    {
        // Checking the reel's own state keeps the sound and the event to a single fire per spin,
        // even if slots report again.
        if (Slots.All(s => s.SpinState == SpinState.Started) && SpinState != SpinState.Started)
        {
            SpinState = SpinState.Started;
            SpinnSound.Play();
            if (OnSpinStarted != null)
            {
                OnSpinStarted();
            }
        }
    }

    private void OnSlotStopped()
    {
        if (Slots.All(s => s.SpinState == SpinState.Stoped) && SpinState != SpinState.Stoped)
        {
            SpinState = SpinState.Stoped;
            SpinnSound.Stop();
            if (OnSpinStoped != null)
            {
                OnSpinStoped();
            }
        }
    }

    /// <summary>
    /// Each visible array is ordered top to bottom, so index 0 is the top row, 1 the middle and 2
    /// the bottom. This needs at least five slots with three visible icons each.
    /// </summary>
    public List<List<SlotIcon>> GetLines()
    {
        var lines = new List<List<SlotIcon>>();

        var firstSlotIcons = Slots[0].GetVisibleSlotIcons();
        var secondSlotIcons = Slots[1].GetVisibleSlotIcons();
        var thirdSlotIcons = Slots[2].GetVisibleSlotIcons();
        var fourthSlotIcons = Slots[3].GetVisibleSlotIcons();
        var fivethSlotIcons = Slots[4].GetVisibleSlotIcons();

        lines.Add(new List<SlotIcon>() { firstSlotIcons[1], secondSlotIcons[1], thirdSlotIcons[1], fourthSlotIcons[1], fivethSlotIcons[1] });
        lines.Add(new List<SlotIcon>() { firstSlotIcons[0], secondSlotIcons[0], thirdSlotIcons[0], fourthSlotIcons[0], fivethSlotIcons[0] });
        lines.Add(new List<SlotIcon>() { firstSlotIcons[2], secondSlotIcons[2], thirdSlotIcons[2], fourthSlotIcons[2], fivethSlotIcons[2] });
        
        // Shaped lines. This one runs top, top, middle, top, top, and the next is its mirror on
        // the bottom row.
        lines.Add(new List<SlotIcon>() { firstSlotIcons[0], secondSlotIcons[0], thirdSlotIcons[1], fourthSlotIcons[0], fivethSlotIcons[0] });
        lines.Add(new List<SlotIcon>() { firstSlotIcons[2], secondSlotIcons[2], thirdSlotIcons[1], fourthSlotIcons[2], fivethSlotIcons[2] });
        // V shape: top, middle, bottom, middle, top; the next line inverts it.
        lines.Add(new List<SlotIcon>() { firstSlotIcons[0], secondSlotIcons[1], thirdSlotIcons[2], fourthSlotIcons[1], fivethSlotIcons[0] });

        lines.Add(new List<SlotIcon>() { firstSlotIcons[2], secondSlotIcons[1], thirdSlotIcons[0], fourthSlotIcons[1], fivethSlotIcons[2] });
        lines.Add(new List<SlotIcon>() { firstSlotIcons[1], secondSlotIcons[0], thirdSlotIcons[0], fourthSlotIcons[0], fivethSlotIcons[1] });
        lines.Add(new List<SlotIcon>() { firstSlotIcons[1], secondSlotIcons[2], thirdSlotIcons[2], fourthSlotIcons[2], fivethSlotIcons[1] });

        return lines;
    }

    public void StartSpin()
    {
        if (SpinState != SpinState.Stoped)
        {
            return;
        }

        SpinTime = 0;

        var slotSpinStartDelay = 0f;

        for (var i = 0; i < SlotSpinTime.Length; i++)
        {
            // Integer bounds make the first stop time 2 or 3 seconds. Each later slot adds 0.5 to
            // 1.5 seconds, so slots stop left to right, for example at 3, 3.8 and 5.1.
            if (i > 0)
            {
                SlotSpinTime[i] = SlotSpinTime[i-1] + UnityEngine.Random.Range(0.5f, 1.5f);
            }
            else
            {
                SlotSpinTime[i] = UnityEngine.Random.Range(2, 4);
            }
            
            // Start delays grow by 0.2 s per slot (0, 0.2, 0.4 ...), so the slots begin one after
            // another.
            Slots[i].StartSpin(slotSpinStartDelay);
            slotSpinStartDelay += 0.2f;
        }
    }

    private void Update()
    {
        // The timer runs only once every slot is Started, so stop times count from the last slot's
        // start. The per-slot state check keeps StopSpin from being called again on later frames.
        if (SpinState == SpinState.Started)
        {
            SpinTime += Time.deltaTime;

            if (SpinTime >= SlotSpinTime[0] && Slots[0].SpinState == SpinState.Started)
            {
                Slots[0].StopSpin();
            }

            if (SpinTime >= SlotSpinTime[1] && Slots[1].SpinState == SpinState.Started)
            {
                Slots[1].StopSpin();
            }

            if (SpinTime >= SlotSpinTime[2] && Slots[2].SpinState == SpinState.Started)
            {
                Slots[2].StopSpin();
            }

            if (SpinTime >= SlotSpinTime[3] && Slots[3].SpinState == SpinState.Started)
            {
                Slots[3].StopSpin();
            }

            if (SpinTime >= SlotSpinTime[4] && Slots[4].SpinState == SpinState.Started)
            {
                Slots[4].StopSpin();
            }
        }
    }
}
