// Stand-in for the billing SDK's result types (IAPResult): the bought item and the callback the
// restore call answers through. The item is the game's BuyData row.
public class IAPResult
{
    public class BuyData : global::BuyData
    {
    }

    public delegate void EventResultWithPayItem(BuyData payItem);
}
