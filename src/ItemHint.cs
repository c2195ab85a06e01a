/*
 * Shows one hint entry. It uses a 3D equipment texture when the hint carries equipment, and
 * otherwise a 2D sprite with a count.
 */
using UnityEngine;

public class ItemHint : ItemBasic
{
	private UISprite			spriteIcon;
	private UILabel				labelCount;
	private UITexture			textureIcon;

	private GameObject			parent2D;
	private GameObject			parent3D;

	private Hint				hint;

	public override void DoInit()
	{
		spriteIcon	= GameTools.GetComponent<UISprite>(gameObject,	"Items_2D/Sprite_Icon");
		labelCount	= GameTools.GetComponent<UILabel>(gameObject,	"Items_2D/Label_Count");
		textureIcon	= GameTools.GetComponent<UITexture>(gameObject,	"Items_3D/Texture_Icon");

		parent2D	= transform.FindChild("Items_2D").gameObject;
		parent3D	= transform.FindChild("Items_3D").gameObject;
	}

	public void Init(Hint hint)
	{
		this.hint	= hint;

		Show();
	}
	
	private void Show()
	{
		// Exactly one of the two groups is active, chosen by whether hint.equipment is null.
		parent2D.SetActive(hint.equipment == null);
		parent3D.SetActive(hint.equipment != null);

		if(hint.equipment == null) {
			spriteIcon.spriteName	= SystemManager.GetHintSpriteName(hint);
			labelCount.text			= hint.count.ToString();
		} else {
			textureIcon.mainTexture	= ShowModelManager.GetTexture(hint.equipment);
		}
	}
}
