/*
 * While started, the object jumps to the finger's world position each frame and, on release,
 * glides back to its start over one second. The start message turns it on when startOnAwake is
 * off.
 */
using UnityEngine;

public class ObjectFollowFinger : ObjBase {
   public string messageToStart;

   private bool started;
   private bool isDrag;
   private Vector3 startPos = Vector3.one;
   public bool startOnAwake = true;

   private void Start() {
      startPos = transform.localPosition;
      if( startOnAwake ) {
         started = true;
      }
   }

   private void Update() {
      if( started ) {
         Vector2 fingerPos = TouchObject.getTouchPointScreen();
         if( fingerPos != TouchObject.NULL_VECTOR2 ) {
            isDrag = true;
            // Cancels any return tween still running from an earlier release.
            iTween.Stop( gameObject );
            Vector3 newPos = Camera.main.ScreenToWorldPoint( fingerPos );
            // Keeps the object's own depth.
            newPos.z = transform.localPosition.z;
            transform.localPosition = newPos;
         } else if( isDrag ) {
            isDrag = false;
            iTween.MoveTo( gameObject, iTween.Hash("position", startPos, "islocal", true, "time", 1f) );
         }
      }
   }

   protected override void CatchMessage( string message ) {
      if( message == messageToStart ) {
         started = true;
      }
   }
}
