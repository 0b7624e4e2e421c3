/*
 * Routes string event codes to subscribed MonoBase components: a dictionary maps each code to its
 * subscriber list, the RegisterEvent and RemoveEvent overloads maintain it, and OnSendEvent calls
 * Execute on each subscriber of a code in registration order. Init must run before the other
 * methods, because it sets the static Instance and creates the dictionary they use.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by event code; an entry is created on a code's first registration and holds each
    /// subscriber once, in registration order.
    /// </summary>
    private Dictionary<string, List<MonoBase>> registedEvents;
    public static EventManager Instance;

    public EventManager()
    {

    }
    public void Init()
    {
        // The first component to call Init stays Instance, and a later one destroys itself instead
        // of replacing it.
        if (Instance != this && Instance != null)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
        registedEvents = new Dictionary<string, List<MonoBase>>();
        Debug.Log("事件管理器注册完毕");
    }
    

    /// <summary>
    /// 清除事件
    /// </summary>
    public void ClearEvents()
    {
        registedEvents.Clear();
    }
    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="eventCode">事件码</param>
    public void RegisterEvent(string eventCode, MonoBase mono)
    {
        if (registedEvents.ContainsKey(eventCode))
        {
            var list = registedEvents[eventCode];
            // A repeated registration of the same component is logged and ignored, so one send
            // reaches each component once.
            if (list.Contains(mono))
            {
                Debug.LogError(mono.name + "'event" + eventCode + "has been registed");
            }
            else
            {
                list.Add(mono);
            }
        }
        else
        {
            registedEvents.Add(eventCode, new List<MonoBase>() { mono });
        }
    }
    /// <summary>
    /// 注册一组事件为相同的事件
    /// </summary>
    public void RegisterEvent(string[] eventCodes, MonoBase mono)
    {
        for (int i = 0; i < eventCodes.Length; i++)
        {
            RegisterEvent(eventCodes[i], mono);
        }
    }
    /// <summary>
    /// 注销事件
    /// </summary>
    public void RemoveEvent(string code, MonoBase mono)
    {
        // Removing from an unknown code logs the code and an error, then changes nothing.
        if (!registedEvents.ContainsKey(code))
        {
            Debug.Log(code);
            Debug.LogError("No Such Event");
            return;
        }
        var list = registedEvents[code];
        // When the one subscriber left is this component, the whole entry is removed so the code no
        // longer appears in the dictionary.
        if (list.Count == 1 && list[0] == mono)
        {
            registedEvents.Remove(code);
        }
        else
        {
            list.Remove(mono);
        }
    }
    /// <summary>
    /// 注销多个事件
    /// </summary>
    public void RemoveEvent(string[] codes, MonoBase mono)
    {
        for (int i = 0; i < codes.Length; i++)
        {
            RemoveEvent(codes[i], mono);
        }
    }
    /// <summary>
    /// 发出事件，有监听该事件的mono会执行该事件
    /// </summary>
    /// <param name="code">事件代码</param>
    /// <param name="args">附加参数</param>
    public void OnSendEvent(string code, object args = null)
    {
        // A code with no subscribers is ignored, and args reaches each Execute unchanged, so the
        // default arrives as null.
        if (!registedEvents.ContainsKey(code))
        {
            return;
        }
        var list = registedEvents[code];
        foreach (var mono in list)
        {
            mono.Execute(code, args);
        }
    }
}
