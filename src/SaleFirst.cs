/// <summary>
/// 首充礼包: blood packs, coins and gems.
/// </summary>
public class SaleFirst : SaleBasic
{
    protected override void Show()
    {
        SetText("Label_Blood", sale.bloodCount);
        SetText("Label_Coin", sale.coin);
        SetText("Label_Gem", sale.gem);
    }

    protected override RaldabexPayObserver.PAY_IDS GetPayId()
    {
        return RaldabexPayObserver.PAY_IDS.SALE_FIRST;
    }
}
