/// <summary>
/// Holds a tried item's id with its inventory slot index and tab; ContainsID searches these by id.
/// </summary>
public class TriedItemsStruct
{
    public string id;
    public int indexInInvSlots;
    public int currentTab;
    
    public TriedItemsStruct(string id, int indexInInvSlots, int currentTab)
    {
        this.id = id;
        this.indexInInvSlots = indexInInvSlots;
        this.currentTab = currentTab;
    }
}
