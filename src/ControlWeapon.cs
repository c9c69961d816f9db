/*
 * Keeps a row of hero icons in step with the account's counts and turns a touch-drag of one icon
 * into two callbacks. Init stores the callbacks and fills the row from ACCOUNT, where an unearned
 * hero's -1 leaves it out. SetWeapon adds, removes, relabels and lays out icons. Update_This
 * follows one drag at a time through dragType, dragFrom and dragPoint. onTouched fires when a drag
 * starts, and onPlaced fires when the touch ends, with the last touch point and the hero type or
 * NONE.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The weapon panel: the heroes the account holds, with counts. A hero is dragged from here onto
/// the board; dropped off the board it goes back and NONE is handed over.
/// </summary>
public class ControlWeapon : ObjBase {

    const float STEP = 90f;

    System.Action<Match3Item.Type> onTouched;
    System.Action<Vector2, Match3Item.Type> onPlaced;
    Dictionary<Match3Item.Type, GameObject> icons = new Dictionary<Match3Item.Type, GameObject>();
    Dictionary<Match3Item.Type, ObjectText> counters = new Dictionary<Match3Item.Type, ObjectText>();
    /// <summary>
    /// NONE means no drag is under way; any other value is the hero whose icon is being carried.
    /// </summary>
    Match3Item.Type dragType = Match3Item.Type.NONE;
    /// <summary>
    /// The icon's local position before the drag, put back on release.
    /// </summary>
    Vector3 dragFrom;
    /// <summary>
    /// The last touch point seen while dragging; on release OnBoard tests it and onPlaced receives
    /// it.
    /// </summary>
    Vector2 dragPoint;

    public void Init(System.Action<Match3Item.Type> onTouched, System.Action<Vector2, Match3Item.Type> onPlaced) {
        this.onTouched = onTouched;
        this.onPlaced = onPlaced;
        foreach (Match3Item.Type type in Match3Item.GetWeaponTypes())
            SetWeapon(type, ACCOUNT.GetWeapon(type));
    }

    /// <summary>
    /// A hero with no count leaves the panel; the others stay in a row in the order they came.
    /// </summary>
    public void SetWeapon(Match3Item.Type type, int count) {
        if (count > 0 && !icons.ContainsKey(type)) {
            GameObject proto = ObjectMatch3Item.GetItemIcon(type);
            // With no icon for the type, the method returns before setting a count or laying out
            // the row.
            if (proto == null)
                return;
            GameObject icon = Instantiate(proto);
            icon.name = proto.name;
            icon.transform.parent = transform;
            icon.transform.localScale = Vector3.one * 0.8f;
            icon.SetActive(true);
            icons[type] = icon;
            GameObject txt = new GameObject("txt");
            txt.transform.parent = icon.transform;
            // The count sits below and to the right of the icon.
            txt.transform.localPosition = new Vector3(30f, -30f, -1f);
            counters[type] = txt.AddComponent<ObjectText>();
        } else if (count <= 0 && icons.ContainsKey(type)) {
            Delete(icons[type]);
            icons.Remove(type);
            counters.Remove(type);
        }
        if (counters.ContainsKey(type)) {
            counters[type].setTextAll(count.ToString());
            counters[type].redraw();
        }
        // Every call lays the whole row out again, STEP apart, so the third icon lands at x = 180.
        int n = 0;
        foreach (GameObject icon in icons.Values)
            icon.transform.localPosition = Vector3.right * STEP * n++;
    }

    protected override void Update_This() {
        if (TouchObject.isGlobalTouch()) {
            // A drag starts only when none is held, on the first icon whose instance id the touch
            // reports.
            if (dragType == Match3Item.Type.NONE) {
                foreach (Match3Item.Type type in icons.Keys) {
                    if (TouchObject.isTouchID(icons[type].GetInstanceID())) {
                        dragType = type;
                        dragFrom = icons[type].transform.localPosition;
                        if (onTouched != null)
                            onTouched(type);
                        break;
                    }
                }
            }
            if (dragType != Match3Item.Type.NONE) {
                dragPoint = TouchObject.getTouchPoint();
                Vector3 p = icons[dragType].transform.position;
                // The icon follows the touch in x and y but keeps its own z.
                icons[dragType].transform.position = new Vector3(dragPoint.x, dragPoint.y, p.z);
            }
        } else if (dragType != Match3Item.Type.NONE) {
            Match3Item.Type type = dragType;
            // Cleared first, so the next touch can start a new drag.
            dragType = Match3Item.Type.NONE;
            icons[type].transform.localPosition = dragFrom;
            // A drop off the board hands NONE to onPlaced, still with the drop point.
            if (!OnBoard(dragPoint))
                type = Match3Item.Type.NONE;
            if (onPlaced != null)
                onPlaced(dragPoint, type);
        }
    }

    // On the board: within half a cell of one of its cells.
    bool OnBoard(Vector2 pos) {
        GameObject go = GameObject.Find("MATCH3-CONTROLLER");
        Match3Matrix matrix = go != null ? go.GetComponent<Match3Matrix>() : null;
        if (matrix == null)
            return false;
        Match3Cell cell = matrix.GetCell(matrix.GetCellIndex(pos));
        // The cell found for the point must exist and its centre must be under 45 units away; with
        // no board controller a drop is never on the board.
        return cell != null && ((Vector2)cell.cell.transform.position - pos).magnitude < 45f;
    }
}
