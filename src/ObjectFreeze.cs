/*
 * On its start message, calls the inherited freeze and then pins the object every frame to the
 * world position it had at that moment. A null or empty message name never matches.
 */
using UnityEngine;

public class ObjectFreeze : ObjBase {
   public string messageToStart;

   private bool isFrozen;
   private Vector3 posFrozen = Vector3.zero;

   private void Update () {
      if( isFrozen ) {
         transform.position = posFrozen; 
      }
   }

   protected override void CatchMessage( string message ) {
      if( messageToStart != null && messageToStart.Length > 0 && messageToStart == message ) {
         freeze();
         isFrozen = true; posFrozen = transform.position;	// held where the message found it
      }
   }
}
