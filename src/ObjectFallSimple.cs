/*
 * Moves an object each frame without physics. It falls with a speed that grows over time and is
 * pushed by device tilt, or pulled toward the finger while dragged, plus any velocity and spin set
 * from outside. StartFall records the start position and time. Finish halts motion by setting
 * startTime to -1, resets state and returns the object to its start position. It then reports the
 * instance ID through onKillAction and deletes the object when killOnFinish is set; otherwise
 * StartFall can run it again.
 */
using System;
using UnityEngine;

public class ObjectFallSimple : TouchObject {
   public bool dragOn = true;
   public bool sleepOnStart;
   public float dragRate = 40.0f;
   public float accelerationRate = 200.0f;
   public float lifeTime = -1.0f;
   public bool killOnFinish = true;
   public bool killOutside;
   public ObjectExplosion.SpinType spin = ObjectExplosion.SpinType.ROTATE;

   public Action<int> onKillAction;

   /// <summary>
   /// Largest length any steering force may reach; see correctForce.
   /// </summary>
   float forceLimit = 50;
   bool isDrag = false;
   bool sleep = false;
   Vector2 tapLast = Vector2.zero;

   Vector3 thisForce = Vector3.zero;
   Vector3 thisSpeed = Vector3.zero;

   float startTime;
   float thisSpin;

   Vector3 basePos = Vector3.zero;

   private void Start() {
      StartFall();
   }

   public void GoToBasePosition() {
      transform.position = basePos;
   }

   public void StartFall() {
      basePos = transform.position;
      startTime = Time.time;
      tapLast = gameObject.transform.position;
      if( sleepOnStart ) {
         sleep = true;
      }
   }
	
   protected override void Update_This() {
      // A startTime below zero means finished, and nothing moves until StartFall runs again.
      if( !frozen && startTime >= 0f ) {
         int touchSensitivity = 40;

         Vector2 touchPosition = getTouchPointThis();
         Vector2 touchMove = touchPosition - tapLast;
         // A jump of more than 40 pixels between frames ends the drag.
         if( isDrag && touchMove.magnitude > touchSensitivity ) {
            isDrag = false;
         }
         if( !sleep ) {
            dragThis();
         }
         tapLast = touchPosition;

         move();

         checkOutside();
         checkLifeTime();
      }
   }

   void move() {
      Vector3 pos = transform.position;

      float dt = Time.time - startTime;
      // Fall speed grows by 300 units per second each second: after 2 s the object sinks at 600
      // units per second on top of force and speed.
      float fallSpeed = dt*300;

      transform.position = new Vector3(
            pos.x + (thisForce.x + thisSpeed.x)*Time.deltaTime,
            pos.y + (thisForce.y + thisSpeed.y - fallSpeed)*Time.deltaTime,
            pos.z
      );

      if( spin == ObjectExplosion.SpinType.ROTATE ) {
         transform.Rotate( new Vector3(0,0,1), thisSpin*Time.deltaTime );
      }
      // Aligns the object with this frame's movement, turning the atan2 result from radians to
      // degrees about Z.
      if( spin == ObjectExplosion.SpinType.FOLLOW ) {
         Vector3 pos2 = transform.position;
         float angle = Mathf.Atan2(pos2.y - pos.y, pos2.x - pos.x);
         transform.localRotation = Quaternion.AngleAxis( angle*180/Mathf.PI, new Vector3(0,0,1) );
      }
   }

   protected void dragThis() {
      Vector3 force = Vector3.zero;
      if( isDrag ) {
         force = getDragForce();
      } else {
         force = getFallForce();
      }

      // When skipped, thisForce keeps its last value, because addForce replaces rather than sums.
      if( accelerationRate > 0 && force.magnitude > 0 ) {
         addForce( correctForce(force) );
      }
   }

   protected override void onTouchAction() {
      // Touch starts a drag and wakes a sleeping object so steering begins.
      isDrag = true;
      sleep = false;
   }

   Vector2 getTouchPointThis() {
      Vector2 touchPosition = Vector2.zero;
      if( Input.touchCount > 0 ) {
         touchPosition = Input.GetTouch(0).position;
      } else if( Input.GetMouseButton(0) ) {
         touchPosition = Input.mousePosition;
      }
      // Shifted so the screen centre is the origin, the same frame checkOutside uses.
      return new Vector2(touchPosition.x - Screen.width/2, touchPosition.y - Screen.height/2);
   }

   Vector3 getDragForce() {
      Vector2 pos1 = gameObject.transform.position;
      Vector2 pos2 = Vector2.zero;
      // The mouse pulls at one eighth of touch strength: dragRate 40 gives 5 per unit, so 100
      // units away yields 500, later clamped to 50.
      float dragRateLocal = dragRate/8;
      int touchCount = Input.touchCount;
      if( touchCount > 0 ) {
         dragRateLocal = dragRate;
         pos2 = Input.GetTouch(touchCount-1).position;
      } else {
         pos2 = Input.mousePosition;
      }
      pos2 = new Vector2(pos2.x - Screen.width/2, pos2.y - Screen.height/2);
      Vector2 fpos = pos2 - pos1;
      Vector3 dragForce = new Vector3(fpos.x*dragRateLocal, fpos.y*dragRateLocal, transform.localPosition.z);
      return dragForce;
   }

   Vector3 correctForce( Vector3 force ) {
      // Keeps the direction but caps the length: a force of 120 becomes 50 along the same line.
      if( force.magnitude > forceLimit ) {
         force.Normalize();
         force = force*forceLimit;
      }
      return force;
   }

   Vector3 getFallForce() {
      Vector3 force = Vector3.zero;
      Vector2 acc = Input.acceleration;
      if( acc.magnitude > 0 ) {
         force = (Vector3)acc.normalized * accelerationRate;
         force.z = transform.localPosition.z;

         // In landscape right the tilt turns a quarter turn, so (x, y) becomes (-y, x).
         if( Input.deviceOrientation == DeviceOrientation.LandscapeRight ) {
            Vector2 temp = force;
            force.x = -temp.y;
            force.y =  temp.x;
         }
      } else {
         // With no tilt reading, the push is straight down at accelerationRate.
         force = new Vector3(0,-1,0) * accelerationRate;
      }
      return force;
   }

   void checkOutside() {
      if( killOutside ) {
         Vector3 spritePos = transform.position;

         // Bounds reach 100 units past each screen half around the origin; on a 1024-wide screen
         // the object finishes beyond x of ±612.
         float width = Screen.width/2 + 100;
         float height = Screen.height/2 + 100;

         if( spritePos.x > width || spritePos.x < -width ) {
            Finish();
         } else if( spritePos.y > height || spritePos.y < -height ) {
            Finish();
         }
      }
   }

   void checkLifeTime() {
      float lifeTimeThis = Time.time - startTime;
      if( lifeTime > 0 && startTime >= 0f && lifeTimeThis > lifeTime ) {
         Finish();
      }
   }

   void addForce( Vector3 force ) {
      thisForce = force;
   }

   void Finish() {
      startTime = -1;
      isDrag = false;
      thisForce = Vector3.zero;
      thisSpeed = Vector3.zero;
      thisSpin = 0;
      transform.position = basePos;
      
      if( onKillAction != null ) {
          onKillAction( gameObject.GetInstanceID() );
      }

      if( killOnFinish ) {
         Delete();
      }
   }

   public void addTorque( float spinSpeed ) {
      thisSpin = spinSpeed;
   }

   public void addVelocity( Vector3 speed ) {
      thisSpeed = speed;
   }
}
