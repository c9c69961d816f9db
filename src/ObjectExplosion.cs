using UnityEngine;

/// <summary>
/// Holds SpinType, the spin of flying pieces (ObjectFallSimple.spin).
/// </summary>
public class ObjectExplosion : MonoBehaviour {
	public enum SpinType {
		NONE,
		ROTATE,
		FOLLOW
	}
}
