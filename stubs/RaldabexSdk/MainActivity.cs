// Stand-in for the carrier-billing SDK's Java class com.raldabex.op.MainActivity: the game's Android
// activity, handed to every SDK call.
using UnityEngine;

namespace RaldabexSdk
{
    [JavaClass("com.raldabex.op.MainActivity")]
    public class MainActivity
    {
        public static MainActivity currentActivity = new MainActivity();
    }
}
