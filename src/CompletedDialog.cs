/*
 * Level-complete dialog: Init fills the coin and death counters, and both buttons restore normal
 * time, hide the dialog and load another scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class CompletedDialog : DialogSingleton<CompletedDialog>
{
      public Text coinCount;
      public Text dieCount;

      public override void Init()
      {
            dieCount.text = "" + GameManager.GetDieCount();
            coinCount.text = "" + GameManager.GetCoinCount();
      }

      public void OnContinue()
      {
            // Logs a Death event whose single key names the level and whose value is the death
            // count.
            FlurryAnalytics.Instance.LogEvent("Death", new System.Collections.Generic.Dictionary<string,string> {{"LevelID "  + GameManager.GetCurrentLevel(), "" + GameManager.GetDieCount()}});
            
            Time.timeScale = 1;
            HideImmediately();
            var nextLevelId = GameManager.Data.NextLevelId;
            // A value of -1 means there is no next level, so the level list is shown; otherwise
            // the scene from the level view data found for the current level id is loaded.
            if(nextLevelId == -1)
            {
                  SceneManager.LoadScene("Levels");
            }
            else
            {
                  var levelViewData = GameManager.FindLevelViewDataById(GameManager.GetCurrentLevel());
                  SceneManager.LoadScene(levelViewData.Scene);       
            }
            
            if (Advertisement.IsReady() && GameManager.GetCurrentLevel() > 3)
            {
                  Advertisement.Show();
            }
      }

      public void OnMenu()
      {
            Time.timeScale = 1;
            HideImmediately();
            SceneManager.LoadScene("Levels");
      }
}
