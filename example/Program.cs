/*
 * Builds a small UI scene in code under a 1920 by 1080 canvas. It then runs the game's components
 * one after another: the event bus, camera shake, a tooltip, a popup of action buttons and the
 * animation helpers, printing what each leaves behind. Every object goes through Item, which puts
 * it under the canvas unless given another parent, and places it by world position. Time moves
 * only inside Play, which steps the engine in 0.02 s frames. Start, Update, coroutines and tweens
 * therefore run only there, and all lines between two Play calls happen at the same instant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The example's own listener: registers two codes when it wakes and prints what it gets.
/// </summary>
public class Announcer : MonoBase
{
    private void Awake()
    {
        Init();
        RegisterEvent("Hit", "Heal");
    }

    public override void Execute(string eventcode, object args)
    {
        Console.WriteLine("  announcer got " + eventcode + " with " + args);
    }
}

/// <summary>
/// Does the engine's part: builds in code what a scene would hold, then plays frames, pointer
/// events and mouse presses, and prints what each job did.
/// </summary>
public static class Program
{
    private static GameObject canvas;

    public static void Main()
    {
        // The canvas is a root, so its position is its localPosition. With scale 1, a child's
        // localPosition is its world position minus (960, 540).
        canvas = new GameObject("Canvas", typeof(RectTransform), typeof(CanvasScaler));
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        canvas.transform.position = new Vector3(960, 540, 0);
        var anim = new GameObject("AnimationBase").AddComponent<AnimationBase>();
        // Created and given Init before the Announcer exists. AddComponent runs Awake at once, and
        // the Announcer's Awake registers its codes.
        new GameObject("EventManager").AddComponent<EventManager>().Init();
        var announcer = new GameObject("Announcer").AddComponent<Announcer>();
        var camera = new GameObject("Camera", typeof(Animator), typeof(CameraControl)).GetComponent<Animator>();

        var tooltip = Item("Tooltip", 0, 0, 0, 0);
        var tip = Item("Tip", 300, 60, 0, 0, tooltip);
        tip.gameObject.AddComponent<Text>();
        var visualText = Item("VisualText", 300, 60, 0, 0, tip).gameObject.AddComponent<Text>();
        // Added only after Tip and VisualText exist. AddComponent runs Awake immediately, so
        // anything that Awake looks up under Tooltip is already in place.
        tooltip.gameObject.AddComponent<TooltipAppearance>();
        var sword = Item("Sword", 100, 100, 300, 800).gameObject.AddComponent<ToolTipSetting>();
        sword.Tip = "A sharp sword";

        var popup = Item("ButtonPopup", 0, 0, 0, 0);
        var buttonPack = Item("ButtonPack", 0, 0, 0, 0, popup);
        // Not parented, so the prefab is a root outside the canvas. Its EventTriggerScriptable is
        // added in the constructor, so that Awake runs before Label exists.
        var prefab = new GameObject("ButtonPrefab", typeof(RectTransform), typeof(EventTriggerScriptable));
        Item("Label", 160, 40, 0, 0, prefab.transform).gameObject.AddComponent<Text>();
        // buttonPrefab is set after AddComponent returns, so the pack's Awake ran without it.
        popup.gameObject.AddComponent<ExtentedButtonPack>().buttonPrefab = prefab;
        var potion = Item("Potion", 200, 80, 500, 300);
        // About one frame, enough for Start to run once on each enabled behaviour of an active
        // object.
        Play(0.02f);

        Console.WriteLine("Event bus:");
        announcer.SendEvent("Hit", 10);
        announcer.SendEvent("Heal", 5);
        // No component registered this code; the Announcer registered only Hit and Heal.
        announcer.SendEvent("Nobody listens");

        Console.WriteLine("Camera shake:");
        CameraControl.Shake();
        // First throws InvalidOperationException when none of the three triggers is set, instead
        // of printing nothing.
        Console.WriteLine("  trigger set: " + new[] { "Shake1", "Shake2", "Shake3" }.First(camera.GetBool));

        Console.WriteLine("Tooltip:");
        // The mouse is put on the sword's world position, (300, 800), before the enter event is
        // sent by hand.
        Input.mousePosition = new Vector3(300, 800, 0);
        ((IPointerEnterHandler)sword).OnPointerEnter(new PointerEventData());
        Console.WriteLine("  shown: " + visualText.text + ", alpha " + visualText.color.a + ", at " + Show(tooltip.position) + ", pivot " + Show(tip.GetComponent<RectTransform>().pivot));
        Play(0.3f);
        Console.WriteLine("  after 0.3 s: alpha " + visualText.color.a);
        ((IPointerExitHandler)sword).OnPointerExit(new PointerEventData());
        Console.WriteLine("  after pointer exit, shown: " + tip.gameObject.activeSelf);

        Console.WriteLine("Action buttons:");
        var actions = new List<Action> { () => Console.WriteLine("  clicked Use"), () => Console.WriteLine("  clicked Drop") };
        ExtentedButtonPack.Instance.ShowButton(new List<string> { "Use", "Drop" }, actions, potion);
        // Lazy: the labels are read only when string.Join runs on the next line, after ShowButton
        // has built the buttons.
        var labels = Enumerable.Range(0, buttonPack.childCount).Select(i => buttonPack.GetChild(i).GetComponentInChildren<Text>().text);
        Console.WriteLine("  shown at " + Show(popup.position) + " with buttons " + string.Join(", ", labels));
        // Index 1 is the second child of ButtonPack, whose label is printed second above.
        var drop = buttonPack.GetChild(1).GetComponent<EventTriggerScriptable>();
        drop.OnPointerEnter(new PointerEventData());
        // The press is queued. GetMouseButtonDown(0) sees it only during the next Step, which Play
        // runs, and it is gone the frame after.
        Input.PressMouseButton(0);
        Play(0.02f);
        drop.OnPointerClick(new PointerEventData());
        Console.WriteLine("  after the click, shown: " + buttonPack.gameObject.activeSelf);

        Console.WriteLine("Flicker:");
        var flash = Item("Flash", 50, 50, 100, 100).gameObject.AddComponent<Image>();
        anim.ObjectFlicker(new[] { flash }, false, () => Console.WriteLine("  flicker done, image enabled: " + flash.enabled));
        Play(0.3f);

        Console.WriteLine("Honeycomb:");
        var core = Item("Core", 200, 200, 960, 540);
        // All six shapes start at the core's position, (960, 540).
        var shapes = Enumerable.Range(0, 6).Select(i => (Transform)Item("Shape" + i, 200, 200, 960, 540)).ToList();
        anim.HoneyCombShapeExpandAnim(core, shapes, 0.3f, 0.1f, 1, true, 10, () => Console.WriteLine("  expanded: " + string.Join(" ", shapes.Select(shape => Show(shape.position)))));
        Play(1);
        anim.HoneyCombShapeFoldAnim(core, shapes, 0.3f, 0.1f, true, () => Console.WriteLine("  folded: " + string.Join(" ", shapes.Select(shape => Show(shape.position)))));
        Play(1);

        Console.WriteLine("Slide:");
        var panel = Item("Panel", 400, 300, 960, 540);
        anim.SlideInOrOut(AnimationBase.SlideType.Left, true, panel, 0.4f, () => Console.WriteLine("  slid out left: from (960, 540) to " + Show(panel.position)));
        Play(0.5f);
        anim.SlideInOrOut_CameraOverlay(AnimationBase.SlideType.Up, false, panel, 0.4f, () => Console.WriteLine("  slid in under the top: local " + Show(panel.localPosition)));
        Play(0.5f);

        Console.WriteLine("List expand:");
        var menu = Item("Menu", 200, 60, 1500, 900);
        var entries = Enumerable.Range(0, 3).Select(i => (Transform)Item("Entry" + i, 200, 50, 0, 0)).ToList();
        anim.ListExpand(menu, entries, 0.3f, true, () => Console.WriteLine("  expanded below " + Show(menu.position) + ": " + string.Join(" ", entries.Select(entry => Show(entry.position)))), 5);
        Play(0.5f);

        Console.WriteLine("Typing:");
        var line = Item("Line", 600, 40, 960, 100).gameObject.AddComponent<Text>();
        anim.TypeString(line, "Hello <color=red>hero</color>!", 20, () => Console.WriteLine("  typing done: " + anim.IsFinishedTyping(line)));
        // Prints the text at each 0.05 s step until the typing reports finished. Nothing else ends
        // the loop.
        while (!anim.IsFinishedTyping(line))
        {
            Console.WriteLine("  " + line.text);
            Play(0.05f);
        }
    }

    /// <summary>
    /// A UI item under parent, or under the canvas, at a world position.
    /// </summary>
    private static Transform Item(string name, float width, float height, float x, float y, Transform parent = null)
    {
        var item = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
        // The canvas is used only when no parent is passed.
        item.SetParent(parent ?? canvas.transform);
        item.sizeDelta = new Vector2(width, height);
        // Set after SetParent, so x and y are world coordinates converted through the parent. For
        // example, the sword at (300, 800) under the canvas at (960, 540), scale 1, gets
        // localPosition (-660, 260).
        item.position = new Vector3(x, y, 0);
        return item;
    }

    /// <summary>
    /// Plays 0.02 s frames until the given time has passed.
    /// </summary>
    private static void Play(float seconds)
    {
        // Steps until Time.time reaches the start plus seconds, so 0.3 s is about 15 frames. Float
        // rounding in the sum can add one frame.
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            Engine.Step(0.02f);
        }
    }

    /// <summary>
    /// A Vector3 argument converts to Vector2 implicitly, dropping z. Both coordinates are rounded
    /// to one decimal.
    /// </summary>
    private static string Show(Vector2 v)
    {
        return "(" + Math.Round(v.x, 1) + ", " + Math.Round(v.y, 1) + ")";
    }
}
