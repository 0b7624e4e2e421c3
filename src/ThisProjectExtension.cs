/*
 * Extension helpers: a tried-item id search, a change-only SetActive, and a null-tolerant string
 * check.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ThisProjectExtension
{
    public static bool ContainsID(this List<TriedItemsStruct> origin, string id)
    {
        // Linear scan that stops at the first matching id; an empty list returns false.
        bool found = false;
        foreach (var item in origin)
        {
            if (item.id == id)
            {
                found = true;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// Calls SetActive only when the state would change.
    /// </summary>
    public static void SetActive_Check(this GameObject gameObject, bool value)
    {
        if (gameObject.activeSelf != value)
        {
            gameObject.SetActive(value);
        }
    }

    public static bool IsNullOrEmpty(this string value)
    {
        // Callable on a null string, since extension method calls are static.
        return string.IsNullOrEmpty(value);
    }

}
