using UnityEngine;

/// <summary>
/// Base of the Sale_* popups: shows the price, pays through the billing observer and hands the
/// goods over only on a paid answer. Closing or a finished purchase destroys the popup.
/// </summary>
public abstract class SaleBasic : MonoBehaviour
{
    protected Sale sale;

    void Awake()
    {
        GameTools.SetButton(gameObject, "Button_Buy", OnButtonBuy);
        GameTools.SetButton(gameObject, "Button_Close", OnButtonClose);
    }

    public void Init(Sale sale)
    {
        this.sale = sale;
        SetText("Label_Price", sale.price + "元");
        Show();
    }

    protected void SetText(string path, object value)
    {
        GameTools.GetComponent<UILabel>(gameObject, path).text = value.ToString();
    }

    /// <summary>
    /// 显示礼包内容
    /// </summary>
    protected abstract void Show();

    /// <summary>
    /// 计费点
    /// </summary>
    protected abstract RaldabexPayObserver.PAY_IDS GetPayId();

    void OnButtonBuy()
    {
        RaldabexPayObserver.instance.Pay(GetPayId(), OnPayResult);
    }

    void OnPayResult(int index, bool result)
    {
        // An unpaid answer leaves the popup open and grants nothing.
        if (result)
        {
            SaleManager.BuyInPopup(sale, OnBuyFinish);
        }
    }

    void OnBuyFinish()
    {
        Destroy(gameObject);
    }

    void OnButtonClose()
    {
        Destroy(gameObject);
    }
}
