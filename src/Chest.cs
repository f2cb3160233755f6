/*
 * A pulsing chest that pauses the game and opens the loto dialog when the player touches it. Awake
 * decides whether it appears, and Start begins the squash loop and lowers winPropability in the
 * Generator scene. The trigger hands the dialog this chest and its odds, and Open records the
 * chest, saves, and switches to the opened look.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class Chest : MonoBehaviour {

    public int id;
    public ParticleSystem locked;
    public ParticleSystem opened;
    public GameObject top;
    public Transform root;

    private Sequence anim;
    [Range(0.0f, 1.0f)]
    public float spawnPropability = 0.5f;

    [Range(0.0f, 1.0f)]
    public float winPropability = 0.5f;
    private bool firstOpen = true;

    void Awake()
    {

        if (SceneManager.GetActiveScene().name != "Generator")
        {
            // Outside the Generator scene a chest appears only with free skins left, no saved
            // record for its id, and a roll of at most spawnPropability; for example, 0.5 shows it
            // about half the time.
            gameObject.SetActive(GameManager.FreeSkins > 0 && !GameManager.FindChestDataById(id) && Random.value <= spawnPropability);
        }
        else
        {
            gameObject.SetActive(GameManager.FreeSkins > 0);
        }
    }

    void Start()
    {
        root.localScale = new Vector3(1f, 1.05f, 1f);
        anim = DOTween.Sequence().Append(root.DOScale(new Vector3(1.05f, 0.95f, 1f), 0.25f).SetEase(Ease.InOutSine)).Append(root.DOScale(new Vector3(1f, 1.05f, 1f), 0.25f).SetEase(Ease.InOutSine)).SetLoops(-1);
        if (SceneManager.GetActiveScene().name == "Generator")
        {
            winPropability = 0.4f;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag != "Player") { 
            return;
        }
        Time.timeScale = 0;
        DialogSingleton<LotoDialog>.Instance.initiator = this;
        DialogSingleton<LotoDialog>.Instance.winPropability = winPropability;
        // This is true only on the first touch; later touches pass false.
        DialogSingleton<LotoDialog>.Instance.firstOpen = firstOpen;
        DialogSingleton<LotoDialog>.Instance.Show();
        firstOpen = false;
    }

    public void Open()
    {
        if(SceneManager.GetActiveScene().name != "Generator")
        {
            GameManager.OpenChest(id);
        }
        GameManager.Save();
        anim.Kill();
        // Disabling the collider stops further triggers from reopening the dialog.
        GetComponent<BoxCollider2D>().enabled = false;
        root.localScale = Vector3.one;
        top.SetActive(false);
        locked.Stop();
        locked.Clear();
        opened.Play();
    }
}
