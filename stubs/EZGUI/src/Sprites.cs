// Stands in for SpriteManager 2 / EZ GUI sprites (SpriteRoot, SpriteBase, PackedSprite, SimpleSprite): they keep what is set and draw nothing.
using UnityEngine;

public class SpriteMesh {
	public void Init() {
	}
}

public class UVAnimation {
	public int index;
}

public class SpriteRoot : MonoBehaviour {
	Color color = new Color(1, 1, 1, 1);
	bool hidden;

	public float width;
	public float height;
	public Camera renderCamera;
	public bool uvsInitialized;
	public SpriteMesh spriteMesh = new SpriteMesh();

	public Camera RenderCamera {
		get { return renderCamera; }
		set { renderCamera = value; }
	}

	public Color Color {
		get { return color; }
	}

	public void SetColor(Color c) {
		color = c;
	}

	public void Hide(bool tf) {
		hidden = tf;
	}

	public bool IsHidden() {
		return hidden;
	}

	public void SetTexture(Texture2D tex) {
	}

	public void SetLowerLeftPixel(int x, int y) {
	}

	public void SetPixelDimensions(int x, int y) {
	}
}

public class SpriteBase : SpriteRoot {
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	UVAnimation curAnim = new UVAnimation();
	AnimCompleteDelegate animCompleteDelegate;
	bool playing;

	public int defaultAnim;

	public UVAnimation GetCurAnim() {
		return curAnim;
	}

	// An animation is not played: it completes at the next frame.
	public void PlayAnim(int anim) {
		curAnim = new UVAnimation { index = anim };
		playing = true;
	}

	/// <summary>
	/// The starting frame is ignored here, while SpriteManager 2 starts the animation at that
	/// frame.
	/// </summary>
	public void PlayAnim(int anim, int frame) {
		PlayAnim(anim);
	}

	public void PauseAnim() {
		playing = false;
	}

	public void StopAnim() {
		playing = false;
	}

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) {
		animCompleteDelegate = del;
	}

	void Update() {
		if (playing) {
			playing = false;
			if (animCompleteDelegate != null) {
				animCompleteDelegate(this);
			}
		}
	}
}

public class PackedSprite : SpriteBase {
}

public class SimpleSprite : SpriteRoot {
}
