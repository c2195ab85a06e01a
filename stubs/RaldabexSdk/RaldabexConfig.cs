// Stand-in for the carrier-billing SDK's Java class com.raldabex.pay.RaldabexConfig: the SDK's
// settings; its free mode stays off whatever the game asks.
using UnityEngine;

namespace RaldabexSdk
{
    [JavaClass("com.raldabex.pay.RaldabexConfig")]
    public class RaldabexConfig
    {
        public bool openUI;

        public void initConfig(MainActivity activity)
        {
        }

        public void setOpenDefault(bool openUI, bool openCrack)
        {
            this.openUI = openUI;
        }

        public bool isOpenUI()
        {
            return openUI;
        }

        /// <summary>
        /// Never opens paid goods for free.
        /// </summary>
        public bool isOpenCrack()
        {
            return false;
        }
    }
}
