/*
 * Tests the event library and the wobbler on their own. ResetEvents fills the remaining pool from
 * the total list, leaving out events marked unused, and each draw removes what it returns. The
 * wobble test adds a one-object scene to the engine and steps it by hand.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The parts the jobs rest on: the event pool and the scale wobble.</summary>
public class PartTests
{
    [Fact]
    public void EventPoolKeepsOnlyUsedEventsAndDrawsEachOnceUntilTheNextReset()
    {
        var library = ScriptableObject.CreateInstance<SO_EventLibary>();
        library.RemaigningEvents = new List<SO_Event>();
        library.TotalEvents = new List<SO_Event>();
        for (int i = 0; i < 3; i++)
            library.TotalEvents.Add(ScriptableObject.CreateInstance<SO_Event>());
        // With the middle event left out, two draws empty the pool.
        library.TotalEvents[1].ShouldUseEvent = false;

        library.ResetEvents();
        var drawn = new HashSet<SO_Event> { library.GetNextEvent(), library.GetNextEvent() };
        Assert.Equal(new HashSet<SO_Event> { library.TotalEvents[0], library.TotalEvents[2] }, drawn);
        Assert.Empty(library.RemaigningEvents);

        library.ResetEvents();
        Assert.Equal(2, library.RemaigningEvents.Count);
    }

    [Fact]
    public void WobbleScalesUpToStartPlusVectorTimesPowerAndStopRestoresTheStartScale()
    {
        ObjectWobbler wobbler = null;
        Engine.AddScene("Wobble", () => wobbler = new GameObject("Wobbler").AddComponent<ObjectWobbler>());
        Engine.Load("Wobble");
        var data = ScriptableObject.CreateInstance<ScaleWobbleData>();
        data.myWobblePower = 0.5f;

        wobbler.BeginWobble(data);
        // Six frames make 0.1 s. With power 0.5, the y scale reaches 1.5 to two decimals.
        for (int i = 0; i < 6; i++)
            Engine.Step(1 / 60f);
        Assert.Equal(1.5f, wobbler.transform.localScale.y, 2);

        wobbler.StopWobling();
        Assert.Equal(Vector3.one, wobbler.transform.localScale);
    }
}
