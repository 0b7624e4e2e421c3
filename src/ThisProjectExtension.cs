using System.Collections.Generic;

public static class ThisProjectExtension
{
    /// <summary>
    /// Linear scan with ordinal string equality; an empty list returns false.
    /// </summary>
    public static bool ContainsID(this List<TriedItemsStruct> origin, string id)
    {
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

}
