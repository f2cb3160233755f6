/*
 * Sets up services when the menu loads: Unity Ads in test mode if not yet initialised, a Flurry
 * session outside the editor, and music when the music setting is on.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MenuHelper : MonoBehaviour
{
    void Awake()
    {
        if(!Advertisement.isInitialized)
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
        
        Messenger.RegisterAll(this);
    }

    void Start()
    {
        if (!Application.isEditor)
        {
            if (!FlurryAnalytics.Instance.IsSessionActive())
            {
                FlurryAnalytics.Instance.Init();
            }

        }

        if (!GameManager.GetMusic())
            return;

        Music.Instance.Play();
    }
}
