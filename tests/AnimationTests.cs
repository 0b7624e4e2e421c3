/*
 * Drives AnimationBase through a stepped test scene and checks its coroutine-based effects:
 * external coroutines, flicker, honeycomb expand and fold, slides, list expansion and typewriter
 * text. Each test builds RectTransforms under a half-scale 1920x1080 canvas and starts animations
 * on the shared component. It then advances time with Run or Engine.Step and asserts positions,
 * visibility, colours, text and the order in which completion actions append to the shared log.
 * Because the canvas scale is 0.5, most expected world offsets are half the sizes written in
 * sizeDelta.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimationTests : SceneTest
{
    /// <summary>
    /// Completion actions and coroutine steps append here, so a test can assert both whether and in
    /// which order they ran.
    /// </summary>
    private readonly List<string> log = new List<string>();
    private readonly GameObject canvas;
    private readonly AnimationBase anim;

    public AnimationTests()
    {
        canvas = new GameObject("canvas", typeof(RectTransform), typeof(CanvasScaler));
        // This half scale is why the expected positions below multiply sizes and gaps by 0.5.
        canvas.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        anim = new GameObject("animation").AddComponent<AnimationBase>();
    }

    private RectTransform Item(string name, float width, float height, float x = 0, float y = 0)
    {
        // Parented under the canvas, so sizeDelta is in canvas units while position is in world
        // units at half that scale.
        var item = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
        item.SetParent(canvas.transform);
        item.sizeDelta = new Vector2(width, height);
        item.position = new Vector3(x, y, 0);
        return item;
    }

    /// <summary>
    /// Steps 0.01 s frames until the given time has passed.
    /// </summary>
    private static void Run(float seconds)
    {
        // Loops on Time.time rather than counting steps, so it can overshoot by up to one 0.01 s
        // step; Run(0.1f) takes about ten steps.
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            Engine.Step(0.01f);
        }
    }

    private static void AssertAt(float x, float y, Transform transform)
    {
        // Two decimal places of tolerance absorb float error in the computed positions.
        Assert.Equal(x, transform.position.x, 2);
        Assert.Equal(y, transform.position.y, 2);
    }

    [Fact]
    public void StartExternalCoroutineRunsTheCallersCoroutineOnTheSingleton()
    {
        Assert.Same(anim, AnimationBase.Instance);
        anim.StartExternalCoroutine(Steps());
        // The first entry is there before any step, so the coroutine runs up to its first yield
        // inside StartExternalCoroutine.
        Assert.Equal(new[] { "first" }, log);
        Run(0.1f);
        Assert.Equal(new[] { "first", "second" }, log);
    }

    private IEnumerator Steps()
    {
        log.Add("first");
        yield return new WaitForSeconds(0.05f);
        log.Add("second");
    }

    [Fact]
    public void FlickerTogglesThenEndsAsAskedAndCallsTheAction()
    {
        var image = Item("image", 10, 10).gameObject.AddComponent<Image>();
        var text = Item("text", 10, 10).gameObject.AddComponent<Text>();
        var shown = Item("shown", 10, 10).gameObject;
        // The bool is the visibility each target is left with when the flicker ends: the image
        // ends hidden, while the text and the GameObject end shown.
        anim.ObjectFlicker(new[] { image }, false, () => log.Add("images"));
        anim.ObjectFlicker(new[] { text }, true, () => log.Add("texts"));
        anim.ObjectFlicker(new[] { shown }, true, () => log.Add("objects"));
        Assert.False(image.enabled || text.enabled || shown.activeSelf);

        Run(0.01f);
        Assert.True(shown.activeSelf);
        Run(0.02f);
        Assert.True(image.enabled && text.enabled);
        Run(0.3f);
        Assert.False(image.enabled);
        Assert.True(text.enabled && shown.activeSelf);
        // The order objects, images, texts is the order in which the flickers finished, not the
        // order in which they were started.
        Assert.Equal(new[] { "objects", "images", "texts" }, log);
    }

    private List<Transform> Shapes(int count)
    {
        // Every shape starts at (50, 50), away from the core, so a passing position check means
        // the animation moved it.
        return Enumerable.Range(0, count).Select(i => (Transform)Item("shape" + i, 100, 100, 50, 50)).ToList();
    }

    [Fact]
    public void HoneycombExpandsOneShapeAtATimeGrowingThemAndFoldBringsThemBack()
    {
        var core = Item("core", 200, 200, 960, 540);
        var shapes = Shapes(2);
        // Pointy spacing for a 200-high core: 200/2/2*1.73205 = 86.6025, doubled is 173.205, plus
        // the gap 10 gives 183.205. The 1 passed here puts each shape one spacing from the core.
        anim.HoneyCombShapeExpandAnim(core, shapes, 0.2f, 0.1f, 1, true, 10, () => log.Add("expanded"));

        // Only the first shape is shrunk to zero at once; the second keeps its scale until its
        // turn.
        Assert.Equal(0, shapes[0].localScale.x);
        Assert.Equal(1, shapes[1].localScale.x);
        Run(0.2f);
        Assert.Equal(1, shapes[0].localScale.x, 3);
        Assert.Empty(log);
        Run(0.12f);
        Assert.Equal(new[] { "expanded" }, log);
        // Shape 0 sits one spacing away at 60 degrees: x offset 183.205/2 and y offset
        // 183.205/2*1.73205, each halved again by the canvas scale.
        AssertAt(960 + 183.205f / 4, 540 + 183.205f / 4 * 1.73205f, shapes[0]);
        // Shape 1 sits at 0 degrees, so only x moves, by 183.205 * 0.5.
        AssertAt(960 + 183.205f / 2, 540, shapes[1]);

        anim.HoneyCombShapeFoldAnim(core, shapes, 0.2f, 0.1f, true, () => log.Add("folded"));
        // At 0.25 s only the first shape is back and the fold action has not run; the second
        // arrives by 0.32 s.
        Run(0.25f);
        AssertAt(960, 540, shapes[0]);
        Assert.Single(log);
        Run(0.07f);
        AssertAt(960, 540, shapes[1]);
        Assert.Equal(new[] { "expanded", "folded" }, log);
    }

    [Fact]
    public void HoneycombPointyAndFlatLayoutsPlaceAtOnceWithoutAnimation()
    {
        var core = Item("core", 200, 100, 960, 540);
        var shapes = Shapes(6);
        // Pointy spacing uses the core's height: 100/2/2*1.73205 = 43.30125, times 2 is 86.6025,
        // plus 10 is 96.6025.
        float pointy = 2 * (100 / 2f / 2 * 1.73205f) + 10;
        // With the two trailing false arguments every shape is placed at once, so positions and
        // the action are checked with no Run.
        anim.HoneyCombShapeExpandAnim(core, shapes, 0.2f, 0.1f, 2, true, 10, () => log.Add("pointy"), false, false);
        // The 2 doubles the distance: shape 0 at 60 degrees gets offsets (96.6025, 167.32), halved
        // to about (48.30, 83.66).
        AssertAt(960 + pointy / 2 * 2 * 0.5f, 540 + pointy / 2 * 1.73205f * 2 * 0.5f, shapes[0]);
        AssertAt(960 - pointy * 2 * 0.5f, 540, shapes[4]);

        // The flat layout uses the core's width instead: 200/2/2*1.73205*2 + 10 = 183.205.
        float flat = 2 * (200 / 2f / 2 * 1.73205f) + 10;
        anim.HoneyCombShapeExpandAnim(core, shapes, 0.2f, 0.1f, 1, false, 10, () => log.Add("flat"), false, false);
        // In the flat layout shape 0 is straight above the core, and shape 4 is at 210 degrees,
        // below and to the left.
        AssertAt(960, 540 + flat * 0.5f, shapes[0]);
        AssertAt(960 - flat / 2 * 1.73205f * 0.5f, 540 - flat / 2 * 0.5f, shapes[4]);
        Assert.Equal(new[] { "pointy", "flat" }, log);
    }

    [Fact]
    public void HoneycombChildrenShineAndMoreThanSixOrUnanimatedFoldStayOnTheCore()
    {
        var core = Item("core", 200, 200, 960, 540);
        var shapes = Shapes(1);
        var light = new GameObject("light", typeof(Image)).GetComponent<Image>();
        light.transform.SetParent(shapes[0]);
        // With the trailing true, an Image child of each shape flashes: fully opaque at 0.1 s and
        // transparent again at 0.3 s.
        anim.HoneyCombShapeExpandAnim(core, shapes, 0.2f, 0.3f, 1, true, 10, null, true);
        Run(0.1f);
        Assert.Equal(1, light.color.a, 3);
        Run(0.2f);
        Assert.Equal(0, light.color.a, 3);

        // With animation off, the fold puts the shape on the core with no step needed.
        anim.HoneyCombShapeFoldAnim(core, shapes, 0.2f, 0.1f, false, () => log.Add("folded"));
        AssertAt(960, 540, shapes[0]);
        var seven = Shapes(7);
        anim.HoneyCombShapeExpandAnim(core, seven, 0.2f, 0.1f, 1, true, 10, () => log.Add("expanded"));
        Run(1);
        Assert.All(seven, shape => AssertAt(960, 540, shape));
        // The empty log shows that neither the unanimated fold nor the seven-shape expand called
        // its action.
        Assert.Empty(log);
    }

    [Fact]
    public void SlidesMoveToTheEdgeAndCallTheAction()
    {
        var panel = Item("panel", 400, 200, 300, 40);
        anim.SlideInOrOut(AnimationBase.SlideType.Left, false, panel, 0.2f, () => log.Add("slid"));
        Run(0.1f);
        // At half time the panel has covered at most 20 of its 200 units, so the slide is not
        // linear in time.
        Assert.InRange(panel.position.x, 280, 299);
        Run(0.11f);
        AssertAt(100, 40, panel);

        anim.SlideInOrOut_CameraOverlay(AnimationBase.SlideType.Right, true, panel, 0.2f, () => log.Add("overlay"), false);
        Run(0.2f);
        // localPosition is in the canvas's own units, which the 0.5 scale does not halve.
        Assert.Equal(1160, panel.localPosition.x, 2);
        Assert.Equal(new[] { "slid", "overlay" }, log);
    }

    [Fact]
    public void SlideOutGoesPastEachSideOfTheScreen()
    {
        var panel = Item("panel", 400, 200, 300, 40);
        // Each slide starts where the previous one left the panel, so the order matters. The
        // 400x200 panel is 200x100 in world units, and the values fit its centre lying half that
        // size past the edge: 0 - 100, 1920 + 100, 1080 + 50 and 0 - 50.
        var sides = new[]
        {
            (AnimationBase.SlideType.Left, -100f, 40f),
            (AnimationBase.SlideType.Right, 2020f, 40f),
            (AnimationBase.SlideType.Up, 2020f, 1130f),
            (AnimationBase.SlideType.Down, 2020f, -50f),
        };
        foreach (var (side, x, y) in sides)
        {
            anim.SlideInOrOut(side, true, panel, 0.1f);
            Run(0.1f);
            AssertAt(x, y, panel);
        }
    }

    [Fact]
    public void ListExpandShowsItemsOneByOneBelowTheCoreThenCallsTheAction()
    {
        var core = Item("core", 100, 40, 500, 500);
        var items = new List<Transform> { Item("a", 100, 20), Item("b", 100, 30), Item("c", 100, 40) };
        // The trailing 4 is the gap in canvas units, which is 2 in world units; each of the three
        // items gets 0.1 s of the 0.3 s.
        anim.ListExpand(core, items, 0.3f, true, () => log.Add("expanded"), 4);

        // Only the first item is activated at once; each later one waits for the one before it.
        Assert.True(items[0].gameObject.activeSelf);
        Assert.False(items[1].gameObject.activeSelf || items[2].gameObject.activeSelf);
        Run(0.1f);
        // 500 - 10 (half the core's scaled height of 20) - 2 (gap) - 5 (half of item a's scaled
        // height of 10) = 483.
        AssertAt(500, 483, items[0]);
        Assert.True(items[1].gameObject.activeSelf);
        Run(0.22f);
        // Each item stacks under the previous one: 483 - 5 - 2 - 7.5 = 468.5, then 468.5 - 7.5 - 2
        // - 10 = 449.
        AssertAt(500, 468.5f, items[1]);
        AssertAt(500, 449, items[2]);
        Assert.Equal(new[] { "expanded" }, log);
    }

    [Fact]
    public void ListExpandSidewaysWithoutTheCoreAndEmptyListsDoNothing()
    {
        var core = Item("core", 100, 40, 500, 500);
        var items = new List<Transform> { Item("a", 60, 20), Item("b", 100, 20) };
        // With the last false, the first item takes the core's own position instead of being
        // placed past it.
        anim.ListExpand(core, items, 0.2f, false, () => log.Add("expanded"), 4, false);
        Run(0.21f);
        AssertAt(500, 500, items[0]);
        // 15 (half of a's scaled width of 30) + 2 (gap) + 25 (half of b's scaled width of 50) =
        // 42.
        AssertAt(500 + 42, 500, items[1]);

        anim.ListExpand(core, null, 0.2f, true, () => log.Add("null"));
        anim.ListExpand(core, new List<Transform>(), 0.2f, true, () => log.Add("empty"));
        Run(0.2f);
        Assert.Equal(new[] { "expanded" }, log);
    }

    private Text MakeText()
    {
        return new GameObject("text", typeof(Text)).GetComponent<Text>();
    }

    [Fact]
    public void TypeStringTypesAtItsSpeedThenCallsTheAction()
    {
        var text = MakeText();
        // At speed 10, one more character appears every 0.1 s, and the first appears at once.
        anim.TypeString(text, "Hi!", 10, () => log.Add("typed"));

        // The untyped remainder stays in the text inside a fully transparent colour tag; an empty
        // one is left even when typing has finished.
        Assert.Equal("H<color=#ffffff00>i!</color>", text.text);
        Run(0.1f);
        Assert.Equal("Hi<color=#ffffff00>!</color>", text.text);
        Assert.False(anim.IsFinishedTyping(text));
        Run(0.22f);
        Assert.Equal("Hi!<color=#ffffff00></color>", text.text);
        Assert.True(anim.IsFinishedTyping(text));
        Assert.Equal(new[] { "typed" }, log);
    }

    [Fact]
    public void TypingKeepsColourTagsWhole()
    {
        var text = MakeText();
        anim.TypeString(text, "ab<color=red>cd</color>e", 100);

        Engine.Step(0.01f);
        Engine.Step(0.01f);
        // The red tag counts as no characters. It is closed after what has been typed, and the
        // hidden remainder loses the red markup.
        Assert.Equal("ab<color=red>c</color><color=#ffffff00>de</color>", text.text);
        Engine.Step(0.01f);
        Assert.Equal("ab<color=red>cd</color><color=#ffffff00>e</color>", text.text);
        Engine.Step(0.01f);
        Assert.Equal("ab<color=red>cd</color>e<color=#ffffff00></color>", text.text);
    }

    [Fact]
    public void TypingCanBeStoppedFinishedAtOnceOrStartedAfresh()
    {
        var stopped = MakeText();
        var finished = MakeText();
        var restarted = MakeText();
        anim.TypeString(stopped, "abc", 10, () => log.Add("stopped"));
        anim.TypeString(finished, "<color=red>abc</color>", 10, () => log.Add("finished"));
        anim.TypeString(restarted, "abc", 10, () => log.Add("old"));

        // The true makes StopTyping clear the text, and it stays empty afterwards.
        anim.StopTyping(stopped, true);
        anim.InstanceFinishTyping(finished);
        anim.TypeString(restarted, "xy", 10, () => log.Add("new"));
        Assert.Equal("", stopped.text);
        Assert.Equal("<color=red>abc</color>", finished.text);
        Assert.True(anim.IsFinishedTyping(stopped) && anim.IsFinishedTyping(finished));
        Run(0.5f);
        Assert.Equal("", stopped.text);
        Assert.Equal("xy<color=#ffffff00></color>", restarted.text);
        // Only the action of the fresh TypeString runs; stopping, finishing at once and being
        // replaced each drop the earlier action.
        Assert.Equal(new[] { "new" }, log);
    }

    [Fact]
    public void TypingPoolSlotsAreReusedOnceFree()
    {
        var first = Enumerable.Range(0, 5).Select(i => MakeText()).ToList();
        first.ForEach(text => anim.TypeString(text, "ab", 10));
        // The first five finish within 0.3 s, so their slots are free before the second five
        // start.
        Run(0.3f);
        var second = Enumerable.Range(0, 5).Select(i => MakeText()).ToList();
        second.ForEach(text => anim.TypeString(text, "ab", 10));

        Assert.All(second, text => Assert.False(anim.IsFinishedTyping(text)));
        Run(0.3f);
        Assert.All(second, text => Assert.True(anim.IsFinishedTyping(text)));
        Assert.All(second, text => Assert.Equal("ab<color=#ffffff00></color>", text.text));
    }
}
