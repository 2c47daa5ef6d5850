/*
 * Hands each new touch to the menu button under it, one GuiManager per level. The nearest enabled
 * collider under the touch decides: an enabled MenuButtonScript on it gets the touch, any other
 * collider swallows it. A touch that meets no collider is kept in UnhandledTouches until it ends;
 * WeaponController aims with those.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchData
{
	public int fingerId;
	public Vector3 vStartPosition;		// screen position where the touch began
	public Vector3 vPosition;			// current screen position
	public MenuButtonScript button;		// the button holding this touch, or null

	public TouchData(int iFingerId, Vector3 vScreenPosition)
	{
		fingerId = iFingerId;
		vStartPosition = vScreenPosition;
		vPosition = vScreenPosition;
	}

	public Vector3 GetPosition()
	{
		return vPosition;
	}
}

public class GuiManager : MonoBehaviour
{
	public static List<TouchData> UnhandledTouches = new List<TouchData>();

	private Dictionary<int, TouchData> touches = new Dictionary<int, TouchData>();

	void Awake()
	{
		// Touches of a level that was unloaded must not stay.
		UnhandledTouches.Clear();
	}

	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Vector3 vScreenPos = new Vector3(touch.position.x, touch.position.y, 0f);
			TouchData touchData;

			if (touch.phase == TouchPhase.Began)
			{
				if (touches.TryGetValue(touch.fingerId, out touchData))
					EndTouch(touchData, false);
				BeginTouch(new TouchData(touch.fingerId, vScreenPos));
			}
			else if (touches.TryGetValue(touch.fingerId, out touchData))
			{
				touchData.vPosition = vScreenPos;
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					EndTouch(touchData, touch.phase == TouchPhase.Ended);
			}
		}
	}

	void BeginTouch(TouchData touchData)
	{
		touches[touchData.fingerId] = touchData;

		Collider hitCollider = FindNearestCollider(touchData.vPosition);
		if (hitCollider == null)
		{
			UnhandledTouches.Add(touchData);
			return;
		}

		MenuButtonScript button = hitCollider.GetComponent<MenuButtonScript>();
		if (button != null && button.enabled)
		{
			touchData.button = button;
			button.Press(touchData);
		}
	}

	void EndTouch(TouchData touchData, bool bEnded)
	{
		touches.Remove(touchData.fingerId);
		UnhandledTouches.Remove(touchData);

		MenuButtonScript button = touchData.button;
		touchData.button = null;
		if (button)
			button.Release(bEnded && IsOver(button, touchData.vPosition));
	}

	Collider FindNearestCollider(Vector3 vScreenPos)
	{
		Vector3 vWorldPos = Camera.main.ScreenToWorldPoint(vScreenPos);
		Collider nearest = null;
		foreach (Collider col in Object.FindObjectsOfType<Collider>())
		{
			if (!col.enabled || !Contains(col.bounds, vWorldPos))
				continue;
			if (nearest == null || col.bounds.center.z < nearest.bounds.center.z)
				nearest = col;
		}
		return nearest;
	}

	bool IsOver(MenuButtonScript button, Vector3 vScreenPos)
	{
		if (!button.gameObject.activeInHierarchy)
			return false;
		Collider col = button.collider;
		return col != null && col.enabled && Contains(col.bounds, Camera.main.ScreenToWorldPoint(vScreenPos));
	}

	// Only x and y count; the camera looks along z.
	static bool Contains(Bounds bounds, Vector3 vPoint)
	{
		return vPoint.x >= bounds.min.x && vPoint.x <= bounds.max.x
			&& vPoint.y >= bounds.min.y && vPoint.y <= bounds.max.y;
	}
}
