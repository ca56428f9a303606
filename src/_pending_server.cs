// Pending (server group): MailBean, whose file MailItem.cs waits for the UI/HUD/state types.
// The coordinator drops this file when MailItem.cs compiles.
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
