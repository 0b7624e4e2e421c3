/*
 * Shows a pop-up menu of buttons beside a hovered UI element, one button per label, with each
 * click running the matching action and then closing the menu. Buttons are pooled: surplus ones
 * are hidden and missing ones are created from the prefab. Each frame while shown, the menu closes
 * when the hovered object disappears or a left mouse press lands outside the buttons, which the
 * buttons report through their enter and exit callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtentedButtonPack : MonoBehaviour
{
    private static ExtentedButtonPack instance;
    private Transform buttonPack;
    private GameObject hoveredGameObject;

    public GameObject buttonPrefab;
    List<EventTriggerScriptable> buttons = new List<EventTriggerScriptable>();

    bool isActive = true;
    bool isOnButton;

    public static ExtentedButtonPack Instance
    {
        get
        {
            return instance;
        }

    }

    private void Awake()
    {

        instance = this;
        isActive = false;
        buttonPack = transform.Find("ButtonPack").GetComponent<Transform>();
        buttonPack.gameObject.SetActive(false);
    }

    public void ShowButton(List<string> btnText, List<Action> btnAct, Transform hoveredTrans)
    {
        buttonPack.gameObject.SetActive(true);
        // Places the menu at the hovered element's position, shifted right by half its sizeDelta
        // width; sizeDelta.x 200 at x 500 gives x 600.
        transform.position = GetAppearPos(hoveredTrans);
        isActive = true;
        int num = btnText.Count;
        SetAvailableButton(num);
        for (int i = 0; i < num; i++)
        {
            // Copied per iteration so each closure keeps its own index; btnAct needs at least as
            // many entries as btnText.
            int index = i;
            buttons[i].SetClickAction(() => 
            {
                if (btnAct[index] != null)
                {
                    btnAct[index]();

                }
                Hide();
            });
            buttons[i].GetComponentInChildren<Text>().text = btnText[i];
        }
        // Set last, and Update reads it while active, so a menu shown for a hovered item hides
        // itself once that item leaves the hierarchy or is destroyed.
        hoveredGameObject = hoveredTrans.gameObject;
    }

    Vector2 GetAppearPos(Transform hoveredTrans)
    {
        var rt = hoveredTrans.GetComponent<RectTransform>();
        float x = rt.sizeDelta.x / 2 + hoveredTrans.position.x;
        float y = hoveredTrans.position.y;
        return new Vector2(x, y);
    }

    private void Update()
    {
        if (isActive)
        {
            if (hoveredGameObject == null || !hoveredGameObject.activeInHierarchy)
            {
                Hide();
            }
            // isOnButton stays true while the pointer is over a button, so a press there is left
            // for the click callback instead of closing the menu first.
            if (!isOnButton && Input.GetMouseButtonDown(0))
            {
                Hide();
            }
        }
    }

    private void Hide()
    {
        buttonPack.gameObject.SetActive(false);
        isOnButton = false;
        isActive = false;
    }

    void SetAvailableButton(int neededNumber)
    {
        int btnNum = 0;
        foreach (var button in buttons)
        {
            button.gameObject.SetActive_Check(btnNum < neededNumber);
            btnNum++;
        }
        for (int i = btnNum; i < neededNumber; i++)
        {
            var ets = Instantiate(buttonPrefab, buttonPack).GetComponent<EventTriggerScriptable>();
            ets.SetEnterAction(() =>
            {
                isOnButton = true;
            });
            ets.SetExitAction(() =>
            {
                isOnButton = false;
            });
            buttons.Add(ets);
        }
    }
}
