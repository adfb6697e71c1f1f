/*
 * Computes positions for items laid out in rows, columns, a five-slot formation, or alternating
 * around a centre.
 */
using UnityEngine;

public class ObjectMgr {
	private float PosLayout_Round_FormationOffset = 1f;
	public Vector3 GetPosition(PosLayout layout, Vector3 startPos, int curIdx, int maxGroupIdx = 0, float colSpacing = 0, float lineSpacing = 0) {
		
		Vector3 pos = startPos;
		
		switch (layout) {
		case PosLayout.Horizontal:
			// Horizontal and Vertical divide by maxGroupIdx, so the default of 0 throws
			// DivideByZeroException.
			int horizonLineIdx = curIdx / maxGroupIdx;
			int horizonColIdx = curIdx % maxGroupIdx;
			pos.x = startPos.x + horizonColIdx * colSpacing;
			pos.y = startPos.y + horizonLineIdx * lineSpacing;
			return pos;
			
		case PosLayout.Vertical:
			int verticalLineIdx = curIdx % maxGroupIdx;
			int verticalColIdx = curIdx / maxGroupIdx;
			pos.x = startPos.x + verticalColIdx * colSpacing;
			pos.y = startPos.y + verticalLineIdx * lineSpacing;
			return pos;

		case PosLayout.Round:
			pos = startPos;
			// The five slots sit at offset 1: the start, one back-left up, one back-left down, two
			// back, one back; indices above 4 get the start.
			switch (curIdx) {
			case 0:
				return pos;
			case 1:
				pos.x -= PosLayout_Round_FormationOffset;
				pos.z += PosLayout_Round_FormationOffset;
				return pos;
			case 2:
				pos.x -= PosLayout_Round_FormationOffset;
				pos.z -= PosLayout_Round_FormationOffset;
				return pos;
			case 3:
				pos.x -= 2 * PosLayout_Round_FormationOffset;
				return pos;
			case 4:
				pos.x -= PosLayout_Round_FormationOffset;
				return pos;
			}
			return pos;
		case PosLayout.Center_Horizontal:
		{
			pos = startPos;
			// Even indices go left and odd go right, stepping outwards: indices 0 to 4 give
			// offsets 0, +1, -1, +2, -2 times colSpacing.
			int dir = (curIdx % 2 == 0) ? -1 : 1;
			int offsetIdx = (dir == 1) ? (curIdx + 1) / 2 : curIdx / 2;
			pos.x = startPos.x + dir * offsetIdx * colSpacing;
			return pos;
		}
		case PosLayout.Center_Vertical:
		{
			pos = startPos;
			int dir = (curIdx % 2 == 0) ? -1 : 1;
			int offsetIdx = (dir == 1) ? (curIdx + 1) / 2 : curIdx / 2;
			// Moves along z using colSpacing; lineSpacing is not read here.
			pos.z = startPos.z + dir * offsetIdx * colSpacing;
			return pos;
		}
		case PosLayout.Custom:
			break;
		default:
			// The Vector2 converts to Vector3 zero.
			return new Vector2(0, 0);
		}
		return new Vector2(0, 0);
	}
}
