/*
 * Places self right after target's text, at target's x plus its text width plus offsetX, at
 * target's y plus offsetY and the same z.
 */
using UnityEngine;

public class TextMgr {
	
	public void SpriteTextCat(SpriteText self, SpriteText target,float offsetX = 5,float offsetY = 0) {
		self.transform.localPosition = new Vector3(target.transform.localPosition.x + target.GetWidth(target.Text) + offsetX, target.transform.localPosition.y + offsetY, target.transform.localPosition.z);
	}
	
}
