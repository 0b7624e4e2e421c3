/*
 * Exercises EventManager as a single hub that routes event codes to MonoBase listeners. Each test
 * creates the hub first, then listeners that call Init before RegisterEvent. Each delivery is
 * recorded in a shared log as name:code=args. The tests cover delivery order, duplicate and
 * removed registrations, destroyed listeners and the refusal of a second hub.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EventBusTests : SceneTest
{
    private class Listener : MonoBase
    {
        public List<string> log;

        public void Listen(params string[] codes)
        {
            Init();
            RegisterEvent(codes);
        }

        public override void Execute(string eventcode, object args)
        {
            // A null args prints as nothing, so a send without args logs as a:hit=.
            log.Add(name + ":" + eventcode + "=" + args);
        }
    }

    private readonly List<string> log = new List<string>();

    private EventManager MakeHub(string name)
    {
        var hub = new GameObject(name).AddComponent<EventManager>();
        hub.Init();
        return hub;
    }

    private Listener MakeListener(string name)
    {
        var listener = new GameObject(name).AddComponent<Listener>();
        listener.log = log;
        return listener;
    }

    [Fact]
    public void SendEventReachesListenersInRegistrationOrder()
    {
        MakeHub("hub");
        var a = MakeListener("a");
        var b = MakeListener("b");
        // b registers first, so b is called first even though a sends.
        b.Listen("hit");
        a.Listen("hit", "heal");

        a.SendEvent("hit", 3);
        // A code with no listeners is dropped without logging.
        a.SendEvent("nobody");

        Assert.Equal(new[] { "b:hit=3", "a:hit=3" }, log);
    }

    [Fact]
    public void SecondRegistrationIsRefusedAndItsDestroyLeavesOthersSubscribed()
    {
        MakeHub("hub");
        var a = MakeListener("a");
        var b = MakeListener("b");
        var errors = new StringWriter();
        var standardError = Console.Error;
        // Console.Error is captured so that the refusal message can be checked, and it is restored
        // in finally even if Listen throws.
        Console.SetError(errors);
        try
        {
            a.Listen("hit", "hit");
        }
        finally
        {
            Console.SetError(standardError);
        }
        b.Listen("hit");
        a.SendEvent("hit");
        Assert.Contains("hit", errors.ToString());
        // a is called once, so only the repeated registration was refused.
        Assert.Equal(new[] { "a:hit=", "b:hit=" }, log);

        log.Clear();
        UnityEngine.Object.Destroy(a.gameObject);
        b.SendEvent("hit");
        Assert.Equal(new[] { "b:hit=" }, log);
    }

    [Fact]
    public void RemovedAndDestroyedListenersGetNothing()
    {
        var hub = MakeHub("hub");
        var a = MakeListener("a");
        var b = MakeListener("b");
        a.Listen("hit");
        b.Listen("hit");

        hub.RemoveEvent("hit", a);
        a.SendEvent("hit");
        // Only b's component is destroyed; the send after it reaches no one.
        UnityEngine.Object.Destroy(b);
        a.SendEvent("hit");

        Assert.Equal(new[] { "b:hit=" }, log);
    }

    [Fact]
    public void SecondHubDestroysItsOwnComponent()
    {
        var first = MakeHub("first");
        var second = MakeHub("second");

        Assert.Same(first, EventManager.Instance);
        // The second hub removes its own EventManager component, and the first stays Instance.
        Assert.Null(second.gameObject.GetComponent<EventManager>());
    }
}
