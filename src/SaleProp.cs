/// <summary>
/// 道具礼包: grenades, supports and blood packs.
/// </summary>
public class SaleProp : SaleBasic
{
    protected override void Show()
    {
        SetText("Label_Grenade", sale.grenadeCount);
        SetText("Label_Support", sale.supportCount);
        SetText("Label_Blood", sale.bloodCount);
    }

    protected override RaldabexPayObserver.PAY_IDS GetPayId()
    {
        return RaldabexPayObserver.PAY_IDS.SALE_PROP;
    }
}
