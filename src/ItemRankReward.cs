/*
 * Shows one rank reward as a count and a texture chosen by reward ID. A prop reward builds a
 * temporary Equipment of type Prop with the matching PropIndex, and a coin or gem reward builds a
 * Currency. That object is then passed to ShowModelManager for the texture.
 */
using UnityEngine;

public class ItemRankReward : ItemBasic
{
    UILabel labelCount;
    UITexture textureIcon;

    Equipment equipment;
    Currency currency;

    public override void DoInit()
    {
        labelCount = GameTools.GetComponent<UILabel>(gameObject, "Label_Count");
        textureIcon = GameTools.GetComponent<UITexture>(gameObject, "Icon");
    }

    public void Init(int ID,int count)
    {
        Show(ID,count);
    }

    void Show(int ID,int count)
    {
        labelCount.text = count.ToString();

        // An ID that matches no case sets only the count and keeps whatever texture the widget
        // already had.
        switch(ID)
        {
            case PropManager.REWARD_ID_GRENADE:
                equipment = new Equipment();
                equipment.type = (int)EquipmentType.Prop;
                equipment.index = (int)PropIndex.Grenade;
                textureIcon.mainTexture = ShowModelManager.GetTexture(equipment);
                break;

            case PropManager.REWARD_ID_BLOOD:
                equipment = new Equipment();
                equipment.type = (int)EquipmentType.Prop;
                equipment.index = (int)PropIndex.Blood;
                textureIcon.mainTexture = ShowModelManager.GetTexture(equipment);
                break;

            case PropManager.REWARD_ID_SUPPORT:
                equipment = new Equipment();
                equipment.type = (int)EquipmentType.Prop;
                equipment.index = (int)PropIndex.Support;
                textureIcon.mainTexture = ShowModelManager.GetTexture(equipment);
                break;

            case PropManager.REWARD_ID_COIN:
                currency = new Currency();
                textureIcon.mainTexture = ShowModelManager.GetTexture(currency);
                break;
            case PropManager.REWARD_ID_GEM:
                currency = new Currency();
                // A gem differs from a coin only by isGem; a freshly made Currency stands for
                // coins.
                currency.isGem = true;
                textureIcon.mainTexture = ShowModelManager.GetTexture(currency);
                break;
        }

                
    }

}
