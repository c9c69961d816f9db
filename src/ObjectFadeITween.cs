/*
 * Fades this object's renderer, or where an object has none its children's renderers in turn,
 * between alphaMin and alphaMax with iTween. Each renderer gets its own linear tween, and every
 * tween calls back to fadeComplete on this object. A run goes out and back, since each completion
 * flips isBack. It repeats until fadeCount reaches fadeCountMax, runs forever with loop, or stops
 * after one leg with oneWay. Once stopFade clears started, further completions are ignored.
 */
using UnityEngine;

public class ObjectFadeITween : TouchObject {
   public bool startOnAwake;
   public bool loop;

   public string messageToStart;
   public string messageToStop;
   public string messageFadeFinish;
   public string messageRiseFinish;

   public bool fadeChilds = true;
   public int fadeCountMax = 1;
   public float fadeTime = 1.0f;
   public float alphaMin = 0.0f;
   public float alphaMax = 1.0f;
   public bool fadeUpFirst;
   public bool oneWay;
   public bool blockTapAction;
   public bool randomStartPhase;
   public bool disableColliderOnTransparent;

   private float currAlpha = -1f;
   private float lastCompleteTime = -1f;
   private bool started;
   private bool isBack;
   private int fadeCount;

   private void Start () {
      if( fadeUpFirst && alphaMin >= 0f ) {
         SetAlpha( alphaMin );
      }
      if( startOnAwake ) {
         StartFade();
      }
   }

   /// <summary>
   /// A tree with no renderer anywhere reports -1, which is read here as fully opaque.
   /// </summary>
   private float getAlpha() {
      float alpha = getAlpha( gameObject );
      if( alpha < 0f ) {
         return 1f;
      }
      return alpha;
   }

   /// <summary>
   /// Depth first: a renderer on the object wins, otherwise the first child subtree that yields a
   /// non-negative alpha.
   /// </summary>
   private float getAlpha( GameObject obj ) {
      if( obj.GetComponent<Renderer>() != null && obj.GetComponent<Renderer>().material != null ) {
         return obj.GetComponent<Renderer>().material.color.a;
      }
      else if( obj.transform.childCount > 0 ) {
         for( int i = 0; i < obj.transform.childCount; i++ ) {
            float alpha = getAlpha( obj.transform.GetChild(i).gameObject );
            if( alpha >= 0f ) {
               return alpha;
            }
         }
      }
      return -1f;
   }


   public void StartFade() {
      fadeCount = 0;
      isBack = false;
      startFade();
   }

   private void startFade() {
      started = true;

      currAlpha = getAlpha();

      // A negative limit means "use the current alpha", and the replacement stays in the field for
      // later legs.
      if( alphaMax < 0f ) {
         alphaMax = currAlpha;
      }

      if( alphaMin < 0f ) {
         alphaMin = currAlpha;
      }

      if( fadeUpFirst && currAlpha > alphaMin ) {
         SetAlpha( alphaMin );
         currAlpha = alphaMin;
      }

      // Heads for whichever limit is farther away: with alpha 0.9, min 0 and max 1, 0.1 < 0.9, so
      // it fades to 0.
      if( Mathf.Abs( currAlpha - alphaMax ) < Mathf.Abs( currAlpha - alphaMin ) ) {
         startFade( gameObject, alphaMin );
      } else {
         startFade( gameObject, alphaMax );
      }
   }

   private void startFade(GameObject obj, float a) {
      if( obj.GetComponent<Renderer>() != null && obj.GetComponent<Renderer>().material != null ) {
         iTween.FadeTo(obj, iTween.Hash("alpha", a, "time", fadeTime, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "fadeComplete"));
      }
      else if( obj.transform.childCount > 0 ) {
         for( int i = 0; i < obj.transform.childCount; i++ ) {
            startFade(obj.transform.GetChild(i).gameObject, a);
         }
      }
   }

   private void fadeComplete() {
      if( started ) {
         // Several renderers finish in the same frame, so only the first callback within one
         // frame's deltaTime is handled.
         if( lastCompleteTime < 0 || Time.time - lastCompleteTime > Time.deltaTime ) {
            currAlpha = getAlpha();

            if( disableColliderOnTransparent ) {
               if( currAlpha > 0 ) {
                  GetComponent<Collider>().enabled = true;
               } else {
                  GetComponent<Collider>().enabled = false;
               }
            }

            if( loop ) {
               startFade();
            } else {
               // Without loop, the outward leg starts the return leg and each return leg counts
               // one round trip; fadeCountMax 2 gives out, back, out, back, stop.
               if( !oneWay && !isBack ) {
                  startFade();
               }

               if( oneWay ) {
                  stopFade();
               }

               if( isBack ) {
                  fadeCount++;

                  if( fadeCount >= fadeCountMax ) {
                     stopFade();
                  } else {
                     startFade();
                  }
               }
            }

            isBack = !isBack;

            lastCompleteTime = Time.time;
         }
      }
   }

   private void stopFade() {
      Debug.Log("stop fade");
      started = false;
      isBack = false;
      fadeCount = 0;
   }

   protected override void CatchMessage( string message ) {
      if( !started && message == messageToStart ) {
         StartFade();
      }

      if( message == messageToStop ) {
         stopFade();
      }
   }
}
