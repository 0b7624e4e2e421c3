/*
 * Drives one tooltip panel: Show fills two Text components with the tip, fades the visible one in
 * from transparent over 0.3 seconds and moves the panel to the cursor, choosing a pivot so the
 * panel opens toward the screen's centre. ShowText swaps the text alone, and Hide deactivates the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A single shared tooltip; any hovered element shows its text here, and a mouse press or the
/// hovered object leaving the hierarchy or being destroyed hides it.
/// </summary>
public class TooltipAppearance : MonoBehaviour
{
    private static TooltipAppearance instance;
    private RectTransform rt;
    private Text visualText;
    private Text sizeText;
    private Color visualTextOriColor;
    private int width;                 //屏幕宽度
    private int height;                //屏幕高度
    private Transform tipTransform;
    private GameObject hoveredGameObject;

    bool isActive = true;

    public static TooltipAppearance Instance
    {
        get
        {
            return instance;
        }

    }

    protected void Awake()
    {
        instance = this;
        isActive = false;
        // Screen size is read once here, so later resolution changes don't reach SetPosition.
        width = Screen.width;
        height = Screen.height;
        tipTransform = transform.Find("Tip").GetComponent<Transform>();
        rt = tipTransform.GetComponent<RectTransform>();
        visualText = tipTransform.Find("VisualText").GetComponent<Text>();
        sizeText = tipTransform.GetComponent<Text>();
        visualTextOriColor = visualText.color;
        tipTransform.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (isActive)
        {
            if (hoveredGameObject == null || !hoveredGameObject.activeInHierarchy)
            {
                Hide();
            }

            if (Input.GetMouseButtonDown(0))
            {
                Hide();
            }
        }

    }


    public void Show(string tip, GameObject _hoveredGameObject)
    {
        isActive = true;
        hoveredGameObject = _hoveredGameObject;
        
        tipTransform.gameObject.SetActive(true);
        TuneAlphaToZero();
        sizeText.text = tip;
        visualText.text = tip;
        visualText.DOFade(1, 0.3f);
        // SetPosition runs twice and sets the same pivot each time, as its result depends only on
        // the mouse and the cached screen size.
        transform.position = new Vector3(SetPosition().x, SetPosition().y, 0);
    }

    /// <summary>
    /// 通过tip的锚点位置，调整tooltip位置
    /// </summary>
    public Vector2 SetPosition()
    {
        // Each axis past the centre flips the pivot toward that side and nudges the point inward
        // by a screen-scaled integer offset; at 1920x1080, mouse (1500, 200) sets pivot (1, 0) and
        // returns (1498, 201), so the panel opens up and left. Integer division makes the x offset
        // 1 at width 1280 and the y offset 0 at height 720; an axis exactly at the centre gets no
        // offset.
        Vector2 oriPos = Input.mousePosition;
        Vector2 p = oriPos;
        Vector2 p2 = new Vector2(0, 1);
        float posx = oriPos.x / width;
        float posy = oriPos.y / height;
        if (posx < 0.5f)
        {
            p2.x = 0;
            rt.pivot = p2;
            p.x += (2 * width / 1920);
        }
        if (posx > 0.5f)
        {
            p2.x = 1;
            rt.pivot = p2;
            p.x -= (2 * width / 1920);
        }
        if (posy < 0.5f)
        {
            p2.y = 0;
            rt.pivot = p2;
            p.y += (height / 1080);
        }
        if (posy > 0.5f)
        {
            p2.y = 1;
            rt.pivot = p2;
            p.y -= (height / 1080);
        }
        return p;
    }

    public void Hide()
    {
        isActive = false;
        tipTransform.gameObject.SetActive(false);
    }

    public void ShowText(string tip)
    {
        sizeText.text = tip;
        visualText.text = tip;
    }

    private void TuneAlphaToZero()
    {
        visualText.color = new Color(visualTextOriColor.r, visualTextOriColor.g, visualTextOriColor.b, 0);
    }
}
