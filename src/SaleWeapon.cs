/// <summary>
/// 武器礼包: one sale weapon, shown by name and its preview texture.
/// </summary>
public class SaleWeapon : SaleBasic
{
    protected override void Show()
    {
        SetText("Label_Name", sale.weapon.showName);
        GameTools.GetComponent<UITexture>(gameObject, "Texture_Model").mainTexture = ShowModelManager.GetSaleWeaponTexture(sale.weapon);
    }

    protected override RaldabexPayObserver.PAY_IDS GetPayId()
    {
        return RaldabexPayObserver.PAY_IDS.SALE_WEAPON;
    }
}
