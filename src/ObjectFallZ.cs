/*
 * Flings a Rigidbody object along Z and shrinks it as it leaves its starting depth. It sleeps
 * until tapped, unless sleepOnStart is off, in which case the first update starts it. init gives
 * the collider a new material with friction and bounciness of 1. It also sets the start velocity
 * and a random Z spin, and starts the lifetime clock.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectFallZ : TouchObject {
   public Vector3 startSpeed = Vector2.zero;
   public float startRotationMin;
   public float startRotationMax;
   public bool sleepOnStart = true;
   public float lifeTime = -1;

   public float scaleVsDeep = 1f;

   private bool started;
   private float startTime;
   private float startZ;

   private void Start() {
   }

   private void init() {
      // set physic material
      GetComponent<Collider>().material = new PhysicMaterial();
      GetComponent<Collider>().material.staticFriction  = 1.0f;
      GetComponent<Collider>().material.dynamicFriction = 1.0f;
      GetComponent<Collider>().material.bounciness      = 1.0f;

      startZ = transform.position.z;
      GetComponent<Rigidbody>().velocity = startSpeed;
      GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, Random.Range(startRotationMin, startRotationMax));

      started = true;
      startTime = Time.time;
   }

   protected override void Update_This() {
      if( !started && !sleepOnStart ) {
         init();
      }

      if( !started ) {
         GetComponent<Rigidbody>().Sleep();
      } else {
         // fall down
         GetComponent<Rigidbody>().AddForce( new Vector3(0,0,GetComponent<Rigidbody>().mass*10), ForceMode.Force );

         // change size by z position
         float deep = Mathf.Abs(transform.position.z - startZ);
         // Scale falls with depth: 3 units deep with scaleVsDeep 1 gives 1/4.
         float scale = 1f/(deep*scaleVsDeep + 1f);

         transform.localScale = Vector3.one*scale;
      }

      // lifeTime counts from init, so an object that never starts never expires.
      if( lifeTime > 0 && started && (Time.time - startTime) > lifeTime ) {
         Delete();
      }
   }

   private void OnCollisionEnter( Collision collision ) {
   }

   protected override void onTapAction() {
      if( !started ) {
         init();
      }
   }
}
