/*
 * Wraps Android Java payment and config objects behind one component that persists across scenes.
 * Awake keeps the first instance, renames its object and calls Init, which on Android creates the
 * Java objects and fetches the current activity. Pay looks up the payParams row for the enum
 * value, stores the callback and id, sets the static isPaying flag and calls onPay. OnPayFinish
 * then turns the result message into a callback with the stored id and clears the flag. On other
 * platforms each query returns a fixed value and Pay reports success at once.
 */
using UnityEngine;

public class RaldabexPayObserver : MonoBehaviour
{
    public const string OP_ID_TELCOM = "10005438"; //电信
    public const string OP_ID_CMCC = "10005439"; //移动
    public const string OP_ID_UNICOM = "10005440"; //联通

    /// <summary>
    /// Each value's integer is its row index into payParams, so enum order and row order must
    /// match; there are twelve values for twelve rows.
    /// </summary>
    public enum PAY_IDS
    {
        CHARGE_20_GEM, CHARGE_45_GEM, CHARGE_96_GEM, CHARGE_188_GEM, CHARGE_400_GEM,
        LOGIN_GIFT, LEVEL_GIFT, SALE_CURRENCY, SALE_PROP, SALE_WEAPON, SALE_CURRENCY_TIME, SALE_FIRST,
    
    }
    /// <summary>
    /// Receives the pay id as an int and whether the payment succeeded.
    /// </summary>
    public delegate void PayResult( int index, bool result );
    public static RaldabexPayObserver instance;
    /// <summary>
    /// Static, so a Pay call made while another is pending is dropped without any callback.
    /// </summary>
    public static bool isPaying;

    /// <summary>
    /// Each row's seven strings go, in order, as the seven onPay arguments after the activity; for
    /// example CHARGE_45_GEM is 1, so row 1 sends "zs45" and "400".
    /// </summary>
    public string[][] payParams = new string[][] { 
        /** pay apicode,price,amount,name,number,desc,other **/
        new string[]{ "zs20", "200", "1", "钻石", "20", "获得20钻石", string.Empty},
        new string[]{ "zs45", "400", "1", "钻石", "45", "获得45钻石", string.Empty},
        new string[]{ "zs96", "800", "1", "钻石", "96", "获得96钻石", string.Empty},
        new string[]{ "zs188", "1500", "1", "钻石", "188", "获得188钻石", string.Empty},
        new string[]{ "zs400", "3000", "1", "钻石", "400", "获得400钻石", string.Empty},

        new string[]{ "7dayall", "2000", "1", "全部登陆奖励", "1", "领取一周全部登陆奖励", string.Empty},
        new string[]{ "boxall", "400", "1", "全部过关奖励", "1", "领取全部过关奖励", string.Empty},

        new string[]{ "cztmzy", "1200", "1", "超值特卖资源礼包", "1", "获得2000金币，200钻石，优惠25%", string.Empty},
        new string[]{ "cztmdj", "600", "1", "超值特卖道具礼包", "1", "获得3个手雷，3个医疗包，3个援护", string.Empty},
        new string[]{ "cztmwq", "2500", "1", "超值特卖武器礼包", "1", "获得三把高级武器，煌龙，巨人之怒，杀戮之手，其中的一把", string.Empty},
        new string[]{ "mrxszy", "2800", "1", "每日限时礼包-资源", "1", "获得50000金币，500钻石，优惠25%", string.Empty},
        new string[]{ "sccw", "100", "1", "首充畅玩礼包", "1", "获得金币5000，钻石10，医疗包1", string.Empty},
    };


    /// <summary>
    /// Remembered because OnPayFinish receives only a message string and must report which id
    /// finished.
    /// </summary>
    private int payCode;
    private PayResult payResult;
    AndroidJavaObject klass;
    AndroidJavaObject klassUIConfig;
    AndroidJavaObject curActivity;

    public void Awake()
    {
        // A later duplicate destroys its own game object and returns before Init, so only one
        // instance creates Java objects.
        if ( instance != null )
        {
            Debug.LogWarning( "Destroying duplicate game object instance." );
            GameObject.Destroy( this.gameObject );
            return;
        }
        this.name = "RaldabexPayObserver";
        instance = this;
        GameObject.DontDestroyOnLoad( this );

        Init();
    }
    public void Init()
    {
        // Off Android the Java fields stay null, which is why every other method checks the
        // platform before using them.
        if ( Application.platform != RuntimePlatform.Android )
            return;

        // Stops a repeat call to the public Init from creating a second set of Java objects.
        if ( klass == null )
        {
            klass = new AndroidJavaObject( "com.raldabex.op.Pay" );
            klassUIConfig = new AndroidJavaObject( "com.raldabex.pay.RaldabexConfig" );
            using ( AndroidJavaClass jcUE = new AndroidJavaClass( "com.raldabex.op.MainActivity" ) )
            {
                curActivity = jcUE.GetStatic<AndroidJavaObject>( "currentActivity" );
            }
            klassUIConfig.Call( "initConfig", curActivity );
            klassUIConfig.Call( "setOpenDefault", false, false );
            Debug.Log( "pay observer inited." );
        }
    }

    public bool IsOpenUI()
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            return klassUIConfig.Call<bool>( "isOpenUI" );
        }
        return false;
    }

    public bool IsOpenCrack()
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            return klassUIConfig.Call<bool>( "isOpenCrack" );
        }
        // Off Android this reports true, unlike IsOpenUI, which reports false.
        return true;
    }

    public void Pay( PAY_IDS id, PayResult payResult )
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            // isPaying stays set until OnPayFinish runs; if it never runs, every later Pay call
            // returns without a callback.
            if ( isPaying )//should not start paying if it has other paying event. 
                return;
            this.payResult = payResult;
            this.payCode = ( int )id;
            isPaying = true;
            // A cast value outside 0 to 11 would throw IndexOutOfRangeException here, after
            // isPaying was already set.
            klass.Call( "onPay", curActivity,
                payParams[( int )id][0], payParams[( int )id][1]
                , payParams[( int )id][2], payParams[( int )id][3], payParams[( int )id][4]
                , payParams[( int )id][5], payParams[( int )id][6]
            );
        }
        else
        {
            // Runs synchronously with success and leaves isPaying and payCode untouched.
            payResult((int)id, true);
        }
    }

    public bool IsEnableMusic()
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            return klass.Call<bool>( "isEnableMusic", curActivity );
        }
        return true;
    }

    public void Exit()
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            klass.Call( "onExit", curActivity );
        }
        else
        {
        }
    }

    public string GetOpId()
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            return klass.Call<string>( "getOpId", curActivity );
        }
        else
        {
            // This empty string matches none of the OP_ID constants.
            return string.Empty;
        }
    }

    public bool HasMoreGames()
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            return klass.Call<bool>( "hasMoreGames", curActivity );
        }
        return true;
    }
    public void ViewMoreGames()
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            klass.Call( "viewMoreGames" , curActivity );
        }
        else
        {
            
        }
    }
    public void OnPayFinish( string msg )
    {
        Debug.Log( "-----------------Pay Finished : " + msg );
        // Only the exact string "0" counts as success; any other message reports failure for the
        // stored payCode.
        if ( msg == "0" )
        {
            payResult( payCode, true );
        }
        else
        {
            payResult( payCode, false );
        }
        // Cleared after the callback, so a Pay started from inside the callback is ignored.
        isPaying = false;
    }
}
