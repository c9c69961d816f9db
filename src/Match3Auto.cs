/*
 * Plays one automatic move on the matrix and reports its Match3Result through the onItemRelease
 * callback, which may receive null. When the matrix has persons, a random one is ejected from its
 * cell and burns from its position in a direction chosen toward the board's middle. Otherwise the
 * goal types still short of their target steer a search for a swap. A board with no swap is
 * remixed and retried after one second. Results of an animated step are delivered 0.2 seconds
 * later through IECompleteStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Match3Auto:ObjBase {

    public Match3Matrix matrix;
    public RecordLevel currLevel;

    IEnumerator IEStep (float delay, System.Action<Match3Result> onItemRelease, Match3Score currScore) {
        yield return new WaitForSeconds (delay);
        Step (onItemRelease, currScore);
    }

    /// <summary>
    /// False whenever GetCell yields no cell, and also for an empty cell or an item that cannot
    /// burn.
    /// </summary>
    bool IsBurnableCell (int i, int j) {
        Index ind = new Index (i, j);
        Match3Cell cell = matrix.GetCell (ind);
        if (cell != null && cell.IsItemBurnable ())
            return true;
        return false;
    }

    public void Step (System.Action<Match3Result> onItemRelease, Match3Score currScore) {
        List<Match3Item> persons = matrix.GetPersons ();
        if (persons != null && persons.Count > 0) {
            Match3Item person = persons [UnityEngine.Random.Range (0, persons.Count)];
            Match3Cell cell = person.cell;
            Index heroIndex = matrix.GetCellIndex (cell);
            Index dir = new Index (0, 0);
            // Each axis points toward the middle: with 8 rows, row 5 gives 6 > 4 so dir.i = -1,
            // while row 2 gives 3 > 4, false, so dir.i = 1.
            if (heroIndex.i + 1 > matrix.GetLength (0) / 2)
                dir.i = -1;
            else
                dir.i = 1;
            if (heroIndex.j + 1 > matrix.GetLength (1) / 2)
                dir.j = -1;
            else
                dir.j = 1;
            // Only one axis is kept, chosen by comparing the raw row and column indices: a hero at
            // (5,2) with dir (-1,1) ends with (-1,0).
            if (Mathf.Abs (heroIndex.i) > Mathf.Abs (heroIndex.j))
                dir.j = 0;
            else
                dir.i = 0;
            // When the neighbour in that direction cannot burn, the direction is reversed; the
            // reversed neighbour is not checked.
            if (!IsBurnableCell (heroIndex.i + dir.i, heroIndex.j + dir.j)) {
                dir.i *= -1;
                dir.j *= -1;
            }
            // The person leaves its cell before the burn; cell was captured above, so it still
            // refers to the vacated cell.
            cell.EjectItem ();
            Match3Result res = matrix.Burn (heroIndex.i, heroIndex.j, dir.i, dir.j, person.GetBurnType (), false);
            if (res != null && res.items != null) {
                person.Activate (dir.i, dir.j, res.items, false);
                StartCoroutine (IECompleteStep (0.2f, onItemRelease, res));
            } else {
                Debug.Log ("---no items--- res=" + res);
                onItemRelease (res);
            }
        } else {
            // needed stays null when every goal count is already reached, and FindMatchSteps is
            // then called with null.
            Match3Score goals = currLevel.goalScore;
            List<Match3Item.Type> needed = null;
            foreach (Match3Item.Type type in goals.GetScore().Keys) {
                int count = currScore.GetScore (type);
                int capacity = goals.GetScore (type);
                if (count < capacity) {
                    if (needed == null)
                        needed = new List<Match3Item.Type> ();
                    needed.Add (type);
                }
            }
            Match3Cell[] cells = matrix.FindMatchSteps (needed);
            if (cells == null || cells.Length < 1) {
                // IEStep re-enters Step with the same score, so remixing repeats for as long as no
                // step is found.
                matrix.Remix ();
                StartCoroutine (IEStep (1.0f, onItemRelease, currScore));
            } else
                DoStep (cells, onItemRelease);
        }
    }

    IEnumerator IECompleteStep (float delay, System.Action<Match3Result> onItemRelease, Match3Result res) {
        yield return new WaitForSeconds (delay);
        onItemRelease (res);
    }

    void DoStep (Match3Cell[] cells, System.Action<Match3Result> onItemRelease) {
        Index[] ind = Match3Action.FindStep (cells, true);
        // Without a pair of indices the callback gets null; otherwise the two items are swapped
        // and the board is burned.
        if (ind == null || ind [0] == null || ind [1] == null)
            onItemRelease (null);
        else {
            matrix.SwitchItems (ind [0], ind [1], true);
            Match3Result res = matrix.Burn ();
            StartCoroutine (IECompleteStep (0.2f, onItemRelease, res));
        }
    }
}
