using UnityEngine;

public class SliderScript : MonoBehaviour {
	
	public GameControllerScript gameController;
	public float fValue = 0.0f;
	public float fMinPos = 0.0f;
	public float fMaxPos = 1.0f;
	public bool bVerticalSlider = false;
	
	public Transform ThumbTransform;
	
	public MenuButtonScript ButtonScript;
			
	// Use this for initialization
	void Start () {
		ThumbTransform = transform.Find ("Thumb");
		ButtonScript = transform.GetComponent< MenuButtonScript >();
	}
	
	// Update is called once per frame
	void Update () {
		
		// fValue is from 0 - 1;
		
		if(ButtonScript.GetPressed())
		{
			// User is setting value by dragging the thumb
			Vector3 vWorldPos = Camera.main.ScreenToWorldPoint( ButtonScript.touchData.GetPosition() );
			vWorldPos.z = ThumbTransform.position.z;
			
			// don't move one way
			if(bVerticalSlider)
			{
				vWorldPos.x = ThumbTransform.position.x;
			}
			else
			{
				vWorldPos.y = ThumbTransform.position.y;
			}
			
			ThumbTransform.position = vWorldPos;
			
			// make sure its in bounds.
			Vector3 vClamp = ThumbTransform.localPosition;
			
			if(bVerticalSlider)
			{
				vClamp.y = Mathf.Clamp( ThumbTransform.localPosition.y, fMinPos, fMaxPos );
				ThumbTransform.localPosition = vClamp;
	
				// Store value based on slider position
				fValue =  Utility.RatioInRange( ThumbTransform.localPosition.y, fMinPos, fMaxPos );
			}
			else
			{
				vClamp.x = Mathf.Clamp( ThumbTransform.localPosition.x, fMinPos, fMaxPos );
				ThumbTransform.localPosition = vClamp;
	
				// Store value based on slider position
				fValue =  Utility.RatioInRange( ThumbTransform.localPosition.x, fMinPos, fMaxPos );
			}
			
			print(fValue);
			print(fMinPos);
	
		}
		else
		{
			// User is outside the slider. Set thumb to fValue
			Vector3 vPos = ThumbTransform.localPosition;
			if(bVerticalSlider)
				vPos.y = Utility.Blend( fValue, fMinPos, fMaxPos );
			else
				vPos.x = Utility.Blend( fValue, fMinPos, fMaxPos );
			ThumbTransform.localPosition = vPos;
		}
}
}
