// Part of the Unity stand-in: UnityEngine.UI. The game names the namespace (LifeManager) and uses none of its types.
namespace UnityEngine.UI {
	/// <summary>Holds the namespace in place.</summary>
	static class Namespace { }
}
