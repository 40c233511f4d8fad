/*
 * Keeps a pool of events that are drawn at random without replacement. ResetEvents refills the
 * pool from TotalEvents, keeping only entries with ShouldUseEvent set.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EventLibary", menuName = "ScriptableObjects/EventLibary")]
public class SO_EventLibary : ScriptableObject
{
    public List<SO_Event> RemaigningEvents;
    public List<SO_Event> TotalEvents;

    public void SetupEvents()
    {
    }

    public void ResetEvents()
    {
        RemaigningEvents.Clear();
        foreach (var item in TotalEvents)
        {
            if (item.ShouldUseEvent == true)
                RemaigningEvents.Add(item);
        }
    }

    public SO_Event GetNextEvent()
    {
        // Random.Range on ints excludes the upper bound, so every index can be drawn. The pool
        // must be non-empty, since an empty one yields index 0 and the lookup throws.
        int randInt = Random.Range(0, RemaigningEvents.Count);
        SO_Event value = RemaigningEvents[randInt];
        RemaigningEvents.Remove(value);
        return value;
    }
}
