/*
 * Localises a TextMesh at start: the first Translation whose Language equals
 * Application.systemLanguage replaces the text. With no match, the text set in the scene stays and
 * the missing language is printed.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TextMesh))]
public class NextMeshText : MonoBehaviour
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
        var text = GetComponent<TextMesh>();

        var systemLanguage = Application.systemLanguage;

        Translation translation = null;

        foreach (var tr in Translations)
        {
            if (tr.Language != systemLanguage)
                continue;

            translation = tr;

            break;
        }

        if (translation == null)
        {
            // Failed to find translation 
            // Using Default language

            print("Translation not found: " + systemLanguage);

            return;
        }

        text.text = translation.Text;
    }

}
