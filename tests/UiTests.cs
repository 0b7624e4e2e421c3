/*
 * Tests ExtentedButtonPack, a pooled pop-up of labelled buttons placed beside an item, and a
 * tooltip split between ToolTipSetting on that item and TooltipAppearance on a separate root. Both
 * use the item GameObject built in the constructor. Both hide when the mouse is pressed or when
 * the item goes inactive or is destroyed, which is checked one Engine.Step later. Button tests
 * read the pack's ButtonPack child. Tooltip tests read the Tip text, whose active state counts as
 * shown, and its VisualText child, whose alpha carries the fade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiTests : SceneTest
{
    private readonly List<string> log = new List<string>();
    private readonly GameObject item;

    public UiTests()
    {
        item = new GameObject("item", typeof(RectTransform));
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// The pack needs a child named ButtonPack to hold the buttons and a prefab whose Text child
    /// carries the label; the item is 200x50 at (500, 300), with no scaled canvas above it.
    /// </summary>
    private ExtentedButtonPack MakePack()
    {
        var popup = new GameObject("popup");
        Child(popup, "ButtonPack");
        var prefab = new GameObject("button", typeof(EventTriggerScriptable));
        Child(prefab, "label", typeof(Text));
        var pack = popup.AddComponent<ExtentedButtonPack>();
        pack.buttonPrefab = prefab;
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 50);
        item.transform.position = new Vector3(500, 300, 0);
        return pack;
    }

    private void Show(ExtentedButtonPack pack, params string[] labels)
    {
        var actions = new List<Action>();
        foreach (var label in labels)
        {
            // Each lambda captures its own label because a foreach variable is fresh per
            // iteration; a null label gives a null action, which makes a button that only hides
            // the pack.
            actions.Add(label == null ? null : () => log.Add(label));
        }
        // Labels and actions are parallel lists matched by index.
        pack.ShowButton(new List<string>(labels), actions, item.transform);
    }

    private static Transform Buttons(ExtentedButtonPack pack)
    {
        return pack.transform.Find("ButtonPack");
    }

    private static void Press()
    {
        Input.PressMouseButton(0);
        // One step lets the per-frame check see the press.
        Engine.Step(0.02f);
    }

    [Fact]
    public void ShowButtonPlacesLabelledButtonsAndAClickRunsItsActionAndHides()
    {
        var pack = MakePack();
        Show(pack, "Use", "Drop");

        // 600 is the item's x plus half its width of 200, so the pack opens at the item's right
        // edge, level with the item.
        Assert.Equal(600, pack.transform.position.x);
        Assert.Equal(300, pack.transform.position.y);
        Assert.Equal(2, Buttons(pack).childCount);
        Assert.Equal("Drop", Buttons(pack).GetChild(1).GetComponentInChildren<Text>().text);

        Buttons(pack).GetChild(1).GetComponent<EventTriggerScriptable>().OnPointerClick(new PointerEventData());
        Assert.Equal(new[] { "Drop" }, log);
        // A click hides the ButtonPack child, not the pack's own GameObject.
        Assert.False(Buttons(pack).gameObject.activeSelf);
    }

    [Fact]
    public void ButtonsArePooledAndANullActionOnlyHides()
    {
        var pack = MakePack();
        Show(pack, "a", "b", "c");
        var first = Buttons(pack).GetChild(0);
        Show(pack, "d");
        // Showing fewer labels deactivates the surplus buttons rather than destroying them.
        Assert.False(Buttons(pack).GetChild(1).gameObject.activeSelf);
        Show(pack, "e", "f", "g", null);

        // Four labels after a peak of three adds only one button, and the first instance is kept.
        Assert.Equal(4, Buttons(pack).childCount);
        Assert.Same(first, Buttons(pack).GetChild(0));
        Assert.True(Buttons(pack).GetChild(2).gameObject.activeSelf);
        Assert.Equal("g", Buttons(pack).GetChild(2).GetComponentInChildren<Text>().text);
        Buttons(pack).GetChild(3).GetComponent<EventTriggerScriptable>().OnPointerClick(new PointerEventData());
        Assert.Empty(log);
        Assert.False(Buttons(pack).gameObject.activeSelf);
    }

    [Fact]
    public void PressHidesThePackUnlessOverAButton()
    {
        var pack = MakePack();
        Show(pack, "a");
        var button = Buttons(pack).GetChild(0).GetComponent<EventTriggerScriptable>();

        // While the pointer is over a button, the press is ignored.
        button.OnPointerEnter(new PointerEventData());
        Press();
        Assert.True(Buttons(pack).gameObject.activeSelf);
        button.OnPointerExit(new PointerEventData());
        Press();
        Assert.False(Buttons(pack).gameObject.activeSelf);
    }

    [Fact]
    public void HoveredItemGoingInactiveOrDestroyedHidesThePack()
    {
        var pack = MakePack();
        Show(pack, "a");

        item.SetActive(false);
        Engine.Step(0.02f);

        Assert.False(Buttons(pack).gameObject.activeSelf);

        item.SetActive(true);
        Show(pack, "a");
        UnityEngine.Object.Destroy(item);
        Engine.Step(0.02f);

        Assert.False(Buttons(pack).gameObject.activeSelf);
    }

    private ToolTipSetting setting;
    private TooltipAppearance tooltip;
    private Text sizeText;
    private Text visualText;

    private void MakeTooltip(string tip)
    {
        var root = new GameObject("tooltip");
        var tipObject = Child(root, "Tip", typeof(RectTransform), typeof(Text));
        sizeText = tipObject.GetComponent<Text>();
        visualText = Child(tipObject, "VisualText", typeof(Text)).GetComponent<Text>();
        tooltip = root.AddComponent<TooltipAppearance>();
        setting = item.AddComponent<ToolTipSetting>();
        setting.Tip = tip;
        // One step lets the new components start before the tests use them.
        Engine.Step(0.02f);
    }

    private void Enter(float mouseX, float mouseY)
    {
        Input.mousePosition = new Vector3(mouseX, mouseY, 0);
        ((IPointerEnterHandler)setting).OnPointerEnter(new PointerEventData());
    }

    private bool TipShown
    {
        get { return sizeText.gameObject.activeSelf; }
    }

    [Fact]
    public void PointerEnterShowsTheTipFadingInAtTheMouseAndExitHidesIt()
    {
        MakeTooltip("Sword");
        Enter(100, 900);

        Assert.True(TipShown);
        Assert.Equal("Sword", sizeText.text);
        Assert.Equal("Sword", visualText.text);
        Assert.Equal(0, visualText.color.a);
        // The fade is partly done at 0.15 s and complete by 0.31 s.
        Engine.Step(0.15f);
        Assert.InRange(visualText.color.a, 0.5f, 0.9f);
        Engine.Step(0.16f);
        Assert.Equal(1, visualText.color.a);
        // The tip sits 2 units right of and 1 unit below the mouse at (100, 900).
        Assert.Equal(102, tooltip.transform.position.x);
        Assert.Equal(899, tooltip.transform.position.y);

        ((IPointerExitHandler)setting).OnPointerExit(new PointerEventData());
        Assert.False(TipShown);
    }

    [Fact]
    public void PivotFacesTheScreenCentreInEachQuadrant()
    {
        MakeTooltip("Sword");
        var pivot = sizeText.GetComponent<RectTransform>();
        // In each quadrant the pivot is the corner nearest the mouse, so the tip opens toward the
        // screen centre, offset 2 in x and 1 in y toward it.
        var cases = new[]
        {
            new { x = 100f, y = 100f, pivotX = 0f, pivotY = 0f, atX = 102f, atY = 101f },
            new { x = 1800f, y = 100f, pivotX = 1f, pivotY = 0f, atX = 1798f, atY = 101f },
            new { x = 100f, y = 1000f, pivotX = 0f, pivotY = 1f, atX = 102f, atY = 999f },
            new { x = 1800f, y = 1000f, pivotX = 1f, pivotY = 1f, atX = 1798f, atY = 999f },
        };
        foreach (var c in cases)
        {
            Enter(c.x, c.y);
            Assert.Equal((c.pivotX, c.pivotY), (pivot.pivot.x, pivot.pivot.y));
            Assert.Equal((c.atX, c.atY), (tooltip.transform.position.x, tooltip.transform.position.y));
        }
    }

    [Fact]
    public void ChangedTipUpdatesInPlaceAndAnEmptyTipShowsNothing()
    {
        MakeTooltip("Sword");
        Enter(100, 100);
        Engine.Step(0.5f);
        setting.Tip = "Shield";
        // A changed Tip is picked up on the next step without hiding the tip or restarting the
        // fade.
        Engine.Step(0.02f);
        Assert.Equal("Shield", sizeText.text);
        Assert.Equal("Shield", visualText.text);
        Assert.Equal(1, visualText.color.a);

        setting.Hide();
        // With an empty tip, pointer enter leaves the tip hidden.
        setting.Tip = "";
        Enter(100, 100);
        Assert.False(TipShown);
    }

    [Fact]
    public void PressOrHoveredItemGoingInactiveOrDestroyedHidesTheTip()
    {
        MakeTooltip("Sword");
        Enter(100, 100);
        // Press steps once, and the tip is already hidden after that one step.
        Press();
        Assert.False(TipShown);

        Enter(100, 100);
        item.SetActive(false);
        Engine.Step(0.02f);
        Assert.False(TipShown);

        item.SetActive(true);
        Enter(100, 100);
        UnityEngine.Object.Destroy(item);
        Engine.Step(0.02f);
        Assert.False(TipShown);
    }
}
