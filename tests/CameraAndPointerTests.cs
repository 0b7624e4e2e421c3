/*
 * Checks that CameraControl.Shake sets one shake trigger on the camera that woke most recently. It
 * also checks that EventTriggerScriptable forwards pointer events to actions stored through its
 * setters, and that interactability gates both the events and the setters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CameraAndPointerTests : SceneTest
{
    private static readonly string[] ShakeTriggers = { "Shake1", "Shake2", "Shake3" };

    [Fact]
    public void ShakeSetsOneTriggerOnTheCameraThatWokeLast()
    {
        var first = new GameObject("first", typeof(Animator));
        first.AddComponent<CameraControl>();
        var last = new GameObject("last", typeof(Animator));
        last.AddComponent<CameraControl>();

        CameraControl.Shake();

        // Assert.Single with a predicate requires exactly one of the three triggers to be set on
        // the last camera.
        Assert.Single(ShakeTriggers, trigger => last.GetComponent<Animator>().GetBool(trigger));
        // The earlier camera gets none.
        Assert.DoesNotContain(ShakeTriggers, trigger => first.GetComponent<Animator>().GetBool(trigger));
    }

    private readonly List<string> log = new List<string>();

    private EventTriggerScriptable MakeTrigger(string tag)
    {
        var trigger = new GameObject("button").AddComponent<EventTriggerScriptable>();
        trigger.SetEnterAction(() => log.Add(tag + "enter"));
        trigger.SetExitAction(() => log.Add(tag + "exit"));
        trigger.SetClickAction(() => log.Add(tag + "click"));
        trigger.SetPointerDownAction(() => log.Add(tag + "down"));
        return trigger;
    }

    private static void PlayAll(EventTriggerScriptable trigger)
    {
        // The stored actions take no arguments, so one event data object serves all four calls.
        var data = new PointerEventData();
        trigger.OnPointerEnter(data);
        trigger.OnPointerDown(data);
        trigger.OnPointerClick(data);
        trigger.OnPointerExit(data);
    }

    [Fact]
    public void PointerEventsRunTheStoredActions()
    {
        PlayAll(MakeTrigger(""));

        Assert.Equal(new[] { "enter", "down", "click", "exit" }, log);
    }

    [Fact]
    public void NotInteractableIgnoresEventsAndDropsActionsAndNullKeepsTheOld()
    {
        var trigger = MakeTrigger("old ");
        // While the trigger is not interactable, both the events and this new click action are
        // dropped; after re-enabling, the old click action still runs.
        trigger.SetInteractable(false);
        trigger.SetClickAction(() => log.Add("new click"));
        PlayAll(trigger);
        Assert.Empty(log);

        trigger.SetInteractable(true);
        // Null keeps the previous enter action rather than clearing it.
        trigger.SetEnterAction(null);
        trigger.OnPointerEnter(new PointerEventData());
        trigger.OnPointerClick(new PointerEventData());
        Assert.Equal(new[] { "old enter", "old click" }, log);
    }
}
