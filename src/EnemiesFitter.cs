/*
 * Holds a private ground Tilemap field; its Start, Update and Do methods have empty bodies.
 */
using UnityEngine;
using CreativeSpore.SuperTilemapEditor;
using DG.Tweening;

public class EnemiesFitter : MonoBehaviour {

    private Tilemap ground;

    void Start () {
    }
    void Update () {
		
	}
    void Do()
    {
    }
}
