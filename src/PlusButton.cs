/*
 * Keeps a plus button's position, anchor and visibility in local fields and forwards each change
 * to AN_PlusButtonProxy, keyed by the button's id. Each setter stores its value before calling the
 * proxy, so the getters return the last value requested rather than anything read back. An anchor
 * is turned into an integer through gravity before it is sent. Clicks go through the OnClick
 * delegate, which must have a subscriber before any of the fire methods runs.
 */
using System;
using UnityEngine;

public class PlusButton
{
private int _id;

private TextAnchor _anchor;

private int _x;

private int _y;

private bool _isShowed;
	
	// --------------------------------------
	// EVENTS
	// --------------------------------------
	
public Action OnClick;
	

	private static int _lastId;
	/// <summary>
	/// Each read increments the shared static counter first, so the first read yields 1 and the
	/// second yields 2.
	/// </summary>
	private static int nextId {
		get {
			_lastId++;
			return _lastId;
		}
	}
	
	public int ButtonId {
		get {
			return _id;
		}
	}
	
	/// <summary>
	/// Updates the stored coordinates and then the proxy; MoveTo and SetPositionNative follow the
	/// same steps.
	/// </summary>
	public void SetPosition(int btnX, int btnY) {
		
		_x = btnX;
		_y = btnY;
		
		AN_PlusButtonProxy.setPosition(_x, _y, _id);
		}
	
	public int PositionX {
		get {
			return _x;
		}
	}
	
	public int PositionY {
		get {
			return _y;
		}
	}
	
	public bool IsShowed {
		get {
			return _isShowed;
		}
	}
	
	public void SetGravity(TextAnchor btnAnchor) {
		

		_anchor = btnAnchor;
		
		// gravity is computed from the _anchor assigned just above, so that assignment must come
		// first or the proxy would receive the previous anchor's code.
		AN_PlusButtonProxy.setGravity(gravity, _id);
	}
	
	public TextAnchor anchor {
		get {
			return _anchor;
		}
	}
	
	/// <summary>
	/// Maps each of the nine TextAnchor values to an integer for the proxy; any other value falls
	/// back to AN_Gravity.CENTER.
	/// </summary>
	public int gravity {
		get {

			switch (_anchor) {
				case TextAnchor.UpperLeft : return 69;
				case TextAnchor.UpperCenter : return 65;
				case TextAnchor.UpperRight : return 46;
				
				case TextAnchor.MiddleLeft : return 31;
				case TextAnchor.MiddleCenter : return 63;
				case TextAnchor.MiddleRight : return 22;
				
				case TextAnchor.LowerLeft : return 20;
				case TextAnchor.LowerCenter : return 90;
				case TextAnchor.LowerRight : return 10;
				default :
				return AN_Gravity.CENTER;
			}
		
		}
	}
	
	/// <summary>
	/// The flag changes before the proxy call, so IsShowed reports the request rather than a
	/// confirmed native state.
	/// </summary>
	public void Show() {
		_isShowed = true;
		AN_PlusButtonProxy.show(_id);
	}
	
	public void Hide() {
		_isShowed = false;
		AN_PlusButtonProxy.hide(_id);
	}
	
	public void Refresh() {
		AN_PlusButtonProxy.refresh(_id);
	}
	
	public void FireClickAction() {
		// Invoking a null delegate throws NullReferenceException, so OnClick needs a subscriber
		// first; RaiseClick and InvokeClick behave the same way.
		OnClick();
	}

	public int GetButtonId() {
		return _id;
	}

	public int GetNativeIdValue() {
		return _id;
	}

	public int GetPositionX() {
		return _x;
	}

	public int GetPositionY() {
		return _y;
	}

	public bool GetShown() {
		return _isShowed;
	}

	public TextAnchor GetAnchor() {
		return _anchor;
	}

	public TextAnchor GetTextAnchor() {
		return _anchor;
	}

	/// <summary>
	/// Uses its own table for the same anchors, so MiddleCenter gives 42 here but 63 from gravity.
	/// No method in this class passes this code to the proxy.
	/// </summary>
	public int GetAnchorCode() {
		switch (_anchor) {
			case TextAnchor.UpperLeft : return 99;
			case TextAnchor.UpperCenter : return 110;
			case TextAnchor.UpperRight : return 77;
			
			case TextAnchor.MiddleLeft : return 75;
			case TextAnchor.MiddleCenter : return 42;
			case TextAnchor.MiddleRight : return 37;
			
			case TextAnchor.LowerLeft : return 27;
			case TextAnchor.LowerCenter : return 65;
			case TextAnchor.LowerRight : return 57;
			default :
			return AN_Gravity.CENTER;
		}
	}

	public void MoveTo(int btnX, int btnY) {
		_x = btnX;
		_y = btnY;
		AN_PlusButtonProxy.setPosition(_x, _y, _id);
	}

	public void SetPositionNative(int btnX, int btnY) {
		_x = btnX;
		_y = btnY;
		AN_PlusButtonProxy.setPosition(_x, _y, _id);
	}

	/// <summary>
	/// SetAnchor and SetGravityNative repeat SetGravity, storing the anchor first and then sending
	/// its gravity code.
	/// </summary>
	public void SetAnchor(TextAnchor btnAnchor) {
		_anchor = btnAnchor;
		AN_PlusButtonProxy.setGravity(gravity, _id);
	}

	public void SetGravityNative(TextAnchor btnAnchor) {
		_anchor = btnAnchor;
		AN_PlusButtonProxy.setGravity(gravity, _id);
	}

	public void ShowNative() {
		_isShowed = true;
		AN_PlusButtonProxy.show(_id);
	}

	public void ShowButton() {
		_isShowed = true;
		AN_PlusButtonProxy.show(_id);
	}

	public void HideNativeButton() {
		_isShowed = false;
		AN_PlusButtonProxy.hide(_id);
	}

	public void HideButton() {
		_isShowed = false;
		AN_PlusButtonProxy.hide(_id);
	}

	public void RefreshNative() {
		AN_PlusButtonProxy.refresh(_id);
	}

	public void RefreshButton() {
		AN_PlusButtonProxy.refresh(_id);
	}

	public void RaiseClick() {
		OnClick();
	}

	public void InvokeClick() {
		OnClick();
	}
}
