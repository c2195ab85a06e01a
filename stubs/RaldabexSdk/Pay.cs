// Stand-in for the carrier-billing SDK's Java class com.raldabex.op.Pay: every payment answers unpaid;
// more games is offered and its view only logged.
using UnityEngine;

namespace RaldabexSdk
{
    [JavaClass("com.raldabex.op.Pay")]
    public class Pay
    {
        /// <summary>
        /// Only a test sets this, to have payments answer paid.
        /// </summary>
        public static bool answerPaid;

        /// <summary>
        /// The SDK reports the result through UnitySendMessage: "0" is paid, any other code is not
        /// ("1": the payment did not go through).
        /// </summary>
        public void onPay(MainActivity activity, string apiCode, string price, string amount, string name,
            string number, string desc, string other)
        {
            Debug.Log("Pay request " + apiCode + ": " + name + " x" + number + ", " + price + " fen");
            GameObject observer = GameObject.Find("RaldabexPayObserver");
            if (observer != null)
            {
                observer.SendMessage("OnPayFinish", answerPaid ? "0" : "1");
            }
        }

        public bool hasMoreGames(MainActivity activity)
        {
            return true;
        }

        public void viewMoreGames(MainActivity activity)
        {
            Debug.Log("View more games");
        }

        public void onExit(MainActivity activity)
        {
            Application.Quit();
        }
    }
}
