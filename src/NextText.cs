/*
 * Replaces the Text's content with the first Translation whose language matches the device
 * language; when none matches, it logs the language and leaves the text as it is.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

[RequireComponent(typeof(Text))]
[RequireComponent(typeof(Shadow))]
public class NextText : MonoBehaviour
{
	[Serializable]
	public class Translation
	{
		public SystemLanguage Language;
		[Multiline]
		public string Text;
	}

	public Translation[] Translations;

	void Start()
	{
		var _text = GetComponent<Text>();
		var systemLanguage = Application.systemLanguage;
		Translation translation = null;
		foreach(var item in Translations)
		{
			if(item.Language == systemLanguage)
			{
				translation = item;
				break;
			}
		}
		if(translation == null)
		{
			print("Translation not found: " + systemLanguage);
			return;
		}

		_text.text = translation.Text;
	}
}
