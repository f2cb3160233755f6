/*
 * Draws a line through this object's child transforms in child order, updating the positions every
 * frame, in the editor as well. Start sizes the line and sets the texture's x scale to the rope
 * length so the texture repeats along it.
 */
using UnityEngine;
using System.Collections.Generic;

 [RequireComponent(typeof(LineRenderer))]
 [ExecuteInEditMode]
 public class RopeRenderer : MonoBehaviour
 {
 	private LineRenderer _lineRenderer;
 	private Transform[] _nodes;
	private Vector3[] _linePositions;
 	public float Smoothness = 3;

 	void Start()
 	{
 		_nodes = new Transform[transform.childCount];
 		_linePositions = new Vector3[transform.childCount];
 		_lineRenderer = GetComponent<LineRenderer>();
		_lineRenderer.SetVertexCount(_nodes.Length);

 		for(var i=0; i!=_nodes.Length; ++i)
 		{
 			_nodes[i] = transform.GetChild(i);
 			_linePositions[i] = _nodes[i].position;
 		}
 		var len = _getLengthCurve(_linePositions);
 		// sharedMaterial is the asset shared by every renderer that uses it, so this scale applies
 		// to all of them; the length comes from the start pose only.
 		_lineRenderer.sharedMaterial.mainTextureScale = new Vector3(len, 1, 1);
	}

 	void Update()
 	{
 		for(var i=0; i!=_nodes.Length; ++i)
 		{
 			_linePositions[i] = _nodes[i].position;
 			_lineRenderer.SetPosition(i, _linePositions[i]);
 		}
 	}

 	private float _getLengthCurve(Vector3[] curve)
 	{
 		var val = 0f;
        for (var i = 1; i < curve.Length; i++)
        {
            val += Vector3.Distance(curve[i], curve[i - 1]);
        }
        return val;
 	}

	 /// <summary>
	 /// Samples a Bezier curve that uses every input point as a control point, by repeated linear
	 /// interpolation. For 4 points and smoothness 3, curvedLength is 11 and 12 samples are taken
	 /// at t = 0, 1/11, …, 1; the curve passes only through the first and last points.
	 /// </summary>
	 private Vector3[] _makeSmoothCurve(Vector3[] arrayToCurve, float smoothness)
    {
         List<Vector3> points;
         List<Vector3> curvedPoints;
         int pointsLength = 0;
         int curvedLength = 0;

         if (smoothness < 1.0F)
         {
             smoothness = 1.0F;
         }

         pointsLength = arrayToCurve.Length;

         curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
         curvedPoints = new List<Vector3>(curvedLength);

         float t = 0.0f;
         for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < curvedLength + 1; pointInTimeOnCurve++)
         {
             t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

             points = new List<Vector3>(arrayToCurve);

             for (int i = pointsLength - 1; i > 0; i--)
             {
                 for (int j = 0; j < i; j++)
                 {
                     points[j] = (1 - t) * points[j] + t * points[j + 1];
                 }
             }

             curvedPoints.Add(points[0]);
         }
         return (curvedPoints.ToArray());
    }
 }
