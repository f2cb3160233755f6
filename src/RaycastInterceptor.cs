 /*
  * UI Graphic subclass that overrides material only to hide it in the inspector.
  */
 using UnityEngine.UI;
 using UnityEngine;
  
 public class RaycastInterceptor : Graphic
 {
     [HideInInspector]
     public override Material material { get; set; }
 }
