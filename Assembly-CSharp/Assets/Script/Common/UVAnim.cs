/*
 * Plays a sprite-sheet animation on this renderer's main texture. Start scales the texture to one
 * cell of a colCount by rowCount grid. It then runs one of two coroutines that step the texture
 * offset through totalCells cells at fps frames per second. With repeat above zero the cycle plays
 * repeat times and the component then removes itself; otherwise the cycle never stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class UVAnim : MonoBehaviour {
    public int colCount = 4;
    public int rowCount = 4;
    public int rowNumber = 0;
	public int colNumber = 0;
	public int repeat = 0;
	public int totalCells = 4;
	public float fps = 24;
	private float sizeX;
	private float sizeY;
	
	void Start()
	{
		// Cell size in UV units; for example, 4 columns give 0.25.
		sizeX = 1.0f / colCount;
		sizeY = 1.0f / rowCount;
		renderer.material.SetTextureScale("_MainTex", new Vector2(sizeX, sizeY));
		
		if (repeat > 0) {
			StartCoroutine(_DoAnim());
		} else {
			StartCoroutine(_DoAnimNoStop());
		}
	}
	
	IEnumerator _DoAnim() {
		// One cached wait object paces every frame at 1/fps seconds.
		WaitForSeconds step = new WaitForSeconds(1.0f / fps);
		int index = 0;
		while (repeat > 0) {
			SetSpriteAnimation(index);
			index++;
			// After a full cycle through totalCells, index goes back to 0 and one repeat is used
			// up.
			if (index == totalCells) {
				index = 0;
				repeat--;
			}
			yield return step;
		}
		// Once the repeats run out, the scale is set to zero and only this component is destroyed;
		// the GameObject stays.
		renderer.material.SetTextureScale("_MainTex", Vector2.zero);
		Destroy(this);
    }

    IEnumerator _DoAnimNoStop()
    {
        WaitForSeconds step = new WaitForSeconds(1.0f / fps);
		int index = 0;
		while(true){
			// Index is advanced before use and wrapped by totalCells, so it cycles 1, 2, …, 0 for
			// as long as the object lives.
			index ++;
		    index %= totalCells;
			SetSpriteAnimation(index);
			yield return step;
	    }
    }
	
	void SetSpriteAnimation(int index) {
		//转换index为行列坐标
		int c = index % colCount;
		int r = index / colCount;
		
        // V is flipped because UV origin is bottom-left and rows count from the top. colNumber and
        // rowNumber shift the starting cell. Example: colCount 4 and rowCount 4 give size 0.25;
        // index 5 is c 1, r 1, which with no shift gives offset (0.25, 0.5).
        Vector2 offset = new Vector2((c + colNumber) * sizeX, (1 - sizeY) - (r + rowNumber) * sizeY);
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
