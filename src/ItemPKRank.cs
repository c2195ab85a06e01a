/*
 * Fills one row of the PK ranking list from a Rank with its position, nickname, count and hits.
 * The top positions get a medal icon, and the player's own row gets a red background.
 */
using UnityEngine;

public class ItemPKRank : ItemBasic
{

    const int NO_ICON_INDEX = 4;

    UISprite spriteBG;
    UISprite spriteIcon;
    UILabel labelRank;
    UILabel labelLevel;
    UILabel labelWinCount;
    UILabel labelWinProbability;
    UILabel labelScore;


    bool isMyRank;

    Rank rank;

    public override void DoInit()
    {
        spriteBG = GameTools.GetComponent<UISprite>(gameObject, "Sprite_BG");
        spriteIcon = GameTools.GetComponent<UISprite>(gameObject, "Sprite_Icon");
        labelRank = GameTools.GetComponent<UILabel>(gameObject, "Label_Rank");
        labelLevel = GameTools.GetComponent<UILabel>(gameObject, "Label_Level");
        labelWinCount = GameTools.GetComponent<UILabel>(gameObject, "Label_WinCount");
        labelWinProbability = GameTools.GetComponent<UILabel>(gameObject, "Label_WinProbability");
        labelScore = GameTools.GetComponent<UILabel>(gameObject, "Label_Score");

    }

    public void Init(Rank rank, bool isMyRank)
    {
        this.rank = rank;
        this.isMyRank = isMyRank;
        Show();
    }

    void Show()
    {
        

        // Ranks below 10 get a leading zero, so 3 becomes 03 and names sort as strings in rank
        // order.
        gameObject.name = rank.rank < 10 ? "0" + rank.rank : rank.rank.ToString();

        // The null checks let row prefabs without an icon or background still fill their labels.
        if (spriteIcon != null)
        {
            // Ranks below NO_ICON_INDEX use the sprite Rank plus the number, for example Rank2;
            // rank 4 and above hide the icon.
            if (rank.rank < NO_ICON_INDEX)
            {
                spriteIcon.spriteName = "Rank" + rank.rank;
            }
            else
                spriteIcon.gameObject.SetActive(false);
        }
        if (spriteBG != null && isMyRank)
        {
            spriteBG.color = Color.red;
        }

        labelRank.text = rank.rank.ToString();
        // The label named Level shows the nickname, and the WinProbability label shows hits.
        labelLevel.text = rank.nickname;
        labelWinCount.text = rank.counts.ToString();
        labelWinProbability.text = rank.hits.ToString();
        
        
    }

}
