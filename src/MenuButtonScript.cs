/*
 * A touchable menu button. GuiManager hands it the touch that starts on its collider: OnPress fires
 * then, and OnClick fires when that touch is released still over the button. A toggle button flips
 * its state on each press, before OnPress fires, so both events read the new state.
 */
using UnityEngine;

public class MenuButtonScript : MonoBehaviour
{
	public delegate void ButtonEventHandler(MenuButtonScript sender);

	public event ButtonEventHandler OnClick;
	public event ButtonEventHandler OnPress;

	public bool bToggleButton = false;
	public Object userData = null;

	[HideInInspector]
	public TouchData touchData = null;

	private bool bToggled = false;

	// Subclasses call this from their own Start; a plain button needs no set-up.
	protected void Start()
	{
	}

	public bool GetPressed()
	{
		if (bToggleButton)
			return bToggled;
		return touchData != null;
	}

	public void SetToggled(bool bToggle)
	{
		bToggled = bToggle;
	}

	// Called by GuiManager when a touch starts on this button.
	public void Press(TouchData touch)
	{
		touchData = touch;
		if (bToggleButton)
			bToggled = !bToggled;
		if (OnPress != null)
			OnPress(this);
	}

	// Called by GuiManager when the holding touch ends; bOver tells whether it ended over the button.
	public void Release(bool bOver)
	{
		touchData = null;
		if (bOver && OnClick != null)
			OnClick(this);
	}
}
