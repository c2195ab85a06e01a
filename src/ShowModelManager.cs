/*
 * Persistent singleton that supplies render textures and 3D preview models for equipment, gifts,
 * currencies and sale items. Awake loads all six texture arrays from Resources using the name
 * tables and binds the sale models at once. Weapon, armor and prop models are bound about half a
 * second later by EnterGame_Invoke. Static lookups then map an item's type and index to a texture
 * or a ShowModel; sale items are split between the three random goods and specific sale weapons.
 * It also rebuilds the main weapon shown under weaponModelParent and moves the turning camera onto
 * whichever model is being inspected.
 */
using UnityEngine;

public class ShowModelManager : MonoBehaviour
{
    /// <summary>
    /// Each texture array runs parallel to its name table: entry i is loaded from that kind's
    /// folder plus name i.
    /// </summary>
    private RenderTexture[] texturesWeapon;
    private RenderTexture[] texturesArmor;
    private RenderTexture[] texturesProp;
    private RenderTexture[] texturesSale;
    private RenderTexture[] texturesCurrency;
    private RenderTexture[] texturesSaleWeapon;
    #region "models"
    /// <summary>
    /// modelsWeapon, modelsArmor and modelsProp stay null until EnterGame_Invoke runs, about 0.5
    /// seconds after Awake, so lookups into them before then have no array to index.
    /// </summary>
    private ShowModel[] modelsWeapon;
    private ShowModel[] modelsArmor;
    private ShowModel[] modelsProp;
    private ShowModel[] modelsSale;
    private ShowModel[] modelsSaleWeapon;
    #endregion
    private TurnCamera turnCamera;

    public GameObject weaponModelParent;
    private GameObject weaponShow;

    /// <summary>
    /// Set in Awake; every static member reads through it, so this component must have woken first.
    /// </summary>
    private static ShowModelManager instance;

    /// <summary>
    /// The equipment the turning camera was last attached to, kept so that repeated requests for it
    /// only reset the camera.
    /// </summary>
    private static Equipment oldEqmt;

    #region "句柄"
    /// <summary>
    /// A weapon's position in this table is its equipment index for texture and model lookups; for
    /// example, index 13 is Gun13_M4Gold, which Weapon gifts also use.
    /// </summary>
    private string[] weaponsName = new string[]
    {
        "Gun0_M4", 
        "Gun1_JianCi",
        "Gun2_BaoFeng",
        "Gun3_ShaLuZhiShou",
        "Gun4_HuoShe",
        "Gun5_ZiDanFengBao",
        "Gun6_HuiMieZhe",
        "Gun7_JuRenZhiNu",
        "Gun8_SiWangZhiLun",
        "Gun9_YingYan",
        "Gun10_ShenSheShou",
        "Gun11_SiGuang",
        "Gun12_HuangLong",
        "Gun13_M4Gold"
    };

    private string[] armorsName = new string[]
    {
        "Armor0",
        "Armor1",
        "Armor2",
        "Armor3"
    };

    private string[] propsName = new string[] 
    {
        "Blood",
        "Support",
        "Grenade"
    };

    private string[] currencyName = new string[] 
    {
        "Currency0",
        "Currency1",
    };

    /// <summary>
    /// This order fixes each sale weapon's slot in texturesSaleWeapon and modelsSaleWeapon;
    /// GetSaleWeaponTexture maps weapon indexes 3, 4, 7, 8, 12 and 10 onto slots 0 to 5 in this
    /// order.
    /// </summary>
    private string[] saleWeaponsName = new string[]
    {
        "Gun3_ShaLuZhiShou",
        "Gun4_HuoShe",
        "Gun7_JuRenZhiNu",
        "Gun8_SiWangZhiLun",
        "Gun12_HuangLong",
        "Gun10_ShenSheShou"
    };

