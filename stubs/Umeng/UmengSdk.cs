// Stand-in for the Umeng analytics SDK: writes each event to the log; nothing leaves the machine.
using UnityEngine;

public static class UmengSdk
{
    public static void Event(string id, string label)
    {
        Debug.Log("Umeng event: " + id + (string.IsNullOrEmpty(label) ? "" : " (" + label + ")"));
    }
}
