/*
 * Base for components that use the event system: a subclass calls Init, then RegisterEvent with
 * one or more codes, overrides Execute to handle them and calls SendEvent to broadcast through
 * EventManager.Instance. eventLists records the registered codes so OnDestroy can unregister all
 * of them.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
public class MonoBase : SerializedMonoBehaviour
{
    public List<string> eventLists;

    public MonoBase()
    {

    }
    /// <summary>
    /// 执行事件时的回调方法
    /// </summary>
    public virtual void Execute(string eventcode, object args) { }
    /// <summary>
    /// 建议在Awake()中执行
    /// </summary>
    public virtual void Init()
    {
        this.eventLists = new List<string>();
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="eventCode">事件码</param>
    protected void RegisterEvent(params string[] eventCode)
    {
        // eventLists must already exist, so Init has to run before this.
        eventLists.AddRange(eventCode);
        EventManager.Instance.RegisterEvent(eventCode, this);
    }

    /// <summary>
    /// 注销自己注册的所有事件
    /// </summary>
    private void UnRegister()
    {
        EventManager.Instance.RemoveEvent(eventLists.ToArray(), this);
        eventLists.Clear();
    }

    protected virtual void OnDestroy()
    {
        if (this.eventLists == null || eventLists.Count <= 0)
        {
            return;
        }
        UnRegister();
    }
    /// <summary>
    /// 发送事件
    /// </summary>
    /// <param name="code">事件码</param>
    /// <param name="args">传递的参数</param>
    public virtual void SendEvent(string code, object args = null)
    {
        EventManager.Instance.OnSendEvent(code, args);
    }
}
