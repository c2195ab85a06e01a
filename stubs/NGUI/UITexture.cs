// Stand-in for NGUI's UITexture: keeps the texture the game sets (nothing is drawn).
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
