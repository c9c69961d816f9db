/*
 * Moves the object by another object's displacement since Start, passed through the upper-left 3x3
 * of moveMatrix and added to this object's start position. A first row of (-1, 0, 0), for example,
 * mirrors horizontal movement.
 */
using UnityEngine;

public class ObjectFollowMatrix : ObjBase {
   private GameObject objFollowTo;
   public string objectName;

   public float rotationRate = 1f;
   public Matrix4x4 moveMatrix;
   public Vector3 fadeRate = Vector2.zero;

   private Vector3 basePos = Vector2.zero;
   private Vector3 basePosFollow = Vector2.zero;

   private void Start() {
      objFollowTo = GameObject.Find( objectName );
      basePosFollow = objFollowTo.transform.localPosition;
      basePos = transform.localPosition;
   }
	
   private void Update () {
      if( objFollowTo != null ) {
         Vector3 pos = objFollowTo.transform.localPosition - basePosFollow;

         Vector4 M0 = moveMatrix.GetRow(0);
         Vector4 M1 = moveMatrix.GetRow(1);
         Vector4 M2 = moveMatrix.GetRow(2);

         Vector3 pos2 = new Vector3(
            pos.x*M0.x + pos.y*M0.y + pos.z*M0.z,
            pos.x*M1.x + pos.y*M1.y + pos.z*M1.z,
            pos.x*M2.x + pos.y*M2.y + pos.z*M2.z
         );

         transform.localPosition = basePos + pos2;
      }
   }
}
