/*
 * A label whose text is written to the TextMesh on its object.
 */
using UnityEngine;

public class OutlinedTextScript : MonoBehaviour
{
	public string text
	{
		get { return GetComponent<TextMesh>().text; }
		set { GetComponent<TextMesh>().text = value; }
	}
}
