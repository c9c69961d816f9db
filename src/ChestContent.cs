/*
 * Fills a chest-contents display from a chest record. The INGAME and SPECIAL counters are
 * activated only for positive amounts. When the record names a character, the placeholder under
 * WEAPON is replaced by an instance of that character's item prefab.
 */
using UnityEngine;

public class ChestContent : ObjBase {

    public void Init(RecordChest recordChest) {
        if (recordChest.money != null) {
            if (recordChest.money.ingame > 0) {
                GameObject obj = findWithNameDeep("INGAME");
                obj.SetActive(true);
                ObjectText txt = ObjBase.findWithNameDeep(obj, "txt").GetComponent<ObjectText>();
                txt.setTextAll(recordChest.money.ingame.ToString());
                txt.redraw();
            }
            if (recordChest.money.special > 0) {
                GameObject obj = findWithNameDeep("SPECIAL");
                obj.SetActive(true);
                ObjectText txt = ObjBase.findWithNameDeep(obj, "txt").GetComponent<ObjectText>();
                txt.setTextAll(recordChest.money.special.ToString());
                txt.redraw();
            }
        }
        if (recordChest.personType != Match3Item.Type.NONE) {
            GameObject obj = findWithNameDeep(gameObject, "WEAPON");
            obj.SetActive(true);
            // PERSON
            GameObject slot = obj.transform.GetChild(0).gameObject;
            GameObject proto = ObjectMatch3Item.GetItemProto(recordChest.personType);
            GameObject personObj = (GameObject)Instantiate(proto, slot.transform.position, slot.transform.rotation);
            personObj.transform.parent = slot.transform.parent;
            personObj.SetActive(true);
            Vector3 scale = slot.transform.localScale;
            scale.z = 0.1f;
            personObj.transform.localScale = scale;
            Collider col = personObj.GetComponent<Collider>();
            // With its collider disabled the displayed item cannot be hit by touch raycasts.
            if (col != null)
                col.enabled = false;
            Delete(slot);
        }
    }
}
