// Stand-in for NGUI's UILabel: keeps the text the game sets (nothing is drawn).

public class UILabel : UIWidget
{
    public string text = "";
}
