using UnityEngine;

/// <summary>
/// Gem top-up store over the paused game. Each pack pays through RaldabexPayObserver and its gems
/// are added only on a paid result; closing removes the store and resumes the game.
/// </summary>
public class PopupCurrencyShop : MonoBehaviour
{
    private RaldabexPayObserver.PAY_IDS[] packs = new RaldabexPayObserver.PAY_IDS[] {
        RaldabexPayObserver.PAY_IDS.CHARGE_20_GEM,
        RaldabexPayObserver.PAY_IDS.CHARGE_45_GEM,
        RaldabexPayObserver.PAY_IDS.CHARGE_96_GEM,
        RaldabexPayObserver.PAY_IDS.CHARGE_188_GEM,
        RaldabexPayObserver.PAY_IDS.CHARGE_400_GEM,
    };

    void Awake()
    {
        for (int i = 0; i < packs.Length; i++)
        {
            // payParams row: apicode, price in fen, amount, name, number (= gems), desc, other.
            string[] param = RaldabexPayObserver.instance.payParams[(int)packs[i]];
            GameTools.GetComponent<UILabel>(gameObject, "Item" + i + "/Label_Info").text = param[5];
            GameTools.GetComponent<UILabel>(gameObject, "Item" + i + "/Label_Price").text = GameTools.String2Int(param[1]) / 100 + "元";

            RaldabexPayObserver.PAY_IDS id = packs[i];
            GameTools.SetButton(gameObject, "Item" + i + "/Button_Buy", () => RaldabexPayObserver.instance.Pay(id, OnPayResult));
        }
        GameTools.SetButton(gameObject, "Button_Close", OnButtonClose);
    }

    private void OnPayResult(int index, bool result)
    {
        if (result)
        {
            Currency currency = new Currency();
            currency.isGem = true;
            currency.value = GameTools.String2Int(RaldabexPayObserver.instance.payParams[index][4]);
            PropManager.BuyCurrency(currency);
        }
    }

    private void OnButtonClose()
    {
        GameTools.GamePause(false);
        Destroy(gameObject);
    }
}
