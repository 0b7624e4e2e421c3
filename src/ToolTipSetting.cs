/*
 * Feeds this element's tip text to the shared tooltip while the pointer is over it. Entering shows
 * the tooltip at the cursor; if the text changes while hovered, Update swaps only the text,
 * without a new fade or position; leaving hides the shared tooltip.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolTipSetting : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    TooltipAppearance toolTip;
    GameObject TooltipModule;
    [SerializeField] string tipKey;
    string lastFrameTipKey;

    bool pointerOver;

    public string Tip
    {
        get
        {
            return tipKey;
        }
        set
        {
            tipKey = value;
        }
    }


    void Start()
    {
        toolTip = TooltipAppearance.Instance;
    }

    private void Update()
    {
        // lastFrameTipKey records the last text sent; an empty key is never sent, so nothing
        // shows.
        if (pointerOver && lastFrameTipKey != tipKey)
        {
            UpdateTipText();
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        UpdateTip();
        pointerOver = true;
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        pointerOver = false;
        toolTip.Hide();
    }

    public void UpdateTip()
    {
        if (tipKey.IsNullOrEmpty())
            return;
        toolTip.Show(tipKey, gameObject);
        lastFrameTipKey = tipKey;
    }

    private void UpdateTipText()
    {
        if (tipKey.IsNullOrEmpty())
            return;
        toolTip.ShowText(tipKey);
        lastFrameTipKey = tipKey;
    }

    public void Hide()
    {
        toolTip.Hide();
    }

    public void SetTip(string _tips)
    {
        tipKey = _tips;
    }

}
