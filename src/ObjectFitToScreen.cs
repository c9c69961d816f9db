/*
 * Stretches an object to the screen's size in world units every frame, so it follows screen
 * changes. Start picks one resizer by component: Sprite2D size, SpriteTextureMap2D size, or else
 * the transform scale relative to its starting scale.
 */
using System;
using UnityEngine;

public class ObjectFitToScreen : ObjBase {
   private Sprite2D spr;
   private SpriteTextureMap2D sprTex;
   public bool fitX = true;
   public bool fitY = true;
   public bool proportional;

   private Action onResize;
   private Vector3 scale;

   private void Start() {
      spr = GetComponent<Sprite2D>();
      if( spr != null ) {
         onResize = onResizeSprite2D;
      } else {
         sprTex = GetComponent<SpriteTextureMap2D>();
         if( sprTex != null ) {
            onResize = onResizeSpriteTextureMap;
         } else {
            onResize = onResizeObj;
            scale = transform.localScale;
         }
      }

      onResize();
   }

   private void Update() {
      onResize();
   }

   private void onResizeSprite2D() {
      Vector2 size = spr.getSize();
      if( fitX ) {
         size.x = TouchObject.screenToWorldX(Screen.width);
         // With proportional set, the other axis copies this one; when both axes fit, the Y pass
         // runs last, so the result is square at the height value.
         if( proportional ) {
            size.y = size.x;
         }
      }
      if( fitY ) {
         size.y = TouchObject.screenToWorldX(Screen.height);
         if( proportional ) {
            size.x = size.y;
         }
      }
      spr.setSize( size );
   }

   private void onResizeSpriteTextureMap() {
      Vector2 size = sprTex.getSize();
      // An axis whose size is zero is left alone.
      if( fitX && size.x != 0 ) {
         size.x = TouchObject.screenToWorldX(Screen.width);
         if( proportional ) {
            size.y = size.x;
         }
      }
      if( fitY && size.y != 0 ) {
         size.y = TouchObject.screenToWorldY(Screen.height);
         if( proportional ) {
            size.x = size.y;
         }
      }
      sprTex.setSize( size );
   }

   private void onResizeObj() {
      float scaleX = 1f;
      float scaleY = 1f;
      if( fitX ) {
         // Ratio of screen width in world units to Camera2D's target width; 2048 against a target
         // of 1024 doubles the X scale.
         scaleX = TouchObject.screenToWorldX(Screen.width)/Camera2D.targetWidth;
         if( proportional ) {
            scaleY = scaleX;
         }
      }
      if( fitY ) {
         scaleY = TouchObject.screenToWorldX(Screen.height)/Camera2D.targetHeight;
         if( proportional ) {
            scaleX = scaleY;
         }
      }
      // Multiplies the scale saved in Start, so calling this every frame does not compound.
      transform.localScale = new Vector3( scale.x*scaleX, scale.y*scaleY, scale.z );
   }
}
