/*
 * End dialog for generated levels: Continue loads another Generator scene, sometimes after an ad,
 * and Menu resets the generator complexity and returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class CompletedGeneratorDialog : DialogSingleton<CompletedGeneratorDialog>
{
    static int levelCount = 0;

    public Text dieCount;

    void Start()
    {

    }

    public override void Init()
    {
        dieCount.text = "" + GameManager.GetDieCount();
    }

    public void OnContinue()
    {
        FlurryAnalytics.Instance.LogEvent("Generator", new Dictionary<string, string> { { "State", "Continue" } });
        Time.timeScale = 1;
        HideImmediately();
        if(Advertisement.IsReady())
        {
            // levelCount is static, so it survives scene loads; it only grows while an ad is
            // ready, and the ad shows on the 1st, 4th, 7th such call.
            if(levelCount++ % 3 == 0)
            {
                Advertisement.Show();
            }
        }
        SceneManager.LoadScene("Generator");
    }

    public void OnMenu()
    {
        LevelHelper.complexity = 0;
        FlurryAnalytics.Instance.LogEvent("Generator", new Dictionary<string, string> { { "State", "Menu" } });
        Time.timeScale = 1;
        HideImmediately();
        SceneManager.LoadScene("Menu");
    }
}
