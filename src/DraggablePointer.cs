/*
 * Requires a LineRenderer and caches it in Start; its mouse-drag handler takes no action.
 */
using UnityEngine;
using CreativeSpore.SuperTilemapEditor;

[RequireComponent(typeof(LineRenderer))]
public class DraggablePointer: MonoBehaviour {

    private LineRenderer line;

    void Start()
    {
        line = GetComponent<LineRenderer>();
    }
    void OnMouseDrag()
    {
    }
}
