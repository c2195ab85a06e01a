// Stand-in for the Unity engine (UnityEngine.KeyCode): plain headless version for running the game's scripts.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        G = 103,
        Q = 113,
        R = 114,
        S = 115
    }
}