    /// <summary>
    /// Indexed by an equipment's saleType when its sale index is 0 to 2.
    /// </summary>
    private string[] saleName = new string[]
    {
        "Currency",//超值货币 //随机商品
        "Exp",     //升级卡 //随机商品
        "Prop",    //道具 //随机商品
    };
    #endregion

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);

        texturesWeapon = new RenderTexture[weaponsName.Length];
        for (int i = 0; i < texturesWeapon.Length; i++)
        {
            texturesWeapon[i] = Resources.Load("RenderTextures/Weapons/" + weaponsName[i]) as RenderTexture;
        }

        texturesArmor = new RenderTexture[armorsName.Length];
        for (int i = 0; i < texturesArmor.Length; i++)
        {
            texturesArmor[i] = Resources.Load("RenderTextures/Armors/" + armorsName[i]) as RenderTexture;
        }

        texturesProp = new RenderTexture[propsName.Length];
        for (int i = 0; i < texturesProp.Length; i++)
        {
            texturesProp[i] = Resources.Load("RenderTextures/Props/" + propsName[i]) as RenderTexture;
        }

        texturesSale = new RenderTexture[saleName.Length];
        for (int i = 0; i < texturesSale.Length; i++)
        {
            texturesSale[i] = Resources.Load("RenderTextures/Sale/" + saleName[i]) as RenderTexture;
        }

        texturesCurrency = new RenderTexture[currencyName.Length];
        for (int i = 0; i < texturesCurrency.Length; i++)
        {
            texturesCurrency[i] = Resources.Load("RenderTextures/Currency/" + currencyName[i]) as RenderTexture;
        }
        //出售的武器
        texturesSaleWeapon = new RenderTexture[saleWeaponsName.Length];
        for (int i = 0; i < texturesSaleWeapon.Length; i++)
        {
            // Sale weapon textures load from the Sale folder, beside the three random-goods
            // textures, not from Weapons.
            texturesSaleWeapon[i] = Resources.Load("RenderTextures/Sale/" + saleWeaponsName[i]) as RenderTexture;
        }

        modelsSale = new ShowModel[saleName.Length];
        for (int i = 0; i < modelsSale.Length; i++)
        {
            // Sale models are bound and initialised here in Awake, unlike the other kinds, which
            // wait for EnterGame_Invoke.
            modelsSale[i] = transform.FindChild("Sale/" + saleName[i]).GetComponent<ShowModel>();
            modelsSale[i].Init();
        }

        modelsSaleWeapon = new ShowModel[saleWeaponsName.Length];
        for (int i = 0; i < saleWeaponsName.Length; i++)
        {
            modelsSaleWeapon[i] = transform.FindChild("Sale/" + saleWeaponsName[i]).GetComponent<ShowModel>();
            modelsSaleWeapon[i].Init();
        }

        turnCamera = transform.FindChild("TurnCamera").gameObject.GetComponent<TurnCamera>();

        Invoke("EnterGame_Invoke", 0.5f);
    }

    private void EnterGame_Invoke()
    {
        modelsWeapon = new ShowModel[weaponsName.Length];
        for (int i = 0; i < modelsWeapon.Length; i++)
        {
            modelsWeapon[i] = transform.FindChild("Weapons/" + weaponsName[i]).GetComponent<ShowModel>();
            modelsWeapon[i].Init();
            modelsWeapon[i].ShowCamera(false);
        }

        modelsArmor = new ShowModel[armorsName.Length];
        for (int i = 0; i < modelsArmor.Length; i++)
        {
            modelsArmor[i] = transform.FindChild("Armors/" + armorsName[i]).GetComponent<ShowModel>();
            modelsArmor[i].Init();
            modelsArmor[i].ShowCamera(false);
        }

        modelsProp = new ShowModel[propsName.Length];
        for (int i = 0; i < modelsProp.Length; i++)
        {
            modelsProp[i] = transform.FindChild("Props/" + propsName[i]).GetComponent<ShowModel>();
            modelsProp[i].Init();
            modelsProp[i].ShowCamera(false);
        }
    }

    void Start()
    {
        // Builds the initial show weapon from the equipped main weapon.
        UpdateWeapon();
    }

    public static void ShowModels(bool isShow)
    {
        // Hiding the manager's GameObject also hides every child model and camera.
        instance.gameObject.SetActive(isShow);
    }

    public static RenderTexture GetTexture(Equipment equipment)
    {
        switch (equipment.type)
        {
            // Light, heavy and sniper weapons all share the weapon texture array, indexed by
            // equipment.index.
            case (int)EquipmentType.LightWeapon:
            case (int)EquipmentType.HeavyWeapon:
            case (int)EquipmentType.Sniper:
                // For example, a sniper with index 9 reads texturesWeapon[9], which was loaded
                // from Gun9_YingYan.
                return instance.texturesWeapon[equipment.index];
            case (int)EquipmentType.Armor:
                return instance.texturesArmor[equipment.index];
            case (int)EquipmentType.Prop:
                return instance.texturesProp[equipment.index];
            case (int)EquipmentType.Sale:
                // Indexes 0 to 2 are the random goods, picked by saleType; any other index is
                // treated as a sale weapon.
                if (equipment.index == 0 || equipment.index == 1 || equipment.index == 2)
                {
                    return instance.texturesSale[equipment.saleType];
                }
                else
                {
                    return GetSaleWeaponTexture(equipment);
                }
            default:
                // Any equipment type without a case gives null.
                return null;
        }
    }

    public static RenderTexture GetTexture(Currency currency)
    {
        // Gems use Currency0; everything else uses Currency1.
        return instance.texturesCurrency[currency.isGem ? 0 : 1];
    }

    public static RenderTexture GetTexture(Gift gift)
    {
        // Gifts reuse the other kinds' textures. Coins and gems use the currency textures.
        // Grenade, blood and support use props 2, 0 and 1. Weapons use Gun13_M4Gold and armor uses
        // Armor2.
        switch (gift.type)
        {
            case (int)GiftType.Coin:
                return instance.texturesCurrency[1];
            case (int)GiftType.Gem:
                return instance.texturesCurrency[0];
            case (int)GiftType.Grenade:
                return instance.texturesProp[2];
            case (int)GiftType.Blood:
                return instance.texturesProp[0];
            case (int)GiftType.Support:
                return instance.texturesProp[1];
            case (int)GiftType.Weapon:
                return instance.texturesWeapon[13];
            case (int)GiftType.Armor:
                return instance.texturesArmor[2];
            default:
                return null;
        }
    }

    /// <summary>
    /// Maps a weapon index to its slot in saleWeaponsName; for example, index 12 gives slot 4,
    /// Gun12_HuangLong, and any index not listed gives null.
    /// </summary>
    public static RenderTexture GetSaleWeaponTexture(Equipment weapon)
    {
        switch (weapon.index)
        {
            case 3: 
                return instance.texturesSaleWeapon[0];
            case 4:
                return instance.texturesSaleWeapon[1];
            case 7:
                return instance.texturesSaleWeapon[2];
            case 8: 
                return instance.texturesSaleWeapon[3];
            case 12:
                return instance.texturesSaleWeapon[4];
            case 10:
                return instance.texturesSaleWeapon[5];
            default: 
                return null;
        }
    }

    public static void UpdateWeapon()
    {
        // The previous show weapon is destroyed first, so only one copy hangs under
        // weaponModelParent.
        if (instance.weaponShow != null)
        {
            Destroy(instance.weaponShow);
        }
        // The prefab comes from the Weapons(show) folder, named by the main weapon's modelName;
        // its layer is then set to the parent's layer.
        instance.weaponShow = GameTools.Create("Weapons(show)/" + EquipmentManager.GetMainWeapon().modelName, instance.weaponModelParent);
        GameTools.SetLayer(instance.weaponShow, instance.weaponModelParent.layer);
    }

    #region "转动视角"

    public static void ChangeTurnCamera(Equipment equipment)
    {
        // A repeat request for the same equipment skips re-parenting and only resets the camera
        // view.
        if (oldEqmt == equipment)
        {
            instance.turnCamera.ResetCamera();
            return;
        }

        oldEqmt = equipment;
        // The camera becomes a child of the chosen model's GameObject before it is reset.
        GameTools.SetParent(instance.turnCamera.gameObject, GetModel(equipment).gameObject);
        instance.turnCamera.ResetCamera();
    }

    public static ShowModel GetModel(Equipment equipment)
    {
        ShowModel model = null;
        switch (equipment.type)
        {
            case (int)EquipmentType.LightWeapon:
            case (int)EquipmentType.HeavyWeapon:
            case (int)EquipmentType.Sniper:
                model = instance.modelsWeapon[equipment.index];
                break;
            case (int)EquipmentType.Armor:
                model = instance.modelsArmor[equipment.index];
                break;
            case (int)EquipmentType.Prop:
                model = instance.modelsProp[equipment.index];
                break;
            case (int)EquipmentType.Sale:
                // Sale indices 0 to 2 are the random goods, as in GetTexture; a sale weapon takes
                // its weapon's slot in the sale order.
                if (equipment.index == 0 || equipment.index == 1 || equipment.index == 2)
                {
                    model = instance.modelsSale[equipment.saleType];
                }
                else
                {
                    // Unlike GetSaleWeaponTexture, which uses a fixed switch, this finds the slot
                    // with Array.IndexOf on GameConst.saleWeapon, so both must list the weapons in
                    // the same order for texture and model to match.
                    model = instance.modelsSaleWeapon[System.Array.IndexOf(GameConst.saleWeapon, equipment.index)];
                } 
                break;
        }
        // Equipment types without a case leave model null.
        return model; 
    }

    /// <summary>
    /// Same gift mapping as the texture lookup, except that coins and gems have no model and return
    /// null.
    /// </summary>
    public static ShowModel GetModel(Gift gift)
    {
        switch (gift.type)
        {
            case (int)GiftType.Grenade:
                return instance.modelsProp[2];
            case (int)GiftType.Blood:
                return instance.modelsProp[0];
            case (int)GiftType.Support:
                return instance.modelsProp[1];
            case (int)GiftType.Weapon:
                return instance.modelsWeapon[13];
            case (int)GiftType.Armor:
                return instance.modelsArmor[2];
            default:
                return null;
        }
    }
    #endregion
}
