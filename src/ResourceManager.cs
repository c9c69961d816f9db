using UnityEngine;
using System.Collections;

/// <summary>
/// Static caches of atlases and materials; Refresh drops both lists so the next lookups reload.
/// </summary>
public class ResourceManager : MonoBehaviour {
	
	/*	Only this class should load resources like texture, atlas/plist 
		to make precaching easier.
		For making warm-up loadings easier all game code should use those resoureces
		and ask to create certain heavy object (like TextureMapPlist) only from this class.
		
		To hold loeaded pictures in memory (atlases from plist, for example) it use reference to 
		loaded content. When scene close it CLEAR all resources to make place for new one content.
		
		*/
	
	
	// static   methods and functions
	static ArrayList atlasList;
	static ArrayList matList = null;
	
	public static void Refresh() {
		if (matList != null) { matList.Clear(); }
		matList = null;
		
		if (atlasList != null) { atlasList.Clear(); }
		atlasList = null;
	}
	
	/// <summary>
	/// Returns the cached atlas with this plist name, or creates, initializes and caches a new one.
	/// </summary>
	public static TextureMapPlist getAtlas(string atlasName) {
		TextureMapPlist ret = null;
		if (atlasList != null) {
			for (int i=0; i < atlasList.Count; i++ ) {
				TextureMapPlist v = atlasList[i] as TextureMapPlist;
				if (v != null) {
					if (v.getPlistFileName() == atlasName) {
						ret = v;
					}
				}
			}
		}
		if (ret == null) {
			
			ret = new TextureMapPlist();
			ret.init(atlasName);
			if (atlasList == null) { atlasList = new ArrayList(); }
			atlasList.Add(ret);

		}
		
		return ret;
	}
	
	public static Material getMaterial(string matName) {
		Material ret = null;

        if (matList != null) {
            for (int i = 0; i < matList.Count; i++) {
                Material mat = matList[i] as Material;
                if (mat != null && mat.name == matName) {
                    ret = mat;
                }
            }
        }

		// A name containing '/' is taken as a full Resources path; otherwise it is looked up under
		// "materials/".
		if (ret == null) {
			string folder = "materials/";
			if (matName.Split('/').Length > 1) { folder = ""; }
			// A failed load is cached as null, and null entries never match, so a missing material
			// is retried and a further null is added on each call.
			ret = Resources.Load(folder + matName) as Material;
			if (matList == null) { matList = new ArrayList(); }
			matList.Add(ret);
		}
		return ret;
	}
	
	public static GameObject createSprite(Material mat, string picName, string objName) {
		


		GameObject ret  	= new GameObject();
		// name the object for debug purpouse
		if (objName != null) {
			ret.name = objName;
		} else {
			// A random suffix only makes debug names more distinct; it does not guarantee
			// uniqueness.
			int suffix = Random.Range(0, 1000);
			ret.name = "SPR-" + picName + "-" + suffix.ToString();
		}
		
		// Atlas picture names are matched with the .png extension, so it is appended when absent.
		if (picName.Contains(".png") == false) { picName += ".png"; }
		
		// add 3D renderer and mesh (2d plane actually)
		ret.AddComponent<MeshRenderer>();
		ret.AddComponent<MeshFilter>();
	
		// set rendererer material
		ret.GetComponent<Renderer>().sharedMaterial = mat;
		
		// add custom script to calculate potition in atlas
		ret.AddComponent<SpriteTextureMap2D>();
		SpriteTextureMap2D stm2D = ret.GetComponent<SpriteTextureMap2D>();
		stm2D.setPictureName(picName);	// name of texture inside atlas file (plist) to calculate position
		

		return ret;
	}
	
	
	public static GameObject createSprite(string matName, string picName, string objName) {
		Material mat = ResourceManager.getMaterial(matName);
		return ResourceManager.createSprite(mat, picName, objName);
	}
	
	public static GameObject createSprite(string matName, string picName) {
		return ResourceManager.createSprite(matName, picName, null);
	}

	public static GameObject createNumberSpr(int n) {
		return ResourceManager.createNumberSprExtra(n, "num-");
	}
	
	public static GameObject createNumberSpriteWhite(int n) {
		return ResourceManager.createNumberSprExtra(n, "numWhite-");
	}
	public static GameObject createNumberSpriteBrown(int n) {
		return ResourceManager.createNumberSprExtra(n, "numBrown-");
	}
	
	/// <summary>
	/// Builds one sprite per decimal digit, from the lowest upward, parenting each lower digit
	/// under the next higher one and placing it one sprite width to the right. Returns the top
	/// digit's sprite, e.g. 305 gives the 3 sprite with 0 and 5 chained below it.
	/// </summary>
	protected static GameObject createNumberSprExtra(int n, string prefix) {
		GameObject ret = null;
		Vector3 right = new Vector3(1,0,0);
		// Zero needs its own branch because the digit loop runs no times for n = 0.
		if (n == 0) {
			ret = createSprite("interface", prefix + "0");
		} else
		for (int i = 0; n >= Mathf.Pow(10, i); i++) {
			
			float p = Mathf.Pow(10, i+1);
			// Extracts digit i: for n = 305 and i = 1, p = 100, 305 mod 100 = 5, and 5 / 10
			// floored gives 0.
			float digit = Mathf.Floor( (n - Mathf.Floor(n / p) * p) / Mathf.Pow(10, i));
			
			GameObject g = createSprite("interface", prefix + digit.ToString());
			if (ret != null) {
				ret.transform.position = g.transform.position + right * PUBLIC.getSpriteSize(g).x;
				ret.transform.parent = g.transform;
			}
			
			ret = g;
		}
		return ret;
	}

	public static SpriteNumber2D createSpriteNumber2D(int n, string skinPrefix) {
		GameObject ret = new GameObject();
		ret.AddComponent<SpriteNumber2D>();
		SpriteNumber2D number = ret.GetComponent<SpriteNumber2D>();
		number.setPrefixName(skinPrefix);
		number.setValue(n);
		return number;
	}

	



	
	/// <summary>
	/// The BoxCollider lets the TouchObject receive taps, which send onTapMessage.
	/// </summary>
	public static GameObject createButton(string matName, string picName, string onTapMessage) {
		GameObject ret 			= createSprite(matName, picName);
		if (ret != null) {
			ret.AddComponent<BoxCollider>();
			ret.AddComponent<TouchObject>();
			TouchObject to 		= ret.GetComponent<TouchObject>();
			to.onTapMessage 	= onTapMessage;
			
		}
		return ret;
	}



	
	
}
