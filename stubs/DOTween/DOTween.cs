// Stand-in for the DOTween tweening library: only its namespace, which three game files import.

namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
