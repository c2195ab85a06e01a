/*
 * Places a HUD marker for something in the world and keeps it inside the screen. DoInit records
 * half the sprite size and half the screen size. SetPosition uses these to clamp the camera's
 * screen point to the edges, and hides the background while the point is well inside the screen.
 * SetCenterPosition instead puts the marker above the screen centre and keeps it only while the
 * player is still at the given position.
 */
using UnityEngine;

public class ItemPoint : ItemBasic {

    public enum PointType
    {
        Enemy,
        Grenade,
        RPG,
    }

    UISprite spriteBg;
    Vector3 point;

    float posX;
    float posY;

    float offX;
    float offY;

    float limitX;
    float limitY;

    bool isShow;

    Vector3 markPosition;
    bool isKept;

    public override void DoInit()
    {
        spriteBg = GameTools.GetComponent<UISprite>(gameObject, "SpriteBg");
        offX = spriteBg.width / 2;
        offY = spriteBg.height / 2;

        limitX = UIManager.GetScreenWidth() / 2f;
        limitY = UIManager.GetScreenHeight() / 2f;
    }

    public void SetCenterPosition(PointType type, Vector3 playerPosition)
    {
        SetSpriteName(type);

        this.markPosition = playerPosition;

        // Sets the marker a quarter of the half screen height above the centre.
        transform.localPosition = new Vector3(0.0f, limitY / 4.0f, 0.0f);

        // If the player has moved away from playerPosition, the marker destroys itself and IsShow
        // returns false.
        if(PlayerManager.GetInstance().GetPosition() != markPosition)
        {
            isKept = false;
            Destroy(gameObject);
        }
        else
            isKept = true;
    }

    public bool IsShow()
    {
        return isKept;
    }

    public void SetPosition(Vector3 worldPoint)
    {
        SetSpriteName(PointType.Enemy);

        point = PlayerManager.GetInstance().GetCameraController().World2ScreenPoint(worldPoint);

        // The clamp treats the screen point as centred on the origin: with limitX 480 and offX 20,
        // x of 600 becomes 460, -600 becomes -460 and 100 stays 100.
        if (point.x >= limitX - offX)
            posX = limitX - offX;
        else if (point.x <= -limitX + offX)
            posX = -limitX + offX;
        else
            posX = point.x;

        if (point.y >= limitY - offY)
            posY = limitY - offY;
        else if (point.y <= -limitY + offY)
            posY = -limitY + offY;
        else
            posY = point.y;

        

        // True only when the point lies strictly inside the clamped range, so the background shows
        // only for targets at or beyond the edge.
        isShow = (point.x < limitX - offX && point.x > -limitX + offX &&
            point.y < limitY - offY && point.y > -limitY + offY);

        spriteBg.gameObject.SetActive(!isShow);
        transform.localPosition = new Vector3(posX, posY, 0);
    }

    void SetSpriteName(PointType type)
    {
        switch(type)
        {
            case PointType.Enemy:
                spriteBg.spriteName = "Point_Enemy";
                break;
            case PointType.Grenade:
                spriteBg.spriteName = "Point_Grenade";
                break;
            case PointType.RPG:
                spriteBg.spriteName = "Point_RPG";
                break;
        }

        // MakePixelPerfect sizes the sprite to its source, and the scale then shrinks it to 70
        // percent.
        spriteBg.MakePixelPerfect();
        spriteBg.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
    }


}
