/*
 * Fills one row of the ranking list from a Rank with its position, name, wave count and kills. The
 * top positions get a medal icon, and the player's own row gets a red background.
 */
using UnityEngine;

public class ItemRank : ItemBasic
{

    const int NO_ICON_INDEX = 4;

    UISprite spriteBG;
    UISprite spriteIcon;
    UILabel labelRank;
    UILabel labelName;
    UILabel labelWave;
    UILabel labelKill;

    bool isMyRank;

    Rank rank;

    public override void DoInit()
    {
        spriteBG = GameTools.GetComponent<UISprite>(gameObject, "Sprite_BG");
        spriteIcon = GameTools.GetComponent<UISprite>(gameObject, "Sprite_Icon");
        labelRank = GameTools.GetComponent<UILabel>(gameObject, "Label_Rank");
        labelName = GameTools.GetComponent<UILabel>(gameObject, "Label_Name");
        labelWave = GameTools.GetComponent<UILabel>(gameObject, "Label_Wave");
        labelKill = GameTools.GetComponent<UILabel>(gameObject, "Label_Kill");
        
    }

    public void Init(Rank rank, bool isMyRank)
    {
        this.rank = rank;
        this.isMyRank = isMyRank;
        Show();
    }

    void Show()
    {
        

        // Zero-padded like ItemPKRank, so rank 5 becomes 05 and the names sort in rank order.
        gameObject.name = rank.rank < 10 ? "0" + rank.rank : rank.rank.ToString();

        if(spriteIcon != null)
        {
            // Ranks below NO_ICON_INDEX show the sprite Rank plus the number; from 4 up the icon
            // is hidden.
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
        labelName.text = rank.nickname;
        // counts fills the wave label and hits fills the kill label.
        labelWave.text = rank.counts.ToString();
        labelKill.text = rank.hits.ToString();
    }

}
