using UnityEngine;

/// <summary>
/// A menu waiting to be shown (Game.RequestMenu): a built menu or a menu view's name, its parent and shift.
/// </summary>
public class MenuRequest {

	public Menu menu;
	public string menu_name;
	public Transform parent;
	public Vector3 dv;

	public GameObject Open() {
		GameObject obj = menu != null ? menu.gameObject : PUBLIC.OpenMenu(menu_name);
		if (parent != null) {
			obj.transform.parent = parent;
		}
		obj.transform.position += dv;
		obj.SetActive(true);
		return obj;
	}
}
