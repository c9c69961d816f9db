/*
 * Moves a Rigidbody object in the screen plane. While this object is touched it takes the finger's
 * speed; otherwise device tilt pushes it. It can delete itself off screen or after lifeTime. Each
 * collision stores its contact normals and position, and the clip replays only if the contacts
 * differ or the object has moved away, so a resting contact stays quiet.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectFall : TouchObject {
   public AudioClip collisionAudio;
   public bool dragOn = true;
   public bool sleepOnStart;
   public bool killOutside;
   
   public float accelerationRate = 200.0f;
   public bool useAccelerometer = true;
   public float lifeTime = -1.0f;

   private Vector2 lastTouchPos = NULL_VECTOR2;

   private float startTime = -1.0f;

   private bool useGravity;

   private Vector3 lastCollisionPoint = TouchObject.NULL_VECTOR2;
   private Vector3[] collisionNormals;

   private void Start () {
      // A sleeping object keeps startTime at -1, so its lifetime does not run until the first
      // touch wakes it.
      if( sleepOnStart ) {
         GetComponent<Rigidbody>().Sleep();
      } else {
         startTime = Time.time;
      }

      // Locks the body to the XY plane, turning only about Z.
      GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

      // Remembered so the tilt path can restore the starting gravity setting.
      useGravity = GetComponent<Rigidbody>().useGravity;
   }

   protected override void Update_This() {
      if( !frozen ) {
         updateCollisionPoints();

         if( TouchObject.isTouchID(gameObject.GetInstanceID()) ) {
            if( sleepOnStart && GetComponent<Rigidbody>().IsSleeping() ) {
               GetComponent<Rigidbody>().WakeUp();
               startTime = Time.time;
            }
            DragFinger();
         } else {
            if( useAccelerometer ) {
               DragAccelerometer();
            }
            // Cleared so the next drag does not measure speed from a stale finger position.
            lastTouchPos = NULL_VECTOR2;
         }

         if( killOutside ) {
            Vector2 screenPoint = Camera.main.WorldToScreenPoint( transform.position );
            // Screen points run from the bottom-left corner; past any edge the object is deleted.
            if( screenPoint.x < 0 || screenPoint.x > Screen.width || screenPoint.y < 0 || screenPoint.y > Screen.height ) {
               Delete();
            }
         }
         if( lifeTime > 0f && startTime >= 0f && Time.time - startTime >= lifeTime ) {
            Delete();
         }
      }
   }

   private void DragAccelerometer() {
      Vector3 acceleration = Input.acceleration;

      // Zero acceleration restores the starting gravity setting; any tilt reading switches gravity
      // off and the tilt force replaces it.
      if( acceleration.magnitude == 0 ) {
         GetComponent<Rigidbody>().useGravity = useGravity;
      } else {
         GetComponent<Rigidbody>().useGravity = false;
      }

      acceleration.z = 0f;
      // The default rate of 200 gives a force of 10000 per unit of tilt.
      GetComponent<Rigidbody>().AddForce( acceleration*accelerationRate*50, ForceMode.Force );
   }

   private void DragFinger() {
      Vector2 posNew = TouchObject.getTouchPointScreen();

      if( lastTouchPos != NULL_VECTOR2 && posNew != NULL_VECTOR2 ) {
         Vector2 dist = posNew - lastTouchPos;
         // Finger movement in world units divided by frame time gives a velocity, which needs two
         // consecutive valid touch points.
         Vector2 speed = TouchObject.screenToWorld3( dist ) / Time.deltaTime;

         // The cap is 200 screen pixels in world units times 60; a faster move is ignored and the
         // velocity stays as it was.
         float speedMax = TouchObject.screenToWorld3( Vector3.right*200f ).magnitude*60; 
         if( speed.magnitude < speedMax ) {
            GetComponent<Rigidbody>().velocity = speed;
         }
      }

      lastTouchPos = posNew;
   }

   private void updateCollisionPoints() {
      // Forgets the last collision once the object has moved more than 20 units along any stored
      // contact normal.
      if( lastCollisionPoint != (Vector3)NULL_VECTOR2 && collisionNormals != null ) {
         foreach( Vector3 normal in collisionNormals ) {
            Vector3 pos = transform.localPosition - lastCollisionPoint;
            Vector3 proj = Vector3.Project( pos, normal );
            if( proj.magnitude > 20f ) {
               lastCollisionPoint = NULL_VECTOR2;
            }
         }
      }
   }

   private bool hasCollisionAudio( Collision collision ) {
      if( collisionNormals == null ) {
         return true;
      }
      if( collisionNormals.Length != collision.contacts.Length ) {
         return true;
      }
      // Counts down once for each new contact whose normal lies within 5 degrees of a stored one;
      // two stored normals with one match leave 1, so the sound plays.
      int countNormal = collisionNormals.Length;
      foreach( ContactPoint cp in collision.contacts ) {
         foreach( Vector3 normal in collisionNormals ) {
            if( Vector3.Angle(normal, cp.normal) < 5f ) {
               countNormal--;
               break;
            }
         }
      }
      if( countNormal > 0 ) {
         return true;
      }
      // With matching contacts, it stays silent only while the object remains near the previous
      // collision point.
      if( lastCollisionPoint == (Vector3)NULL_VECTOR2 ) {
         return true;
      }
      return false;
   }

   private void OnCollisionEnter( Collision collision ) {
      if( collisionAudio != null && hasCollisionAudio( collision ) ) {
         playAudioClip( collisionAudio );
      }

      // Stored after the sound check, so each check compares against the previous collision.
      collisionNormals = new Vector3[collision.contacts.Length];
      for( int i = 0; i < collisionNormals.Length; i++ ) {
         collisionNormals[i] = collision.contacts[i].normal;
      }
      lastCollisionPoint = transform.localPosition;
   }

   private void OnCollisionExit( Collision collisionInfo ) {
   }
}
