/// <summary>
/// 资源礼包: coins and gems; the time-limited one is the daily pack.
/// </summary>
public class SaleCurrency : SaleBasic
{
    protected override void Show()
    {
        SetText("Label_Coin", sale.coin);
        SetText("Label_Gem", sale.gem);
    }

    protected override RaldabexPayObserver.PAY_IDS GetPayId()
    {
        return sale.isTimeLine ? RaldabexPayObserver.PAY_IDS.SALE_CURRENCY_TIME : RaldabexPayObserver.PAY_IDS.SALE_CURRENCY;
    }
}
