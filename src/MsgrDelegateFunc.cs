/// <summary>
/// Callback type that takes one string response and returns nothing.
/// </summary>
public delegate void MsgrDelegateFunc(string resp);
