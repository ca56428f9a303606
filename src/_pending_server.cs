// Pending (server group): members of other groups' types that the server work uses, declared here until
// the real ones land on main (data: Data, SlotData, DataManager.GetBuyDataByID; MailBean, whose file
// MailItem.cs waits for the UI/HUD/state types). The coordinator drops this file then.
public class Data
{
}

public class SlotData : Data
{
    public int Type { get; set; }
    public int ExtraData { get; set; }
    public int Amount { get; set; }
}

public class DataManager
{
    public static BuyData GetBuyDataByID(int id)
    {
        return null;
    }
}

public class MailBean
{
    public int EmailID;
    public string SendID;
    public string ReceiveID;
    public string Title;
    public string Content;
    public SlotData[] MultipleItem;
    public System.DateTime SendTime;
    public bool IsChecked;
}
