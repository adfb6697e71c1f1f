/*
 * Loads a texture and applies it whole to a sprite, setting the sprite's pixel region and size to
 * the texture's dimensions.
 */
using UnityEngine;

public class TextureMgr {

	public void ResetSimpleSprite(SimpleSprite ss, string resPath, bool flag = true) {
		// With flag true the sprite is then stretched to the full screen size; with flag false it
		// keeps the texture's own size.
		if (flag) {
			SetBackGround(ss, resPath);
			ss.width = Screen.width;
			ss.height = Screen.height;
		} else {
			Texture2D texture = Resources.Load(resPath) as Texture2D;
			ss.SetTexture(texture);
			// The lower-left pixel at y = height - 1 together with the full pixel dimensions
			// selects the whole texture.
			ss.SetLowerLeftPixel(0, texture.height - 1);
			ss.SetPixelDimensions(texture.width, texture.height);
			ss.width = texture.width;
			ss.height = texture.height;
		}
		// Rebuilds the sprite mesh and clears uvsInitialized so the new size and texture region
		// are applied.
		ss.spriteMesh.Init();
		ss.uvsInitialized = false;
	}

	public void SetBackGround(SimpleSprite ss, string resPath) {
		Texture2D texture = Resources.Load(resPath) as Texture2D;
		ss.SetTexture(texture);
		ss.SetLowerLeftPixel(0, texture.height - 1);
		ss.SetPixelDimensions(texture.width, texture.height);
		ss.width = texture.width;
		ss.height = texture.height;
		
		ss.spriteMesh.Init();
		ss.uvsInitialized = false;
	}
}
