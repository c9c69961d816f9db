/*
 * Mirrors another object, found by name once in Start. That object's displacement since Start,
 * scaled per axis by moveRate, offsets this object's start position. Any nonzero rotationRate
 * copies its rotation outright. A nonzero fadeRate lowers this object's alpha as the other moves
 * away.
 */
using UnityEngine;

public class ObjectFollow : ObjBase {
   private GameObject objTo;
   public string objectName;

   public float rotationRate = 1f;
   public Vector3 moveRate = Vector3.one;
   public Vector3 fadeRate = Vector2.zero;
   public bool local = true;

   private Vector3 posToBase = Vector2.zero;
   private Vector3 basePos = Vector2.zero;

   private void Start() {
      basePos = transform.localPosition;
      objTo = GameObject.Find( objectName );
      if( objTo != null ) {
         posToBase = objToPos();
      }
   }

   private Vector3 objToPos() {
      if( local ) {
         return objTo.transform.localPosition;
      } else {
         return objTo.transform.position;
      }
   }

   private void setAlfa( float a ) {
      Color c = GetComponent<Renderer>().material.color;
      c.a = a;
      GetComponent<Renderer>().material.color = c;
   }

   private void updateFade() {
      Vector3 pos = objToPos() - posToBase;
      pos.x *= fadeRate.x;
      pos.y *= fadeRate.y;
      pos.z *= fadeRate.z;
      // Alpha is one minus the length of the scaled displacement, floored at 0: a fadeRate x of
      // 0.01 and a move of 50 along x give 0.5.
      float alfa = Mathf.Max( 0f, 1f-pos.magnitude );
      setAlfa( alfa );
   }

   private void updatePos() {
      Vector3 pos = objToPos() - posToBase;
      transform.localPosition = basePos + pos.x*moveRate.x*Vector3.right + pos.y*moveRate.y*Vector3.up + pos.z*moveRate.z*Vector3.forward;
   }
	
   private void Update () {
      if( objTo != null ) {
         if( rotationRate != 0f ) {
            transform.rotation = objTo.transform.rotation;
         }
         if( moveRate.magnitude > 0 ) {
            updatePos();
         }
         if( fadeRate.magnitude > 0 ) {
            updateFade();
         }
      }
   }
}
