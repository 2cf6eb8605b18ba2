// Stand-in for the EZ GUI user interface library (not its code): the panels and controls that the
// game's scripts call, holding their texts and states, plus Touch and Drag, through which the start
// presses and drags a control and its delegates are called the way a touch calls them.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
	void CancelDrag();
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public Vector3 origPos;
	public Vector3 devicePos;
}

public enum EZDragDropEvent { Begin, Update, Dropped, Cancelled }

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
	public POINTER_INFO ptr;
}

public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZDragDropDelegate(EZDragDropParams parms);

/// <summary>A panel of controls that slides in and out of view.</summary>
public class UIPanel : MonoBehaviour
{
	/// <summary>Whether the panel is in view; set in the level for the panels that start shown.</summary>
	public bool shown;

	public void BringIn() { shown = true; }
	public void Dismiss() { shown = false; }
}

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
	public float characterSize = 1f;
	public float lineSpacing = 1f;

	public void SetCharacterSize(float size) { characterSize = size; }
	public void SetLineSpacing(float spacing) { lineSpacing = spacing; }
}

public class UISlider : MonoBehaviour
{
	float _value;
	public float Value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}

public class UIScrollList : MonoBehaviour
{
	public float ScrollPosition;
}

public class UIListItemContainer : MonoBehaviour
{
	public string Text = string.Empty;
}

public class UIButton : MonoBehaviour, IUIObject
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public SpriteText spriteText;
	public bool IsDraggable;
	public CONTROL_STATE controlState;
	public int state;
	bool _enabled = true;
	bool _dragCancelled;
	EZValueChangedDelegate _changed;
	EZInputDelegate _input;
	EZDragDropDelegate _dragDrop;

	public string Text
	{
		get { return spriteText == null ? string.Empty : spriteText.Text; }
		set { if (spriteText != null) spriteText.Text = value; }
	}

	public bool controlIsEnabled { get { return _enabled; } set { _enabled = value; } }

	public void SetControlState(CONTROL_STATE s) { controlState = s; }
	public void SetState(int s) { state = s; }
	public void AddValueChangedDelegate(EZValueChangedDelegate d) { _changed += d; }
	public void AddInputDelegate(EZInputDelegate d) { _input += d; }
	public void AddDragDropDelegate(EZDragDropDelegate d) { _dragDrop += d; }
	public void CancelDrag() { _dragCancelled = true; }

	/// <summary>A touch event on this control: its input delegates, then, on a tap, its value-changed ones.</summary>
	public void Touch(POINTER_INFO.INPUT_EVENT evt, Vector3 origPos, Vector3 devicePos)
	{
		if (!_enabled) return;
		POINTER_INFO ptr = new POINTER_INFO { evt = evt, origPos = origPos, devicePos = devicePos };
		if (_input != null) _input(ref ptr);
		if (evt == POINTER_INFO.INPUT_EVENT.TAP && _changed != null) _changed(this);
	}

	/// <summary>A drag-and-drop event on this draggable control; false once the drag has been cancelled.</summary>
	public bool Drag(EZDragDropEvent evt, Vector3 origPos, Vector3 devicePos)
	{
		if (!_enabled || !IsDraggable) return false;
		if (evt == EZDragDropEvent.Begin) _dragCancelled = false;
		if (_dragCancelled) evt = EZDragDropEvent.Cancelled;
		EZDragDropParams parms = new EZDragDropParams { evt = evt, dragObj = this, ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.DRAG, origPos = origPos, devicePos = devicePos } };
		if (_dragDrop != null) _dragDrop(parms);
		return !_dragCancelled;
	}
}
