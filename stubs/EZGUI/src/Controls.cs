// Stands in for EZ GUI's controls, lists and panels: they keep their text, data, value and delegates.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO {
	public enum INPUT_EVENT {
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG,
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public RaycastHit hitInfo;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IEZDragDrop {
	object Data { get; set; }
	bool IsDraggable { get; set; }
}

public interface IUIObject : IEZDragDrop {
}

public interface IUIListObject : IUIObject {
}

public class AutoSpriteControlBase : SpriteBase, IUIObject {
	string text = "";
	/// <summary>
	/// These delegates are only stored: nothing here ever calls them, while EZ GUI calls the input
	/// delegate on pointer events and the value-changed delegate when the control's value changes.
	/// </summary>
	EZInputDelegate inputDelegate;
	EZValueChangedDelegate changeDelegate;

	public SpriteText spriteText;
	public bool controlIsEnabled = true;

	// the text of its SpriteText when it has one
	public virtual string Text {
		get { return spriteText != null ? spriteText.Text : text; }
		set {
			text = value;
			if (spriteText != null) {
				spriteText.Text = value;
			}
		}
	}

	public object Data { get; set; }
	public bool IsDraggable { get; set; }

	public void SetInputDelegate(EZInputDelegate del) {
		inputDelegate = del;
	}

	public void AddInputDelegate(EZInputDelegate del) {
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del) {
		inputDelegate -= del;
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del) {
		changeDelegate += del;
	}
}

public class UIButton : AutoSpriteControlBase {
}

public class UIRadioBtn : AutoSpriteControlBase {
	public bool Value;
	public int radioGroup;
}

public class UIStateToggleBtn : AutoSpriteControlBase {
	int state;

	public void SetToggleState(int s) {
		state = s;
	}
}

public class UITextField : AutoSpriteControlBase {
}

public class UIListButton : UIButton, IUIListObject {
}

public class UIListItemContainer : MonoBehaviour, IUIListObject {
	public object Data { get; set; }
	public bool IsDraggable { get; set; }
}

// Transitions are not played.
public class UIPanel : MonoBehaviour {
	public void BringIn() {
	}

	public void Dismiss() {
	}
}

public class UIScrollList : MonoBehaviour {
	List<IUIListObject> items = new List<IUIListObject>();

	public float itemSpacing;

	// A copy of the prefab under the list, at that position (clamped to the list).
	public IUIListObject CreateItem(GameObject prefab, int position, object data) {
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		IUIListObject item = go.GetComponent<IUIListObject>();
		if (item != null) {
			if (data != null) {
				item.Data = data;
			}
			items.Insert(position < items.Count ? position : items.Count, item);
		}
		return item;
	}

	public IUIListObject CreateItem(GameObject prefab, int position) {
		return CreateItem(prefab, position, null);
	}

	public IUIListObject CreateItem(GameObject prefab, object data) {
		return CreateItem(prefab, items.Count, data);
	}

	public IUIListObject CreateItem(GameObject prefab) {
		return CreateItem(prefab, items.Count, null);
	}

	public void RemoveItem(IUIListObject item, bool doDestroy) {
		items.Remove(item);
		if (doDestroy && item is Component) {
			Destroy(((Component)item).gameObject);
		}
	}

	public void ClearList(bool destroy = true) {
		foreach (IUIListObject item in items.ToArray()) {
			RemoveItem(item, destroy);
		}
	}

	public void SetupCameraAndSizes() {
	}

	/// <summary>
	/// Does nothing here, unlike EZ GUI, which lays the items out along the list using their sizes
	/// and itemSpacing.
	/// </summary>
	public void RepositionItems() {
	}
}
