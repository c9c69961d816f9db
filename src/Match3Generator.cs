/*
 * Generates items for the free cells of a live matrix by planning them on a separate process
 * matrix. The live item types are copied into the process matrix. SortProcess is then handed
 * CreateXXXItem, which records every placeholder item of type XXX it creates, and the cells
 * holding those placeholders become the cells to fill. Craft types go to placeholders in the
 * lowest columns, ready-made combinations are inserted when the board has no match, and the
 * remaining placeholders are filled outward from typed cells with types that differ from their
 * neighbours. The returned list holds the final item of each recorded cell in recording order, and
 * none of these items has a scene object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Match3Generator:ObjBase {
    /// <summary>
    /// Process matrix, created on first use and reused by later calls.
    /// </summary>
    Match3Matrix matrix;
    /// <summary>
    /// Placeholders created during the current fill, in creation order.
    /// </summary>
    List<Match3Item> items_list;
    /// <summary>
    /// Cells of those placeholders; their items after filling form the result.
    /// </summary>
    List<Match3Cell> cells_list;
    int curr_n;
    int tmpCount;

    public List<Match3Item> GetItems (Match3Matrix curr_matrix, GameObject[] items_protos_objs, GameObject[] craft_protos_objs, int combsCount) {
        // Prototype objects are reduced to item types; objects without an ObjectMatch3Item are
        // skipped, and an empty outcome becomes null.
        List<Match3Item> items_protos = GetMatch3Items (items_protos_objs);
        List<Match3Item> craft_protos = GetMatch3Items (craft_protos_objs);
        return GetItems (curr_matrix, items_protos, craft_protos, combsCount);
    }

    List<Match3Item> GetMatch3Items (GameObject[] objs) {
        List<Match3Item> res = null;
        if (objs != null) {
            res = new List<Match3Item> ();
            for (int i = 0; i < objs.Length; i++) {
                ObjectMatch3Item om3 = objs [i].GetComponent<ObjectMatch3Item> ();
                if (om3 != null)
                    res.Add (Match3Item.Create (om3.type, null));
            }
            if (res.Count < 1)
                res = null;
        }
        return res;
    }

    public List<Match3Item> GetItems (Match3Matrix curr_matrix, List<Match3Item> items_protos, List<Match3Item> craft_protos, int combs_count) {
        // Nothing is generated when the live matrix has no free cell.
        List<Match3Cell> free_cells = curr_matrix.GetFreeCells ();
        if (free_cells == null || free_cells.Count < 1)
            return null;
        // The process matrix takes its size from the first matrix passed in, and CopyMatrix walks
        // that size on every call.
        if (matrix == null)
            matrix = CreateProcessMatrix (curr_matrix);
        // Each copied cell gets a fresh item of the same type and no scene object, so filling
        // works on copies, not on live items.
        CopyMatrix (curr_matrix, matrix);
        FillMatrix (matrix, items_protos, craft_protos, combs_count);
        List<Match3Item> res = new List<Match3Item> ();
        // Items are read back per recorded cell, so the list has one entry per placeholder, in
        // SortProcess order.
        for (int i = 0; i < cells_list.Count; i++) {
            Match3Item it = cells_list [i].GetItemMatch3 ();
            res.Add (it);
        }
        if (res.Count > 0)
            return res;
        return null;
    }

    void FillMatrix (Match3Matrix matrix, List<Match3Item> items_protos, List<Match3Item> craft_protos, int combs_required) {
        List<Match3Cell> cells = matrix.GetFreeCells ();
        if (cells == null)
            return;
        if (items_list != null)
            items_list.Clear ();
        else
            items_list = new List<Match3Item> ();
        // Each placeholder SortProcess creates through CreateXXXItem lands in items_list, which is
        // why the list is cleared just before.
        matrix.SortProcess (new Match3Matrix.GetRandomItem (CreateXXXItem));
        if (cells_list != null)
            cells_list.Clear ();
        else
            cells_list = new List<Match3Cell> ();
        // Cells are taken right after SortProcess, while each recorded item still sits in its
        // placeholder cell.
        for (int i = 0; i < items_list.Count; i++)
            cells_list.Add (items_list [i].cell);
        List<Match3Item.Type> items_types = GetTypesList (items_protos);
        List<Match3Item.Type> craft_types = GetTypesList (craft_protos);
        // Craft items are placed before combinations, and InsertCombination needs XXX cells, so
        // combinations cannot take craft cells.
        if (craft_types != null)
            InsertCraft (matrix, craft_types);
        // Combinations are inserted only when the board holds no ready match and has fewer
        // available moves than required.
        if (matrix.MatchCount () < 1) {
            int curr_match_count = matrix.MatchSteps ();
            if (combs_required > curr_match_count) {
                // Capped at one combination per three placeholders, minus one, but never below
                // one: 20 placeholders with 4 required and 1 existing give min(20/3 - 1, 3) =
                // min(5, 3) = 3, while 2 placeholders still give 1.
                int max_possible_combs_count = cells_list.Count / 3 - 1;
                int combs_count = Mathf.Max (1, Mathf.Min (max_possible_combs_count, combs_required - curr_match_count));
                // Each combination gets a type index from a Randomizer sized to the number of item
                // types; the result of InsertCombination is not checked.
                Randomizer types_randomizer = new Randomizer (items_types.Count);
                for (int i = 0; i < combs_count; i++) {
                    byte[,] comb = Match3Action.GetRandomStepComb ();
                    int index = types_randomizer.GetRandom ();
                    InsertCombination (matrix, comb, items_types [index]);
                }
            }
        }
        // Every placeholder still left is given a regular item type.
        FillCells (matrix, items_types);
    }

    void InsertCraft (Match3Matrix matrix, List<Match3Item.Type> craft_types) {
        // Placeholders are gathered column by column from column 0, adding whole columns until
        // there are at least as many as craft types: two craft types with one placeholder in
        // column 0 and three in column 1 give four candidates.
        List<Match3Cell> cells = matrix.GetCells (Match3Item.Type.XXX);
        List<Match3Cell> xcells = new List<Match3Cell> ();
        for (int j = 0; j < matrix.GetLength (1) && xcells.Count < craft_types.Count; j++) {
            foreach (Match3Cell cell in cells) {
                Index i = cell.GetIndex ();
                if (i.j == j)
                    xcells.Add (cell);
            }
        }
        for (int i = 0; i < craft_types.Count && xcells.Count > 0; i++) {
            // With fewer placeholders than craft types, the craft types left over are not placed.
            int n = Random.Range (0, xcells.Count);
            // Each craft type takes a random remaining candidate, which is then removed so that no
            // cell gets two.
            Match3Cell cell = xcells [n];
            Match3Item it = Match3Item.Create (craft_types [i], null);
            cell.AddItem (it);
            xcells.RemoveAt (n);
        }
    }

    List<Match3Item.Type> GetTypesList (List<Match3Item> items) {
        // Distinct types in first-seen order, skipping null items; null when the input is null or
        // yields nothing.
        if (items == null)
            return null;
        List<Match3Item.Type> types_list = new List<Match3Item.Type> ();
        foreach (Match3Item item in items) {
            if (item != null) {
                if (types_list.Count < 1 || !types_list.Contains (item.type))
                    types_list.Add (item.type);
            }
        }
        if (types_list.Count > 0)
            return types_list;
        return null;
    }

    Match3Item CreateXXXItem () {
        // Callback for SortProcess; recording the item is how FillMatrix learns which cells are
        // placeholders.
        Match3Item item = Match3Item.Create (Match3Item.Type.XXX, null);
        items_list.Add (item);
        return item;
    }

    Match3Matrix CreateProcessMatrix (Match3Matrix proto_matrix) {
        Match3Matrix res = new GameObject ("MATCH3-PROCESS-MATRIX").AddComponent<Match3Matrix> ();
        // Parented under the generator so that the helper object lives in its hierarchy; Init
        // receives only the size, with every other argument null.
        res.transform.parent = transform;
        res.Init (proto_matrix.GetLength (0), proto_matrix.GetLength (1), null, null, null, null);
        return res;
    }

    void CopyMatrix (Match3Matrix from_matrix, Match3Matrix to_matrix) {
        for (int i = 0; i < to_matrix.GetLength (0); i++) {
            // Cells missing in the source stay missing, so holes in the board shape are kept.
            for (int j = 0; j < to_matrix.GetLength (1); j++) {
                Match3Cell c1 = from_matrix.GetCell (i, j);
                if (c1 != null) {
                    Match3Item.Type type = c1.GetItemType ();
                    Match3Item item = Match3Item.Create (type, null);
                    // The copied item has no scene object, so AddItem skips all transform work.
                    Match3Cell c2 = new Match3Cell ();
                    c2.AddItem (item);
                    to_matrix.AddCell (i, j, c2);
                } else
                    to_matrix.AddCell (i, j, null);
            }
        }
    }

    List<Match3Item.Type> CreateTypeProtos (List<Match3Item> protos, int count) {
        // Distinct prototype types excluding NONE and null prototypes, in first-seen order.
        List<Match3Item.Type> types = new List<Match3Item.Type> ();
        foreach (Match3Item proto in protos) {
            if (proto != null && proto.type != Match3Item.Type.NONE && !types.Contains (proto.type))
                types.Add (proto.type);
        }
        return types;
    }

    /// <summary>
    /// Filling starts from the placeholder neighbours of already-typed cells, so new types grow
    /// outward from known content; a free region that touches none grows from its first cell.
    /// </summary>
    void FillCells (Match3Matrix matrix, List<Match3Item.Type> types) {
        // Seeds are the cells not holding placeholders; a placeholder bordering several seeds is
        // listed once per seed.
        List<Match3Cell> cells = matrix.GetCellsWithout (Match3Item.Type.XXX) ?? new List<Match3Cell> ();
        List<Match3Cell> filling_cells = new List<Match3Cell> ();
        foreach (Match3Cell cell in cells) {
            List<Match3Cell> xxx_cells = FindXXXCells (matrix, cell);
            if (xxx_cells != null) {
                filling_cells.AddRange (xxx_cells);
            }
        }
        tmpCount = 0;
        FillCells (matrix, filling_cells, types);
        // Placeholder regions reached by no seed are filled one at a time from their first cell,
        // until GetCells returns null for XXX.
        for (List<Match3Cell> rest = matrix.GetCells (Match3Item.Type.XXX); rest != null; rest = matrix.GetCells (Match3Item.Type.XXX))
            FillCells (matrix, rest.GetRange (0, 1), types);
    }        

    List<Match3Cell> FindXXXCells (Match3Matrix matrix, Match3Cell core_cell) {
        // Null for a cell outside this matrix.
        Index i0 = matrix.GetCellIndex (core_cell);
        if (i0 == null)
            return null;
        List<Match3Cell> xxx_cells = new List<Match3Cell> ();
        // Scans the eight surrounding positions, diagonals included.
        for (int i = i0.i - 1; i <= i0.i + 1; i++) {
            for (int j = i0.j - 1; j <= i0.j + 1; j++) {
                if (i != i0.i || j != i0.j) {
                    Match3Cell cell = matrix.GetCell (i, j);
                    if (cell != null && cell.GetItemType () == Match3Item.Type.XXX) {
                        xxx_cells.Add (cell);
                    }
                }
            }
        }
        if (xxx_cells.Count > 0)
            return xxx_cells;
        return null;
    }

    void FillCells (Match3Matrix matrix, List<Match3Cell> cells, List<Match3Item.Type> types) {
        if (tmpCount > 10000) {
            Debug.LogWarning ("----- count overcounted! ---");
            return;
        }
        // Each round fills the given cells and collects their placeholder neighbours for the next
        // round, so filling spreads outward ring by ring, one recursion level per ring.
        if (cells != null) {
            List<Match3Cell> filling_cells = new List<Match3Cell> ();
            foreach (Match3Cell cell in cells) {
                if (cell != null) {
                    List<Match3Cell> cells2 = FillCell (matrix, cell, types);
                    if (cells2 != null)
                        filling_cells.AddRange (cells2);
                }
            }
            if (filling_cells.Count > 0)
                FillCells (matrix, filling_cells, types);
        }
    }

    List<Match3Cell> FillCell (Match3Matrix matrix, Match3Cell core_cell, List<Match3Item.Type> type_list) {
        if (core_cell == null)
            return null;
        Index i0 = matrix.GetCellIndex (core_cell);
        // allowed_types is a copy, so removing neighbour types leaves type_list intact.
        List<Match3Item.Type> allowed_types = new List<Match3Item.Type> ();
        allowed_types.AddRange (type_list);
        List<Match3Cell> cells = new List<Match3Cell> ();
        for (int i = i0.i - 1; i <= i0.i + 1; i++) {
            for (int j = i0.j - 1; j <= i0.j + 1; j++) {
                if (i != i0.i || j != i0.j) {
                    Match3Cell cell = matrix.GetCell (i, j);
                    if (cell != null) {
                        if (cell.GetItemType () == Match3Item.Type.XXX) {
                            cells.Add (cell);
                        }
                        // Each neighbouring type is struck out: types A, B and C around neighbours
                        // A, C and XXX leave only B.
                        allowed_types.Remove (cell.GetItemType ());
                    }
                }
            }
        }
        // If every type already appears around the cell, any type may be chosen.
        if (allowed_types.Count < 1) {
            allowed_types = type_list;
        }
        int n = Random.Range (0, allowed_types.Count);
        Match3Item.Type type = allowed_types [n];
        Match3Item new_item = Match3Item.Create (type, null);
        // The cell is retyped even if an earlier round already filled it.
        matrix.AddItem (i0.i, i0.j, new_item);
        // Returns the placeholder neighbours found before this cell was filled.
        if (cells.Count > 0)
            return cells;
        return null;
    }

    bool InsertCombination (Match3Matrix matrix, byte[,] comb, Match3Item.Type type) {
        // Every placeholder is tried as the anchor, in eight orientations: four rotations, then a
        // flip and four more rotations; the first fit wins.
        List<Match3Cell> cells = matrix.GetCells (Match3Item.Type.XXX);
        if (cells == null)
            return false;
        // The mask is not reset between anchors, so each anchor starts from the orientation the
        // previous one left.
        MatrixByte mask = new MatrixByte (comb);
        foreach (Match3Cell cell in cells) {
            Index ind = matrix.GetCellIndex (cell);
            for (int i = 0; i < 4; i++) {
                bool res = InsertCombination (matrix, ind.i, ind.j, mask, type);
                if (res)
                    return res;
                mask.RotateMatrix ();
            }
            mask.FlipMatrix ();
            for (int i = 0; i < 4; i++) {
                bool res = InsertCombination (matrix, ind.i, ind.j, mask, type);
                if (res)
                    return res;
                mask.RotateMatrix ();
            }
        }
        return false;
    }

    /// <summary>
    /// Every set cell of the mask must land on a placeholder. The placed items are turned back into
    /// XXX if they create an immediate match, and false is returned.
    /// </summary>
    bool InsertCombination (Match3Matrix matrix, int ni, int nj, MatrixByte mask, Match3Item.Type type) {
        // The anchor is the mask's top-left corner: a 2-by-3 mask at (4,1) covers rows 4 and 5,
        // columns 1 to 3.
        List<Match3Cell> cells = new List<Match3Cell> ();
        for (int i = 0; i < mask.GetLength (0); i++) {
            for (int j = 0; j < mask.GetLength (1); j++) {
                if (mask.Get (i, j) != 0) {
                    Match3Cell cell = matrix.GetCell (ni + i, nj + j);
                    if (cell == null || cell.GetItemType () != Match3Item.Type.XXX)
                        return false;
                    cells.Add (cell);
                }
            }
        }
        // Items are placed only once every covered position is known to be a placeholder.
        foreach (Match3Cell cell in cells) {
            Match3Item m3item = Match3Item.Create (type, null);
            cell.AddItem (m3item);
        }
        // MatchCount checks the whole board, so a match anywhere undoes the insertion.
        if (matrix.MatchCount () > 0) {
            foreach (Match3Cell cell in cells)
                cell.GetItemMatch3 ().type = Match3Item.Type.XXX;
            return false;
        }
        return true;
    }
}
