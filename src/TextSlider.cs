/*
 * Shows On for slider values above 0.5 and Off otherwise, including exactly 0.5.
 */
using UnityEngine;
using UnityEngine.UI;



public class TextSlider : MonoBehaviour
{
	public Text text;
	void Start()
	{
		
	}

	public void OnValueChanged(float value)
	{
		if(value > 0.5f)
		{  
			text.text = "On";
		}
		else
		{
			text.text = "Off";
		}
	}
}
