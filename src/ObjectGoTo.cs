/*
 * Shrinks the object to nothing, runs a caller's callback and deletes the object. GoTo copies the
 * point list and resolves the target index. Do then starts an iTween scale to zero over dt with
 * easeInQuint, whose completion calls DoComplete, or calls DoComplete at once when dt is not
 * positive. Arguments travel packed in one object array because oncompleteparams carries a single
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectGoTo : MonoBehaviour {
   public Vector3[] points;
   public Vector3 startPoint = Vector3.zero;
   public Vector3 endPoint = Vector3.zero;

   /// <summary>
   /// Linear scan for the closest point; ties keep the earlier index, and an empty list returns 0.
   /// </summary>
   private int GetNearestPointIndex( List<Vector3> points, Vector3 point ) {
      float distMin = float.MaxValue;
      int   index   = 0;
      for( int i = 0; i < points.Count; i++ ) {
         float dist = (points[i] - point).magnitude;
         if( distMin > dist ) {
            distMin = dist;
            index = i;
         }
      }
      return index;
   }

   private int GetNextPointIndex( List<Vector3> points, Vector3 pointFrom, Vector3 pointTo ) {
      float distMin = float.MaxValue;
      float dist0 = (pointTo - pointFrom).magnitude;
      int   index   = 0;
      for( int i = 0; i < points.Count; i++ ) {
         float dist = (points[i] - pointFrom).magnitude;
         float dist2 = (points[i] - pointTo).magnitude;
         if( distMin > dist && dist2 < dist0 ) {
            distMin = dist;
            index = i;
         }
      }
      return index;
   }

   /// <summary>
   /// Works on a copy, so the caller's list is never changed.
   /// </summary>
   public void GoTo( List<Vector3> points, int nFrom, Vector3 posTo, float dt, Action<object[]> onComplete, object[] onCompleteParams ) {
      List<Vector3> pointList = new List<Vector3>();
      for( int i = 0; i < points.Count; i++ ) {
         pointList.Add( points[i] );
      }

      // get nearest vertex from posTo
      int nTo = GetNearestPointIndex(pointList, posTo);

      // go to pont
      Do( pointList, nFrom, nTo, dt, onComplete, onCompleteParams );
   }

   public void GoTo( List<Vector3> points, int nFrom, int nTo, float dt, Action<object[]> onComplete, object[] onCompleteParams ) {
      List<Vector3> pointList = new List<Vector3>();
      for( int i = 0; i < points.Count; i++ ) {
         pointList.Add( points[i] );
      }

      // go to pont
      Do( pointList, nFrom, nTo, dt, onComplete, onCompleteParams );
   }

   private void Do( List<Vector3> points, int nFrom, int nTo, float dt, Action<object[]> onComplete, object[] onCompleteParams ) {
      // Both indices must be valid positions in points, since they are read here.
      float distTotal = (points[nFrom] - points[nTo]).magnitude;

      // Order matters: DoComplete reads the callback at index 4 and its arguments at index 5.
      object[] parameters = new object[] {points, nFrom, nTo, dt, onComplete, onCompleteParams};
      if( dt > 0 ) {
         iTween.ScaleTo( gameObject, iTween.Hash("scale", Vector3.zero, "time", dt, "easetype", iTween.EaseType.easeInQuint, "oncomplete", "DoComplete", "oncompleteparams", parameters) );
      } else {
         DoComplete( parameters );
      }
   }

   private void DoComplete( object[] parameters ) {
      Action<object[]> onComplete = (Action<object[]>)parameters[4];
      object[] onCompleteParams = (object[])parameters[5];

      if( onComplete != null ) {
         onComplete( onCompleteParams );
      }
      // The callback runs before the object is deleted.
      Delete();
   }

   private void Go( object[] parameters ) {
      List<Vector3> points = (List<Vector3>)parameters[0];
      int nFrom = (int)parameters[1];
      int nTo = (int)parameters[2];
      float dt = (float)parameters[3];
      Action<object[]> onComplete = (Action<object[]>)parameters[4];
      object[] onCompleteParams = (object[])parameters[5];

      if( nFrom == nTo ) {
         if( onComplete != null ) {
            onComplete( onCompleteParams );
         }
         Delete();
      } else {
         int nextIndex = GetNextPointIndex(points, points[nFrom], points[nTo]);
         float dist = (points[nFrom] - points[nextIndex]).magnitude;
         Vector3 currPoint = points[nextIndex];
         Vector3 targetPoint = points[nTo];
         points.RemoveAt(nextIndex);

         nFrom = GetNearestPointIndex(points, currPoint);
         nTo = GetNearestPointIndex(points, targetPoint);

         parameters = new object[] {points, nFrom, nTo, dt, onComplete, onCompleteParams};
         iTween.MoveTo( gameObject, iTween.Hash("position", currPoint, "time", dist/dt, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "Go", "oncompleteparams", parameters) );
      }
   }

   public void Delete() {
      ObjBase.Delete( gameObject );
   }
}
