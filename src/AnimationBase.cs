/*
 * Provides shared UI animation helpers on one singleton component: on/off flicker of Image, Text
 * or GameObject arrays, hexagonal honeycomb shapes moving out from and back to a core, edge
 * slides, stacked list unfolding, and a typewriter text effect. Timed steps run as coroutines
 * started on this component through StartExternalCoroutine. Movement and scaling are handed to
 * DOTween tweens, whose OnComplete callbacks fire the optional caller actions. The layout helpers
 * share one lazily cached CanvasScaler. Typing keeps per-slot state in parallel arrays sized by
 * poolSize: Awake builds them through TypingInit, and TypeString, the Typing coroutine, StopTyping
 * and InstanceFinishTyping claim and release slots.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 動畫底層函式，包含閃爍、滑動、Typing、蜂巢擴散動畫。所有與動畫有關的遊戲本體，請掛在此Singleton底下，以呼叫各種動畫函式。
/// </summary>
public class AnimationBase : Singleton<AnimationBase>
{

    /// <summary>
    /// 滑動動畫進入離開地的方向與型態枚舉型態
    /// </summary>
    public enum SlideType { Left = 0, Right, Up, Down }

    /// <summary>
    /// Filled on the first layout call by GetComponentInParent from whatever transform that call
    /// receives, then reused by every later honeycomb, slide and list call. Its localScale converts
    /// canvas units into world offsets.
    /// </summary>
    private CanvasScaler canvasScaler;//畫布的CanvasScaler

    //可多處進行出字動畫的最大佇列 (例如兩個solar邊出字，一個顯示ans字串內容，一個顯示ans圖片說明)，不超過這個數
    public int poolSize = 5;
    /// <summary>
    /// 完整記錄待輸出文字的佇列字串
    /// </summary>
    private string[] stringpool;

    /// <summary>
    /// 還未油印到text上的字串佇列
    /// </summary>
    private string[] stringContent;

    /// <summary>
    /// 被渲染文字的text元件佇列
    /// </summary>
    private Text[] textpool;

    /// <summary>
    /// Typing協程的管理清單，協助直接關掉Typing協程，避免多重油印時，Typing字串互相干擾亂掉
    /// </summary>
    private IEnumerator[] coroutines;

    /// <summary>
    /// 用來記錄目前輸出中佇列索引位置的字串是否已經輸出完成
    /// </summary>
    private bool[] isFinishedTyping;

    /// <summary>
    /// TypingInit must run before any TypeString call, because the typing arrays stay null until it
    /// does; running it here, after the base singleton setup, guarantees that order.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        TypingInit();
    }

    #region 閃爍

    /// <summary>
    /// 將物件閃爍自己指定的次數一次
    /// </summary>
    /// <param name="images">要進行閃爍的Image元件陣列</param>
    /// <param name="isShow">閃爍結束後，該元件要不要秀出來(true)或隱藏掉(false)</param>
    /// <param name="action">閃爍結束後要進行的後續行動函式(選填)</param>
    public void ObjectFlicker(Image[] images, bool isShow = true, System.Action action = null)
    {
        // The coroutine runs on this singleton rather than on the flickering objects, so it keeps
        // going while the targets are disabled. With an empty array it only waits about 0.2 s and
        // then runs the action.
        StartExternalCoroutine(ObjectFlicker_IE(images, isShow, action));
    }
    private IEnumerator ObjectFlicker_IE(Image[] images, bool isShow = true, System.Action action = null)
    {
        // Ten half-cycles starting from hidden: even passes disable and odd passes enable, so pass
        // 9 leaves the images shown before the final state is applied. At 0.02 s per pass the
        // blink lasts at least 0.2 s, and longer when frames take more than that.
        int flickerNums = 10;//閃爍10次後，就會以最終結果顯示出來
        bool isFlicker = true;
        for (int i = 0; i < flickerNums; i++)
        {
            for (int j = 0; j < images.Length; j++)
            {
                if (isFlicker)
                {
                    images[j].enabled = false;
                }
                else
                {
                    images[j].enabled = true;
                }
            }
            isFlicker = !isFlicker;
            yield return new WaitForSeconds(0.02f);
        }
        // The final state is applied after the loop however the blinking ended, so isShow alone
        // decides visibility.
        for (int j = 0; j < images.Length; j++)
        {
            images[j].enabled = isShow;
        }
        // The action runs only after the final state is set, so it can rely on the images' enabled
        // flags.
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 將物件閃爍自己指定的次數一次
    /// </summary>
    /// <param name="texts">要閃爍的text元件陣列</param>
    /// <param name="isShow">閃爍結束後，該元件要不要秀出來(true)或隱藏掉(false)</param>
    /// <param name="action">閃爍結束後要進行的後續行動函式(選填)</param>
    public void ObjectFlicker(Text[] texts,bool isShow = true, Action action = null)
    {
        StartExternalCoroutine(ObjectFlicker_IE(texts, isShow, action));
    }
    /// <summary>
    /// Static because it touches only its arguments; it still needs a MonoBehaviour to run it,
    /// which the public overload supplies through StartExternalCoroutine.
    /// </summary>
    private static IEnumerator ObjectFlicker_IE(Text[] texts, bool isShow = true, Action action = null)
    {
        int flickerNums = 10; //閃爍10次後，就會以最終結果顯示出來
        bool isFlicker = true;
        for (int i = 0; i < flickerNums; i++) //閃爍閉眼展開(用三元運算子也可以寫)
        {
            for (int j = 0; j < texts.Length; j++)
            {
                if (isFlicker)
                    texts[j].enabled = false;
                else
                    texts[j].enabled = true;
            }
            isFlicker = !isFlicker;

            yield return new WaitForSeconds(0.02f);
        }
        // As with the Image overload, isShow alone decides the end state, and the action follows
        // it.
        for (int j = 0; j < texts.Length; j++)
        {
            texts[j].enabled = isShow;
        }
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 將物件閃爍自己指定的次數一次
    /// </summary>
    /// <param name="gos">要進行閃爍的GameObject陣列</param>
    /// <param name="isShow">閃爍結束後，該元件要不要秀出來(true)或隱藏掉(false)</param>
    /// <param name="action">閃爍結束後要進行的後續行動函式(選填)</param>
    public void ObjectFlicker(GameObject[] gos, bool isShow = true, System.Action action = null)
    {
        StartExternalCoroutine(ObjectFlicker_IE(gos, isShow, action));
    }
    private IEnumerator ObjectFlicker_IE(GameObject[] gos, bool isShow = true, System.Action action = null)
    {
        // Seven half-cycles, an odd count: the last pass (i = 6) deactivates the objects, so the
        // final SetActive(isShow) is what turns them back on. At 7 × 0.01 s the blink stays near
        // 0.07 s.
        int flickerNums = 7;
        bool isFlicker = true;
        for (int i = 0; i < flickerNums; i++)
        {
            for (int j = 0; j < gos.Length; j++)
            {
                if (isFlicker)
                {
                    // SetActive toggles the whole GameObject, so each pass fires OnDisable and
                    // OnEnable on its components and stops coroutines running on it. The Image and
                    // Text overloads only flip the enabled flag.
                    gos[j].SetActive(false);
                }
                else
                {
                    gos[j].SetActive(true);
                }
            }
            isFlicker = !isFlicker;
            yield return new WaitForSeconds(0.01f);//這邊度數設的比較小是因為例如一個按鈕土黃，按下去後閃爍動畫，如果跑得太慢，那按鈕閃完還是跑著土黃動畫會顯得很奇怪，會誤認為按鈕沒有被按下
        }
        for (int j = 0; j < gos.Length; j++)
        {
            gos[j].SetActive(isShow);
        }
        if (action != null)
        {
            action();
        }
    }

    #endregion

    #region 蜂巢外觀蜂巢擴散

    /// <summary>
    /// 外觀蜂巢，核心由內往外擴的動畫 (目前只適用6個邊長的蜂巢形狀)
    /// </summary>
    /// <param name="core">核心邊長圖片(須附加CanvasScaler由上往下的元件，外出的蜂巢外觀須能由Transform.position = core.position即為同定核心位置)</param>
    /// <param name="outsideShapes">外觀要往外擴散的Transform</param>
    /// <param name="durationPerExpand">每個蜂巢形狀外出所花的時間</param>
    /// <param name="durationBetween">外出間隔時間</param>
    /// <param name="scaleTune">擴散形狀尺度微調參數</param>
    /// <param name="isSharpEdgeUp">要不要微調蜂巢元件位置，讓蜂巢看起來水平不對其時可使用</param>
    /// <param name="spacing">蜂巢核心與外觀間距</param>
    /// <param name="action">擴散最後一個元件時要做的動畫(若沒有可不填)</param>
    /// <param name="isChildShining">蜂巢元件是子物件有選光動畫的版本時，直接讓其直接閃光，fix bug用</param>
    /// <param name="isNeedAnim">需不需要動畫(有時待機畫面不該有任何動畫，直接在Awake Transform.position所有外觀可透過此功能)</param>
    public void HoneyCombShapeExpandAnim(Transform core, List<Transform> outsideShapes, float durationPerExpand, float durationBetween, float scaleTune, bool isSharpEdgeUp, float spacing, Action action = null,bool isChildShining = false,bool isNeedAnim = true)
    {
        // Resets every shape onto the core at unit scale and computes six neighbour centres around
        // the core in canvas units. It scales them by scaleTune and the canvas scale, then either
        // tweens the shapes out through ExpandCo or places them at once. r ends up as the
        // hexagon's centre-to-flat-edge distance, so neighbouring centres lie 2r + spacing apart.
        float r = 0;
        int switcher = 0;
        // Approximates √3 for the 60° hexagon geometry, where cos 30° and sin 60° both equal √3/2.
        float sqrt3 = 1.73205f;
        if (canvasScaler == null)
            canvasScaler = core.GetComponentInParent<CanvasScaler>();
        // Per-axis world-per-canvas-unit factor. It is applied to the offsets at the end, so sizes
        // read from sizeDelta in canvas units match world positions.
        Vector2 vec = canvasScaler.transform.localScale;
        //先根據視窗解析度，求出核心半徑
        if (isSharpEdgeUp)
            r = core.GetComponent<RectTransform>().sizeDelta.y / 2;
        else
            r = core.GetComponent<RectTransform>().sizeDelta.x / 2;

        // Turns the measured half-size, treated as the hexagon's corner radius R, into its apothem
        // R·√3/2. For example, sizeDelta 200 gives 100 and then 86.6, so with spacing 10 the
        // centre-to-centre distance 2r + spacing is 183.2.
        r = r / 2 * sqrt3;

        // Only 1 to 6 shapes set switcher to 1. Otherwise a log line is written and nothing moves
        // and no action runs, though the reset loop below still runs.
        if (outsideShapes.Count > 0 && outsideShapes.Count <= 6)
        {
            switcher = 1;
        }
        else
        {
            Debug.Log("HoneyCombShapeExpandAnim function has not built for so many honeycombs");
        }

        // Using RectTransform as the loop type casts each element, so every entry must be a
        // RectTransform or the cast throws. Each shape is stacked on the core at scale one before
        // any tween, which ExpandCo relies on when it records the scale.
        foreach (RectTransform shape in outsideShapes)
        {
            shape.transform.position = core.transform.position;
            shape.transform.localScale = Vector3.one;
        }

        // targetPos always has six entries in clockwise order. With fewer shapes only the first
        // outsideShapes.Count entries are used, and shape i takes slot i.
        if (switcher == 1) //只有六個外觀
        {
            Vector2[] targetPos = null;
            //固定各蜂巢要到的座標
            if (isSharpEdgeUp)
            {
                // Sharp edge up: neighbours sit at 60° steps starting upper-right, at (d/2,
                // d·√3/2), then (d, 0), and so on, with d = 2r + spacing. With d = 183.2 the first
                // is (91.6, 158.7).
                targetPos = new Vector2[]
                {
                    new Vector2((r*2+spacing) / 2,(r*2+spacing) / 2 *sqrt3),
                    new Vector2(r*2+spacing,0),
                    new Vector2((r*2+spacing) / 2,-(r*2+spacing) / 2 *sqrt3),
                    new Vector2(-(r*2+spacing) / 2,-(r*2+spacing) / 2 *sqrt3),
                    new Vector2(-(r*2+spacing),0),
                    new Vector2(-(r*2+spacing) / 2,(r*2+spacing) / 2 *sqrt3)
                };
            }
            else
            {
                // Flat edge up: the same ring turned by 30°, starting straight above at (0, d),
                // then (d·√3/2, d/2), continuing clockwise.
                targetPos = new Vector2[]
                {
                    new Vector2(0,r*2+spacing),
                    new Vector2((r*2+spacing) / 2*sqrt3,(r*2+spacing) / 2 ),
                    new Vector2((r*2+spacing) / 2*sqrt3,-(r*2+spacing) / 2 ),
                    new Vector2(0,-(r*2+spacing)),
                    new Vector2(-(r*2+spacing) / 2*sqrt3,-(r*2+spacing) / 2 ),
                    new Vector2(-(r*2+spacing) / 2*sqrt3,(r*2+spacing) / 2 ),
                };
            }

            for (int i = 0; i < targetPos.Length; i++)
            {
                // scaleTune stretches or shrinks the whole ring before the canvas scale is
                // applied; a value of 1 keeps the computed spacing.
                targetPos[i] = targetPos[i] * scaleTune;
            }
            for (int i = 0; i < targetPos.Length; i++) //螢幕適配物件目標位置修正，照理來說修正工作可能能改為只有修正用到在解析度上的r，但實務上出問題，所以作者選擇把得到的各座標位置作修正
            {
                // For example, canvas scale 0.5 and core at (960, 540) turn offset (183.2, 0) into
                // (1051.6, 540).
                targetPos[i] = new Vector2(targetPos[i].x * vec.x + core.position.x, targetPos[i].y * vec.y + core.position.y);
            }
            // Without animation every shape jumps to its slot, and the action runs synchronously
            // before this method returns.
            if (isNeedAnim)
            {
                StartExternalCoroutine(ExpandCo(targetPos, outsideShapes, durationPerExpand, durationBetween, action, isChildShining));
            }
            else
            {
                for (int i = 0; i < outsideShapes.Count; i++)
                {
                    outsideShapes[i].transform.position = targetPos[i];
                }
                if (action != null)
                    action();
            }
        }
    }

    /// <summary>
    /// 外觀蜂巢擴散的主迴圈的預供協程(數量最多6個)
    /// </summary>
    /// <param name="targetPos">目標位置陣列</param>
    /// <param name="outsideShapes">目標物件</param>
    /// <param name="durationPerExpand">每個蜂巢形狀外出所花的時間</param>
    /// <param name="durationBetween">外出間隔時間</param>
    /// <param name="action">擴散最後一個元件時要做的動畫(若沒有可不傳入)</param>
    /// <param name="isChildShining">蜂巢元件是子物件有選光動畫的版本時，直接讓其直接閃光，fix bug用</param>
    /// <returns></returns>
    private IEnumerator ExpandCo(Vector2[] targetPos, List<Transform> outsideShapes, float durationPerExpand, float durationBetween, Action action, bool isChildShining = false)
    {
        // Launches one shape per step: each gets a move tween from the core and a scale tween from
        // zero. The coroutine then waits durationBetween before the next shape, so tweens overlap
        // whenever durationPerExpand exceeds durationBetween. The action is chained to the last
        // shape's move, so it fires when that move ends, not when the coroutine does.
        for (int i = 0; i < outsideShapes.Count; i++)
        {
            Image light = null;
            if (isChildShining)
            {
                // Each shape's first child must hold an Image used as a glow. It starts fully
                // transparent and fades in to white over the first third of durationBetween.
                light = outsideShapes[i].GetChild(0).GetComponent<Image>();
                light.color = new Color(1, 1, 1, 0);
                light.DOColor(Color.white, durationBetween / 3);
            }
            
            if (i == outsideShapes.Count - 1)
            {
                outsideShapes[i].DOMove(targetPos[i], durationPerExpand).SetEase(Ease.OutCubic).SetAutoKill(true).OnComplete(() =>
                {
                    if (action != null)
                        action();
                });
            }
            else
            {
                outsideShapes[i].DOMove(targetPos[i], durationPerExpand).SetEase(Ease.OutCubic).SetAutoKill(true);
            }
            
            // HoneyCombShapeExpandAnim reset the scale to one, so this is normally Vector3.one. It
            // is recorded before the zeroing so the OutBack tween grows back to it with a slight
            // overshoot.
            Vector3 outsideScale = outsideShapes[i].localScale;//先把自己的大小存起來
            outsideShapes[i].localScale = Vector3.zero;
            outsideShapes[i].DOScale(outsideScale, durationPerExpand).SetEase(Ease.OutBack).SetAutoKill(true);
            // With the glow, the wait is split into a third for the fade in and two thirds for the
            // fade out, so each step still takes durationBetween in total. For example,
            // durationBetween 0.3 gives 0.1 s in and 0.2 s out.
            if (isChildShining)
            {
                yield return new WaitForSeconds(durationBetween / 3);
                light.DOColor(new Color(1, 1, 1, 0), durationBetween * 2 / 3);
                yield return new WaitForSeconds(durationBetween * 2 / 3);
            }
            else
            {
                yield return new WaitForSeconds(durationBetween);
            }
        }
    }


    /// <summary>
    /// 外觀蜂巢核心與邊出蜂巢由合併擴散的動畫
    /// </summary>
    /// <param name="core">核心(傳入核心的transform)</param>
    /// <param name="outsideShapes">外出蜂巢們的transfom陣列</param>
    /// <param name="durationPerExpand">每個蜂巢形狀外出所花的時間</param>
    /// <param name="durationBetween">外出間隔時間</param>
    /// <param name="isNeedAnim">需不需要動畫(有時待機畫面不該有任何動畫，直接在Awake Transform.position所有外觀可透過此功能)</param>
    /// <param name="action">如果最後執行完，還有動畫或函式需要執行，可以透過此參數</param>
    public void HoneyCombShapeFoldAnim(Transform core, List<Transform> outsideShapes, float durationPerExpand, float durationBetween, bool isNeedAnim = true, Action action = null)
    {
        // Reverses the expand: with isNeedAnim false every shape snaps to the core position at
        // once, otherwise HoneyCombShapeFoldAnimCo tweens them one by one. Scale is left untouched
        // on both paths.
        if (isNeedAnim == false)
        {
            foreach (Transform target in outsideShapes)
            {
                target.transform.position = core.transform.position;
            }
        }
        else
        {
            StartExternalCoroutine(HoneyCombShapeFoldAnimCo(core, outsideShapes, durationPerExpand, durationBetween, action));
        }
    }

    /// <summary>
    /// 外觀蜂巢核心與邊出蜂巢由合併擴散的主迴圈的預供協程
    /// </summary>
    /// <param name="core">核心(傳入核心的transform)</param>
    /// <param name="outsideShapes">外出蜂巢們的transfom陣列</param>
    /// <param name="durationPerExpand">每個蜂巢形狀外出所花的時間</param>
    /// <param name="durationBetween">外出間隔時間</param>
    /// <param name="action">如果最後執行完，還有動畫或函式需要執行，可以透過此參數</param>
    private IEnumerator HoneyCombShapeFoldAnimCo(Transform core, List<Transform> outsideShapes, float durationPerExpand, float durationBetween, Action action = null)
    {
        // Each shape's target is core.position as read when its tween starts, and starts are
        // staggered by durationBetween. The optional action hangs on the last shape's move, so it
        // runs durationPerExpand after the last start.
        for (int i = 0; i < outsideShapes.Count; i++)
        {
            if (i == outsideShapes.Count - 1)
            {
                if (action != null)
                {
                    outsideShapes[i].DOMove(core.position, durationPerExpand).SetEase(Ease.OutCubic).SetAutoKill(true).OnComplete(() =>
                    {
                        action();
                    });
                }
                else
                {
                    outsideShapes[i].DOMove(core.position, durationPerExpand).SetEase(Ease.OutCubic).SetAutoKill(true);
                }
            }
            else
                outsideShapes[i].DOMove(core.position, durationPerExpand).SetEase(Ease.OutCubic).SetAutoKill(true);
            yield return new WaitForSeconds(durationBetween);
        }
    }

    #endregion

    #region 滑出動畫與滑入動畫

    /// <summary>
    /// 設定螢幕指定物件滑入或出去幾次(可在有螢幕滾動時動態地滑入滑出，使得物件移動相對位置要求不受已移動發生影響)
    /// </summary>
    /// <param name="slideType">滑動方式(左、右、上、下 四方位)</param>
    /// <param name="isOut">只有滑至螢幕外(true)或原位(false)</param>
    /// <param name="transform">要移動的物件</param>
    /// <param name="duration">移動持續時間</param>
    /// <param name="action">動畫結束後若有行為，可添加於此</param>
    /// <param name="InBackSlideMode">若有動畫，可透過此參數設定動畫進入後是否進入緩動回彈效果，不傳入即預設為true</param>
    public void SlideInOrOut(SlideType slideType, bool isOut, Transform transform, float duration, System.Action action = null, bool InBackSlideMode = true)
    {
        // Computes one target coordinate from the screen edges in pixels and keeps the other axis
        // at the object's current world position, so world position is taken to equal screen
        // pixels with the origin at bottom-left. Inside this method, transform is the parameter,
        // not this singleton's own transform.
        float x = transform.GetComponent<RectTransform>().sizeDelta.x;
        float y = transform.GetComponent<RectTransform>().sizeDelta.y;
        Vector2 locate = Vector2.zero;
        // mideRes is the screen centre. Adding it to ±Screen.width / 2 shifts back to an edge; for
        // example, -1920 / 2 + 960 = 0 for the left edge.
        Vector2 mideRes = new Vector2(Screen.width / 2, Screen.height / 2);
        if (canvasScaler == null)
            canvasScaler = transform.GetComponentInParent<CanvasScaler>();
        // Half the object's size is multiplied by the canvas scale so the offset is in pixels.
        Vector2 vec = canvasScaler.transform.localScale;
        switch (slideType)
        {
            // Left: out puts the centre half a scaled width beyond the left edge, and in puts it
            // half a width inside. With width 400 and scale 1 that is x = -200 or x = 200.
            case SlideType.Left:
                if (isOut)
                {
                    locate = new Vector2(-Screen.width / 2 - x / 2 * vec.x + mideRes.x, transform.position.y);
                }
                else
                {
                    locate = new Vector2(-Screen.width / 2 + x / 2 * vec.x + mideRes.x, transform.position.y);
                }
                break;
            // Right mirrors Left from the right edge: on a 1920-pixel screen, width 400 gives 2120
            // out and 1720 in.
            case SlideType.Right:
                if (isOut)
                {
                    locate = new Vector2(Screen.width / 2 + x / 2 * vec.x + mideRes.x, transform.position.y);
                }
                else
                {
                    locate = new Vector2(Screen.width / 2 - x / 2 * vec.x + mideRes.x, transform.position.y);
                }
                break;
            // Up and Down do the same on y with the height, measured from the top edge
            // (Screen.height) and the bottom edge (0).
            case SlideType.Up:
                if (isOut)
                {
                    locate = new Vector2(transform.position.x, Screen.height / 2 + y / 2 * vec.y + mideRes.y);
                }
                else
                {
                    locate = new Vector2(transform.position.x, Screen.height / 2 - y / 2 * vec.y + mideRes.y);
                }
                break;
            case SlideType.Down:
                if (isOut)
                {
                    locate = new Vector2(transform.position.x, -Screen.height / 2 - y / 2 * vec.y + mideRes.y);
                }
                else
                {
                    locate = new Vector2(transform.position.x, -Screen.height / 2 + y / 2 * vec.y + mideRes.y);
                }
                break;
        }
        // SetUpdate(true) makes DOTween run the tween on unscaled time, so slides still play while
        // Time.timeScale is 0. InBackSlideMode picks InQuint; otherwise DOTween's default ease
        // applies.
        if (action != null)
        {
            if (InBackSlideMode)
            {
                transform.DOMove(locate, duration).SetUpdate(true).SetEase(Ease.InQuint).SetAutoKill(true).OnComplete(() =>
                {
                    action();
                });
            }
            else
            {
                transform.DOMove(locate, duration).SetUpdate(true).SetAutoKill(true).OnComplete(() =>
                {
                    action();
                });
            }
        }
        else
        {
            if (InBackSlideMode)
                transform.DOMove(locate, duration).SetUpdate(true).SetEase(Ease.InQuint).SetAutoKill(true);
            else
                transform.DOMove(locate, duration).SetUpdate(true).SetAutoKill(true);

        }
    }
    /// <summary>
    /// 這是關於螢幕采用camera overlay出現的區塊滑入滑出動畫函數
    /// </summary>
    /// <param name="slideType">滑動方式(左、右、上、下 四方位)</param>
    /// <param name="isOut">只有滑至螢幕外(true)或原位(false)</param>
    /// <param name="transform">要移動的物件</param>
    /// <param name="duration">移動持續時間</param>
    /// <param name="action">動畫結束後若有行為，可添加於此</param>
    public void SlideInOrOut_CameraOverlay(SlideType slideType, bool isOut, Transform transform, float duration, System.Action action = null, bool InBackSlideMode = true)
    {
        // Same four cases as SlideInOrOut, but measured in canvas units around the canvas centre
        // and applied as a local position, so neither screen size nor canvas scale enters the
        // math. InBackSlideMode selects InBack, which pulls slightly backward before moving.
        float x = transform.GetComponent<RectTransform>().sizeDelta.x;
        float y = transform.GetComponent<RectTransform>().sizeDelta.y;
        Vector2 locate = Vector2.zero;
        if (canvasScaler == null)
            canvasScaler = transform.GetComponentInParent<CanvasScaler>();

        Vector2 canvasPanelSize = canvasScaler.GetComponent<RectTransform>().sizeDelta;  //當使用camera overlay時  sizeDelta就是中心為零的判定界線
        switch (slideType)
        {
            // For example, canvas width 1080 and object width 300 give Left out -690 and Left in
            // -390, and Right out 690 and Right in 390.
            case SlideType.Left:
                if (isOut)
                {
                    locate = new Vector2(-canvasPanelSize.x / 2 - x / 2, transform.position.y);
                }
                else
                {
                    locate = new Vector2(-canvasPanelSize.x / 2 + x / 2, transform.position.y);
                }
                break;
            case SlideType.Right:
                if (isOut)
                {
                    locate = new Vector2(canvasPanelSize.x / 2 + x / 2, transform.position.y);
                }
                else
                {
                    locate = new Vector2(canvasPanelSize.x / 2 - x / 2, transform.position.y);
                }
                break;
            case SlideType.Up:
                if (isOut)
                {
                    locate = new Vector2(transform.position.x, canvasPanelSize.y / 2 + y / 2);
                }
                else
                {
                    locate = new Vector2(transform.position.x, canvasPanelSize.y / 2 - y / 2);
                }
                break;
            case SlideType.Down:
                if (isOut)
                {
                    locate = new Vector2(transform.position.x, -canvasPanelSize.y / 2 - y / 2);
                }
                else
                {
                    locate = new Vector2(transform.position.x, -canvasPanelSize.y / 2 + y / 2);
                }
                break;
        }
        // As in SlideInOrOut, tweens use unscaled time and the action runs from OnComplete.
        if (action != null)
        {
            if (InBackSlideMode)
            {
                transform.DOLocalMove(locate, duration).SetUpdate(true).SetEase(Ease.InBack).SetAutoKill(true).OnComplete(() =>
                {
                    action();
                });
            }
            else
            {
                transform.DOLocalMove(locate, duration).SetUpdate(true).SetAutoKill(true).OnComplete(() =>
                {
                    action();
                });
            }
        }
        else
        {
            if (InBackSlideMode)
                transform.DOLocalMove(locate, duration).SetUpdate(true).SetEase(Ease.InBack).SetAutoKill(true);
            else
                transform.DOLocalMove(locate, duration).SetUpdate(true).SetAutoKill(true);
        }
    }
    /// <summary>
    /// 由中心往兩側攤開，多個按鈕動畫
    /// </summary>
    /// <param name="core">中心基準按鈕</param>
    /// <param name="expandLists">所有需要往外攤開的按鈕清單</param>
    /// <param name="duration">每個按鈕的攤開時間</param>
    /// <param name="isNeedCore">包含中心基準按鈕(true)，或不包含(false)</param>
    /// /// <param name="action">按鈕攤開結束，額外執行的功能</param>
    public void ListExpand(Transform core, List<Transform> expandLists, float duration, bool isNeedCore = true, System.Action action = null, float spacing = 0, bool isVertical = true)
    {
        // Every item is hidden first, even when the list will not animate. A null or empty list
        // returns without starting anything and without calling the action. The coroutine then
        // reveals the items one at a time.
        if (expandLists != null)
        {
            foreach (Transform expandList in expandLists)
            {
                expandList.gameObject.SetActive(false);
            }
        }
        if (expandLists == null || expandLists.Count == 0)
        {
            return;
        }
        else
        {
            StartExternalCoroutine(ExpandlistCo(core, expandLists, duration, isNeedCore, action, spacing, isVertical));
        }
    }
    /// <summary>
    /// 由中心往兩側攤開，多個按鈕動畫的主迴圈預備協程
    /// </summary>
    private IEnumerator ExpandlistCo(Transform core, List<Transform> expandLists, float duration, bool isNeedCore = true, System.Action action = null, float spacing = 0, bool isVertical = true)
    {
        // Stacks items in a chain from the core, downward when isVertical and rightward otherwise;
        // each item is placed at its predecessor's position and tweened one gap further. duration
        // is split evenly, so each item gets duration / count. The coroutine waits that long
        // before the next item, letting the previous tween finish first.
        float coreRY = 0;
        List<float> ryList = new List<float>();
        float coreRX = 0;
        List<float> rxList = new List<float>();
        // Only the axis in use is measured; the size list for the other axis stays empty. With
        // isNeedCore false the core size stays 0.
        if (isVertical)
        {
            if (isNeedCore)
                coreRY = core.GetComponent<RectTransform>().sizeDelta.y;
        }
        else
        {
            if (isNeedCore)
                coreRX = core.GetComponent<RectTransform>().sizeDelta.x;
        }

        if (canvasScaler == null)
            canvasScaler = core.GetComponentInParent<CanvasScaler>();
        Vector2 vec = canvasScaler.transform.localScale;

        // The lists hold full sizeDelta values and the formulas halve them, so the gap between
        // neighbours is half of each size plus spacing.
        foreach (Transform x in expandLists)
        {
            if (isVertical)
                ryList.Add(x.GetComponent<RectTransform>().sizeDelta.y);//先把list每個要攤開的物件半徑存起來
            else
                rxList.Add(x.GetComponent<RectTransform>().sizeDelta.x);
            // All items are parked on the core while still hidden, so each one appears there when
            // it is activated.
            x.position = core.position;
        }
        int count = expandLists.Count;
        for (int i = 0; i < count; i++) //攤開的主回圈
        {
            expandLists[i].gameObject.SetActive(true);

            if (i < count - 1)//不是最後一個
            {
                // First item: with isNeedCore it moves clear of the core. For example, vertical
                // with core height 100, item height 80, spacing 10, scale 1 and core y 500 gives
                // 500 - (50 + 40 + 10) = 400. Without the core, the first item stays on the core
                // and the chain starts there.
                if (i == 0)
                {
                    if (isNeedCore)
                    {
                        expandLists[i].transform.position = core.position;
                        if (isVertical)
                            expandLists[i].DOMoveY(core.position.y - (coreRY / 2 + ryList[0] / 2 + spacing) * vec.y, duration / count);
                        else
                            expandLists[i].DOMoveX(core.position.x + (coreRX / 2 + rxList[0] / 2 + spacing) * vec.x, duration / count);
                    }
                    else
                        expandLists[i].transform.position = core.position;
                }
                else
                {
                    // Later items start from the predecessor's current position, which after the
                    // wait is its end point. Continuing the example with another 80-high item: 400
                    // - (40 + 40 + 10) = 310.
                    expandLists[i].transform.position = expandLists[i - 1].position;
                    if (isVertical)
                        expandLists[i].DOMoveY(expandLists[i - 1].position.y - (ryList[i - 1] / 2 + ryList[i] / 2 + spacing) * vec.y, duration / count);
                    else
                        expandLists[i].DOMoveX(expandLists[i - 1].position.x + (rxList[i - 1] / 2 + rxList[i] / 2 + spacing) * vec.x, duration / count);

                }
                // The wait follows only the non-last items; after starting the last item's tween
                // the coroutine ends.
                yield return new WaitForSeconds(duration / count);
            }
            else//最後一個要跑action的那個
            {
                // Last item: same placement rules as above, but its tween carries the action in
                // OnComplete.
                if (i == 0)
                {
                    if (isNeedCore)
                    {
                        expandLists[i].transform.position = core.position;

                        if (action != null)
                        {
                            if (isVertical)
                                expandLists[i].DOMoveY(core.position.y - (coreRY / 2 + ryList[0] / 2 + spacing) * vec.y, duration / count).OnComplete(() =>
                                 {
                                     action();
                                 });
                            else
                                expandLists[i].DOMoveX(core.position.x + (coreRX / 2 + rxList[0] / 2 + spacing) * vec.x, duration / count).OnComplete(() =>
                                 {
                                     action();
                                 });
                        }
                        else
                        {
                            if (isVertical)
                                expandLists[i].DOMoveY(core.position.y - (coreRY / 2 + ryList[0] / 2 + spacing) * vec.y, duration / count);
                            else
                                expandLists[i].DOMoveX(core.position.x + (coreRX / 2 + rxList[0] / 2 + spacing) * vec.x, duration / count);
                        }

                    }
                    else
                        expandLists[i].transform.position = core.position;

                }
                else
                {
                    expandLists[i].transform.position = expandLists[i - 1].position;
                    if (action != null)
                    {

                        if (isVertical)
                            expandLists[i].DOMoveY(expandLists[i - 1].position.y - (ryList[i - 1] / 2 + ryList[i] / 2 + spacing) * vec.y, duration / count).OnComplete(() =>
                             {
                                 action();
                             });
                        else
                            expandLists[i].DOMoveX(expandLists[i - 1].position.x + (rxList[i - 1] / 2 + rxList[i] / 2 + spacing) * vec.x, duration / count).OnComplete(() =>
                             {
                                 action();
                             });
                    }
                    else
                    {

                        if (isVertical)
                            expandLists[i].DOMoveY(expandLists[i - 1].position.y - (ryList[i - 1] / 2 + ryList[i] / 2 + spacing) * vec.y, duration / count);
                        else
                            expandLists[i].DOMoveX(expandLists[i - 1].position.x + (rxList[i - 1] / 2 + rxList[i] / 2 + spacing) * vec.x, duration / count);

                    }
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Typing動畫功能(打字效果)，使用此前須先把Text父元件Animation設為null
    /// </summary>
    #region TypingAnim

    /// <summary>
    /// Typing動畫 初始化(Typing最大佇列此處設為5個)
    /// </summary>
    public void TypingInit()
    {
        // Reallocates every typing array with poolSize entries. The loops elsewhere run to
        // poolSize, so they match the array length only if poolSize is not changed after this
        // call. Calling it again drops all slot bookkeeping.
        stringpool = new string[poolSize];
        stringContent = new string[poolSize];
        textpool = new Text[poolSize];
        coroutines = new IEnumerator[poolSize];
        isFinishedTyping = new bool[poolSize];
        for (int i = 0; i < poolSize; i++)
        {
            // An empty stringContent entry marks a slot as free for TypeString. stringpool is not
            // written anywhere else, so each Typing run starts its visible prefix empty.
            stringContent[i] = stringpool[i] = "";
        }
    }

    /// <summary>
    /// Typing動畫 目標鎖定render完後，觸發此事件
    /// </summary>
    /// <param name="text">反應鏡的text元件</param>
    /// <param name="content">要全部輸出的內容</param>
    /// <param name="typespeed">跑字速度</param>
    /// <param name="action">輸出結束後，進行的事件(選填)</param>
    public void TypeString(Text text, string content, int typespeed, System.Action action = null)
    {
        //若元件上一個未輸出完的Typing字串，現在又要丟入一個更新的字串，可透過此法直接用該元件繼續把本次text內容column.text跑玩
        //把上一段text還return掉即可
        for (int i = 0; i < poolSize; i++)
        {
            // Any unfinished typing on the same Text is stopped and cleared first, so one Text
            // never has two typing coroutines writing to it.
            if (textpool[i] == text)
            {
                if (!isFinishedTyping[i])
                {
                    StopTyping(text, true);//註，把進度條清成空白非常重要，避免InstanceFinishTyping誤動作後，數字停在破設定值(例如超過100)
                }
            }
        }
        // Picks the first free slot. When all poolSize slots are busy, chosenNo keeps its initial
        // 0 and slot 0 is taken over.
        int chosenNo = 0;
        for (int i = 0; i < poolSize; i++)
        {
            if (stringContent[i] == "")
            {
                chosenNo = i;
                break;//找到要跑字的空間了，找到就先跳出來
            }
        }
        // The raw content, tags included, is kept so InstanceFinishTyping can write the whole
        // string at once; being non-empty, it also marks the slot busy. An empty content finishes
        // at once: the coroutine's first run inside StartCoroutine ends without yielding and calls
        // the action before TypeString returns.
        stringContent[chosenNo] = content;
        isFinishedTyping[chosenNo] = false;
        textpool[chosenNo] = text;
        // The enumerator is stored because StopCoroutine needs the same instance that was passed
        // to StartCoroutine.
        coroutines[chosenNo] = Typing(textpool[chosenNo], content, typespeed, stringpool[chosenNo], chosenNo, action);
        StartExternalCoroutine(coroutines[chosenNo]);
    }
    /// <summary>
    /// 遊戲中出字動態效果的迴圈Typing協程
    /// </summary>
    /// <param name="text">當前執行反應的Text元件</param>
    /// <param name="content">出字內容(此時還是含html tag的)</param>
    /// <param name="typespeed">Typing速度，每秒改變出text字數是多少</param>
    /// <param name="tmpstring">實際在text元件上出字的字串(先把text元件上的東西記住)</param>
    /// <param name="chosenNo">佇列中，當前更新渲染文字text的編號</param>
    /// <param name="action">輸出結束後執行此函式(選填)</param>
    /// <returns></returns>
    private IEnumerator Typing(Text text, string content, int typespeed, string tmpstring, int chosenNo, Action action = null)
    {
        //於此處還原上次未跑完的字串，實現不跳字，且可以直接再輸出後續字串
        List<int> htmlCounter = new List<int>(); //htmlCounter.count儲存了總共有幾段html
        // Strips rich-text tags out of content while recording where each one stood. It then
        // reveals the plain characters one per 1/typespeed seconds, re-inserting each tag when its
        // position is reached.
        List<string> htmlList = new List<string>();//htmlList中的字串保留該次<>標記內記的東西 
        // Each tag is removed in place, so the recorded index is its position in the stripped
        // string. For example, "ab<color=red>cd</color>e" becomes "abcde" with indices [2, 4] and
        // tags ["<color=red>", "</color>"].
        for (int i = 0; i < content.Length; i++)//先把所有要跑的html內容存起來記序號
        {
            // A '<' in the last position is left as ordinary text.
            if (i < content.Length - 1)
            {
                if (content[i] == '<')
                {
                    string html = "";
                    htmlCounter.Add(i);
                    // j never advances: each pass removes the character at j so the next one
                    // slides into place, and removal stops after '>' or at the end of the string.
                    for (int j = i; j < content.Length;)
                    {
                        char c2 = content[j];
                        html = html + c2;
                        content = content.Remove(j, 1);
                        if (c2 == '>')
                            break;
                    }
                    htmlList.Add(html);
                }
            }

        }

        int a = 0;
        bool colorSwitch = false;
        string victim = "";
        while (a < content.Length)
        {
            // Tags are expected as open/close pairs. An opening tag moves htmlList[0] into the
            // visible text and keeps htmlList[1] as victim, the closing tag appended on each step
            // until its own position is reached.
            if (htmlCounter.Count > 0)
            {
                if (a == htmlCounter[0])
                {

                    // colorSwitch alternates at each recorded position, so the first, third and
                    // later odd positions open a tagged run and the even ones close it.
                    colorSwitch = !colorSwitch;
                    htmlCounter.RemoveAt(0);


                    if (colorSwitch)
                    {
                        tmpstring = tmpstring + htmlList[0];
                        victim = htmlList[1];
                        htmlList.RemoveAt(0); //htmlList[0]不見了
                        htmlList.RemoveAt(0); //htmlList[0]發好記得移除
                    }
                    else
                        tmpstring = tmpstring + victim;
                }
            }
            // Continuing the example: at a = 2, tmpstring becomes "ab<color=red>c", and the Text
            // shows that plus "</color>" and the invisible "de". At a = 4, "</color>" is appended
            // for good before "e".
            tmpstring = tmpstring + content[a];
            // The untyped rest stays in the string with alpha 0, so it still takes its layout
            // space and the visible letters do not shift as more appear.
            if (colorSwitch == false)
                text.text = tmpstring + "<color=#ffffff00>" + content.Substring(a + 1) + "</color>";//字全部出完(出到最後)
            else
                text.text = tmpstring + victim + "<color=#ffffff00>" + content.Substring(a + 1) + "</color>";//字全部出完(但出到一半，有色塊字，記得把 像素為0的字補起來，否則後續即時Text.text修改，會把之前的有色字叫出來)
            a++;
            // For example, typespeed 20 waits 0.05 s per character. WaitForSeconds resumes no
            // sooner than the next frame, so at most one character per frame appears, and
            // typespeed must be above 0.
            yield return new WaitForSeconds(1.0f / typespeed);//根據每秒出字幾個，去分pass過幾秒
        }//迴圈結束，代表出字完成
        // Reached only when all characters are out; StopTyping and InstanceFinishTyping end the
        // coroutine before this point, so the action runs only on a natural finish. textpool keeps
        // the Text reference, which IsFinishedTyping still finds afterwards.
        if (a >= content.Length)
        {
            isFinishedTyping[chosenNo] = true;  
            stringContent[chosenNo] = "";   //內容要清除，避免InstanceFinishTyping()協程判斷誤動作，例如把進度條的結果，變成栟超過100的數字

            if (action != null)
            {
                action();
            }
        }
    }

    
    /// <summary>
    /// 中斷出字動畫
    /// </summary>
    /// <param name="text">要暫停Typing的元件</param>
    /// <param name="isclear">是否若直接中斷時，要直接清除目前出到一半的字</param>
    public void StopTyping(Text text, bool isclear)
    {
        // Stops every unfinished slot bound to this Text and frees it; finished slots are left
        // alone. Without isclear, the Text keeps whatever partial string was last written,
        // including its transparent tail.
        for (int i = 0; i < poolSize; i++)
        {
            if (textpool[i] == text)
            {
                if (!isFinishedTyping[i])
                {
                    StopCoroutine(coroutines[i]);
                    isFinishedTyping[i] = true;
                    stringContent[i] = "";
                }
            }
        }
        if (isclear)
            text.text = "";
    }

    /// <summary>
    /// 輸入字串(content)結束後，下達該函式之Text會馬上顯示該字串全部結果(不是輸出完之template Text依舊定住上次的輸出字串text void新增強(眉角))
    /// 新人不自覺該函式存在於底層，時常在輸出之際他按下按鈕進行會調用到InstanceFinishTyping函式邏輯的事情，導致出字和按鈕事件動畫互相干擾衝突
    /// </summary>
    /// <param name="text">即使判斷該text元件是否有在typing且未typing結束，若有typing結束字串直接給值</param>
    public void InstanceFinishTyping(Text text)
    {
        // Jumps an unfinished typing to its end by stopping the coroutine and writing the stored
        // raw content, tags included, so the full text appears at once; then it frees the slot. A
        // Text that has finished or never typed is left unchanged.
        for (int i = 0; i < poolSize; i++)
        {
            if (text == textpool[i])
            {
                if (!isFinishedTyping[i])
                {
                    StopCoroutine(coroutines[i]);
                    text.text = stringContent[i];
                    isFinishedTyping[i] = true;
                    stringContent[i] = "";
                }
            }
        }
    }

    /// <summary>
    /// 務必現在這行字串有正常typing(有用TypeString功能)再使用此函式，檢查輸出中的text元件，內容是否常已輸出結束
    /// 任意時刻，由佇列中，找出該text元件為主角的typing來查看有無結束
    /// (原作用是想確認在輸出中時，是不是不該讓使用者按到該按鈕，這不可能，也沒必要為此建構)
    /// </summary>
    /// <param name="text">想查詢是否正在typing或是否已完成typing的text元件</param>
    /// <returns>是否正在typing，是不是已完成typing</returns>
    public bool IsFinishedTyping(Text text)
    {
        // Returns the flag of the first slot whose Text matches. A Text never passed to TypeString
        // reports true, as if finished.
        for (int i = 0; i < poolSize; i++)
        {
            if (text == textpool[i])
            {
                return isFinishedTyping[i];
            }
        }
        return true;
    }
    #endregion

    /// <summary>
    /// 基礎Animation腳本只有Monobehaviour型態協程的功能，其外部功能函式中的動畫效果若要使用協程輔助，須透過下列這個妙招，去把想執行協程的函式，傳進來執行 (為原本要存在瓦解中腳本的功能，因為個人喜好不喜歡慣例上設定)
    /// </summary>
    /// <param name="numerator">IEnumartor型態函式(一般來說畫面渲染上協程函式定義一定都是該型態)</param>
    public void StartExternalCoroutine(IEnumerator numerator)
    {
        // The enumerator runs on this component, so each helper's coroutine lasts as long as this
        // singleton stays active, regardless of whether the animated objects' own components are
        // enabled.
        StartCoroutine(numerator);
    }
}
