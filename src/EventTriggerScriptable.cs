/*
 * Forwards pointer enter, exit, click and down events to callbacks stored on the component, one
 * per event, all gated by a single interactable flag. Setters keep the previous callback when
 * given null, and while the flag is false both the setters and the event handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class EventTriggerScriptable : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,IPointerDownHandler
{

    private Action pointerEnter;
    private Action pointerExit;
    private Action pointerClick;
    private Action pointerDown;
    /// <summary>
    /// Starts true so callbacks set right after instantiation are stored.
    /// </summary>
    private bool isInteractable = true;

    public void SetInteractable(bool isInteractable)
    {
        this.isInteractable = isInteractable;
    }


    public void SetEnterAction(Action action)
    {
        // A set made while non-interactable is dropped, not deferred; turning the flag back on
        // later leaves the previous callback in place.
        if (!isInteractable)
            return;
        if (action != null)
            this.pointerEnter = action;
    }


    public void SetExitAction(Action action)
    {
        if (!isInteractable)
            return;
        if (action != null)
            this.pointerExit = action;
    }


    public void SetClickAction(Action action)
    {
        if (!isInteractable)
            return;
        if (action != null)
            this.pointerClick = action;
    }


    public void SetPointerDownAction(Action action)
    {
        if (!isInteractable)
            return;
        if (action != null)
            this.pointerDown = action;
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        // Checked at event time too, so turning the flag off silences callbacks already stored.
        if (!isInteractable)
            return;
        if (pointerExit != null)
            pointerExit();
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isInteractable)
            return;
        if (pointerClick != null)
            pointerClick();
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isInteractable)
            return;
        if (pointerEnter != null)
            pointerEnter();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isInteractable)
            return;
        if (pointerDown != null)
            pointerDown();
    }
}
