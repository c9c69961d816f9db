/*
 * Runs one match-3 level on top of Game: builds a cell grid from child objects, places preset
 * items, then loops through refilling, burning and scoring until the level is won or failed. A
 * player or autopilot release enters onItemRelease, which counts a step and burns the result.
 * SortMatrix refills the grid through Match3Matrix.SortCascade, and SortMatrixComplete burns new
 * matches, re-sorts or ends the turn, then runs the finish rules. The shared scoreTotal drives
 * stars, counters, craft spawning and the win test. Init must run first, since it creates matrix,
 * scoreTotal and progressBar.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMatch3 : Game
{
    /// <summary>
    /// Seconds of idle time after a turn ends before the hint pulse starts.
    /// </summary>
    private const float pulseWaitTime = 3f;
    /// <summary>
    /// Two cell positions closer than this on an axis count as the same column or row in
    /// CreateMatrix.
    /// </summary>
    private const float maxDist = 1f;
    public GameObject[] itemsProtos;
    public GameObject[] personsProtos;
    public GameObject[] craftProtos;
    /// <summary>
    /// Name of the child that holds the cell objects; CreateMatrix reads its children.
    /// </summary>
    public string fieldName = "CELLS";
    /// <summary>
    /// Name of the child that holds items placed in the scene; Init skips attaching them when this
    /// is null or empty.
    /// </summary>
    public string itemsName = "ITEMS";
    public const float ITEM_MOVE_TIME = 0.2f;
    public AudioClip audioHarvest;
    public AudioClip audioLanding;
    public GameObject[] pulseOnStartItems;
    private ControlWeapon weaponControl;
    private ProgressMatch3 progressBar;
    private ObjectText txtSteps;
    private Match3Matrix matrix;
    /// <summary>
    /// Time.time at which the next hint pulse starts; -1 means none is scheduled.
    /// </summary>
    private float pulseTime = -1f;
    private System.Collections.IEnumerator pulseCoroutine;
    private Match3Score scoreTotal;
    private bool isItemTouched = false;
    private bool isAutoPilot = false;
    /// <summary>
    /// Set by IsFinished once every goal is met while steps remain, which makes SortMatrixComplete
    /// open the completion menu.
    /// </summary>
    private bool isEnding = false;
    /// <summary>
    /// Time.time of the last score added; Update_This waits one second after it before scheduling a
    /// pulse.
    /// </summary>
    private float lastBurnTime = 0f;
    private List<GameObject> craft_list = null;
    private GameObject craftProto = null;
    private Randomizer rndProto = null;
    /// <summary>
    /// Keeps the completion menu from opening more than once.
    /// </summary>
    private bool gameComplete = false;
    /// <summary>
    /// Set by UpdateStars so the star display refreshes only in EndStep, after the turn settles.
    /// </summary>
    private bool toUpdateStars = false;
    private Match3Auto autoPilot;
    private List<Match3Item> persCreated;
    GameObject protoTrace;

    /// <summary>
    /// Maps a score to 0–3 stars by the level thresholds. Example: cooper 1000, silver 2000, gold
    /// 3000 and score 2500 give 2; with no level loaded the result is 0.
    /// </summary>
    private int currStars(int score)
    {
        if (currLevel != null)
        {
            if (score >= currLevel.scoreGold)
                return 3;
            else if (score >= currLevel.scoreSilver)
                return 2;
            else if (score >= currLevel.scoreCooper)
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Stars for the running total; 0 before Init has created scoreTotal.
    /// </summary>
    protected override int currStars()
    {
        if (scoreTotal == null)
            return 0;
        return currStars(scoreTotal.GetTotalScore());
    }

    /// <summary>
    /// Order matters: items can only be attached after the matrix exists, and initProgress must
    /// create progressBar before UpdateCounters uses it.
    /// </summary>
    protected override void Init()
    {
        protoTrace = Resources.Load("match3-items/sun") as GameObject;
        scoreTotal = new Match3Score();
        matrix = CreateMatrix();
        if (itemsName != null && itemsName.Length > 0)
        {
            AttachItems(matrix, GetChilds(this.gameObject, itemsName));
        }
        // Each cell with a "txt" child gets its grid coordinates as a label, moved 2 units toward
        // the camera so it draws in front.
        for (int i = 0; i < matrix.GetLength(0); i++)
        {
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                if (matrix.GetCell(i, j) != null)
                {
                    GameObject txt = findWithNameDeep(matrix.GetCell(i, j).cell, "txt");
                    if (txt != null)
                    {
                        ObjectText objText = txt.GetComponent<ObjectText>();
                        objText.transform.localPosition = Vector3.back * 2f;
                        objText.setTextAll(i.ToString() + "," + j.ToString());
                        objText.redraw();
                    }
                }
            }
        }
        initWeapon();
        initCraftList();
        initProgress();
		UpdateCounters();
    }

    /// <summary>
    /// Finds the WEAPON object under the interface, adding a ControlWeapon if it has none, and
    /// hooks the drag and drop callbacks. With no such object weaponControl stays null.
    /// </summary>
    private void initWeapon()
    {
        GameObject goWeapon = findWithNameDeep(interFace.gameObject, "WEAPON");
        if (goWeapon != null)
        {
            weaponControl = goWeapon.GetComponent<ControlWeapon>();
            if (weaponControl == null)
                weaponControl = goWeapon.AddComponent<ControlWeapon>();
            weaponControl.Init(onWeaponTouched, onWeaponPlaced);
        }
    }

    public List<Match3Item> GetPersons()
    {
        return matrix.GetPersons();
    }

    /// <summary>
    /// While a weapon is dragged the grid is locked; type NONE means the drag ended and the cells
    /// are released.
    /// </summary>
    void onWeaponTouched(Match3Item.Type type)
    {
        if (type != Match3Item.Type.NONE)
            CellsEnabled(false);
        else
            CellsEnabled(true);
    }

    /// <summary>
    /// Drops a weapon on the grid: the target cell must exist, hold a burnable and movable item,
    /// and a person prototype must exist for the type. The old item is ejected and burned, a person
    /// of that type takes the cell, one weapon is spent and saved, and the refill loop resumes
    /// through SortMatrixComplete. Any failed check just unlocks the cells.
    /// </summary>
    void onWeaponPlaced(Vector2 pos, Match3Item.Type type)
    {
        Match3Item itemRemove = null;
        Match3Item itemPerson = null;
        if (type != Match3Item.Type.NONE)
        {
            Index index = matrix.GetCellIndex(pos);
            if (index != null)
            {
                Match3Cell cell = matrix.GetCell(index);
                if (cell != null && cell.IsItemBurnable() && cell.IsItemMovable())
                {
                    GameObject proto = GetProto(personsProtos, type);
                    if (proto != null)
                    {
                        itemRemove = cell.EjectItem();
                        itemPerson = CreateItem(type, cell);
                    }
                }
            }
        }
        if (itemRemove != null && itemPerson != null)
        {
            itemPerson.GoBack();
            ACCOUNT.AddWeapon(type, -1);
            ACCOUNT.Save();
            weaponControl.SetWeapon(type, ACCOUNT.GetWeapon(type));
            BurnItems(new List<Match3Item>() { itemRemove }, SortMatrixComplete);
        }
        else
            CellsEnabled(true);
    }

    /// <summary>
    /// First craft prototype whose ObjectMatch3Item has the given type, or null when none matches
    /// or the array is empty.
    /// </summary>
    private GameObject GetCraftProto(Match3Item.Type type)
    {
        if (craftProtos == null || craftProtos.Length < 1)
            return null;
        foreach (GameObject proto in craftProtos)
        {
            ObjectMatch3Item itemM3 = proto.GetComponent<ObjectMatch3Item>();
            if (itemM3 != null && itemM3.type == type)
                return proto;
        }
        return null;
    }

    /// <summary>
    /// Builds craft_list with one prototype per craft item still missing from the grid. Example: a
    /// goal of 5 craft items with 2 already in cells gives 3 entries. Each entry is drawn from
    /// craftProtos through Randomizer, or is the default craft prototype when craftProtos is empty.
    /// </summary>
    private void initCraftList()
    {
        Match3Item.Type type = Match3Item.Type.CRAFT;
        int score_goal = currLevel.goalScore.GetScore(type);
        if (score_goal > 0)
        {
            List<Match3Cell> cells = matrix.GetCells(type);
            int cnt_in_matrix = (cells != null) ? cells.Count : 0;
            int cnt_left = score_goal - cnt_in_matrix;
            if (cnt_left > 0)
            {
                Randomizer rnd = null;
                GameObject craftProto = ObjectMatch3Item.GetItemProto(type);
                craft_list = new List<GameObject>();
                for (int i = 0; i < cnt_left; i++)
                {
                    GameObject proto = craftProto;
                    if (craftProtos != null && craftProtos.Length > 0)
                    {
                        if (rnd == null)
                            rnd = new Randomizer(craftProtos.Length);
                        proto = craftProtos[rnd.GetRandom()];
                    }
                    craft_list.Add(proto);
                }
            }
        }
    }

    /// <summary>
    /// First prototype whose ObjectMatch3Item has the given type, or null.
    /// </summary>
    private GameObject GetProto(GameObject[] protos, Match3Item.Type type)
    {
        foreach (GameObject itemProto in protos)
        {
            ObjectMatch3Item itemM = itemProto.GetComponent<ObjectMatch3Item>();
            if (itemM != null && itemM.type == type)
                return itemProto;
        }
        return null;
    }

    /// <summary>
    /// Distinct item types of the objects, in first-seen order; null rather than an empty list when
    /// none carry ObjectMatch3Item.
    /// </summary>
    private List<Match3Item.Type> GetTypesList(GameObject[] objs)
    {
        List<Match3Item.Type> items = new List<Match3Item.Type>();
        for (int i = 0; i < objs.Length; i++)
        {
            ObjectMatch3Item itemM = objs[i].GetComponent<ObjectMatch3Item>();
            if (itemM != null)
            {
                Match3Item.Type type = itemM.type;
                if (!items.Contains(type))
                    items.Add(type);
            }
        }
        if (items.Count > 0)
            return items;
        return null;
    }

    /// <summary>
    /// Sets up the star thresholds and a progress circle that runs up to the gold score, then gives
    /// the progress bar every prototype it may need to show: items, crafts and the objects already
    /// in the grid for the level's goal types.
    /// </summary>
    private void initProgress()
    {
        interFace.InitStars(currLevel.scoreCooper, currLevel.scoreSilver, currLevel.scoreGold, true);
        interFace.SetStars(currStars());
        interFace.SetProgressCircle(currLevel.scoreGold, 0);
        GameObject goProgress = findWithNameDeep(interFace.gameObject, "PROGRESS");
        progressBar = goProgress.GetComponent<ProgressMatch3>();
        if (progressBar == null) progressBar = goProgress.AddComponent<ProgressMatch3>();
        List<GameObject> protos = new List<GameObject>();
        AddArray(protos, itemsProtos);
        AddArray(protos, craftProtos);
        List<Match3Item.Type> types = currLevel.goalScore.GetItemsTypes();
        List<GameObject> protosMatrix = matrix.GetItemObjects(types);
        if (protosMatrix != null)
            protos.AddRange(protosMatrix);

        // display neccessary match3items at progress
        progressBar.Init(protos.ToArray(), currLevel.goalScore);
    }

    /// <summary>
    /// Appends a copy of the array's elements and returns the same list; a null array adds nothing.
    /// </summary>
    private List<GameObject> AddArray(List<GameObject> list, GameObject[] array)
    {
        if (array != null)
        {
            List<GameObject> sub = new List<GameObject>(array);
            list.AddRange(sub);
        }
        return list;
    }

    /// <summary>
    /// Puts an item into a cell while keeping the item's local scale, which cell.AddItem may
    /// change. With no cell the item's object is deleted instead.
    /// </summary>
    private void AttachItem(Match3Cell cell, Match3Item itemM3)
    {
        Vector3 scale = (itemM3.item != null) ? itemM3.item.transform.localScale : Vector3.zero;
        if (cell != null)
        {
            cell.AddItem(itemM3);
            if (itemM3.item != null)
            {
                itemM3.item.transform.localScale = scale;
            }
        }
        else
        {
            Debug.LogError("GameMatch3.AttachItem: cell == null");
            if (itemM3 != null)
                Delete(itemM3.item);
        }
    }

    /// <summary>
    /// Wraps a scene object in a new Match3Item of its own type, links the component back to it and
    /// stores it in the grid, again keeping its local scale.
    /// </summary>
    private void AttachItem(Match3Matrix matrix, GameObject item, int ni, int nj)
    {
        Vector3 scale = item.transform.localScale;
        ObjectMatch3Item itemM3 = item.GetComponent<ObjectMatch3Item>();
        Match3Item itemNew = Match3Item.Create(itemM3.type, item);
        itemM3.itemMatch3 = itemNew;
        matrix.AddItem(ni, nj, itemNew);
        item.transform.localScale = scale;
    }

    /// <summary>
    /// Each preset item goes to the nearest cell that holds no Match3 item yet, measured in 2D
    /// world distance. If no cell is free, minDist stays -1 and the item goes to cell (0,0).
    /// Anything ejected from the chosen cell is deleted first.
    /// </summary>
    private void AttachItems(Match3Matrix matrix, GameObject[] items)
    {
        if (matrix != null && items != null)
        {
            foreach (GameObject item in items)
            {
                int attachI = 0;
                int attachJ = 0;
                float minDist = -1f;
                for (int i = 0; i < matrix.GetLength(0); i++)
                    for (int j = 0; j < matrix.GetLength(1); j++)
                    {
                        Match3Cell c = matrix.GetCell(i, j);
                        if (c != null && c.GetItemMatch3() == null)
                        {
                            Vector2 dist = item.transform.position - c.cell.transform.position;
                            float dst = dist.magnitude;
                            if (minDist < 0f || dst < minDist)
                            {
                                attachI = i;
                                attachJ = j;
                                minDist = dst;
                            }
                        }
                    }
                Match3Cell cell = matrix.GetCell(attachI, attachJ);
                if (cell != null)
                {
                    Match3Item itemEject = cell.EjectItem();
                    if (itemEject != null)
                        Delete(itemEject.item);
                }
                AttachItem(matrix, item, attachI, attachJ);
            }
        }
    }

    /// <summary>
    /// Groups cell objects into columns and rows: an x or y within maxDist of a value already seen
    /// joins it, otherwise it starts a new one. Columns are sorted left to right and rows top to
    /// bottom, so j = 0 is the top row.
    /// </summary>
    private Match3Matrix CreateMatrix()
    {
        GameObject[] cells = GetChilds(this.gameObject, fieldName);
        List<float> ci = new List<float>();
        List<float> cj = new List<float>();
        foreach (GameObject item in cells)
        {
            Vector3 pos = item.transform.localPosition;
            bool bX = false;
            if (ci.Count > 0)
            {
                foreach (float x in ci)
                {
                    float dx = x - pos.x;
                    if (Mathf.Abs(dx) < maxDist)
                        bX = true;
                }
            }
            if (!bX)
            {
                ci.Add(pos.x);
            }

            bool bY = false;
            if (cj.Count > 0)
            {
                foreach (float y in cj)
                {
                    float dy = y - pos.y;
                    if (Mathf.Abs(dy) < maxDist)
                        bY = true;
                }
            }
            if (!bY)
            {
                cj.Add(pos.y);
            }
        }
        ci.Sort();
        cj.Sort();
        cj.Reverse();
        // Each grid slot takes the first cell object near both its column x and row y; slots
        // without one stay empty. Example: columns 0, 1.5, 3 and rows 0, -1.5 put the object at
        // (1.5, -1.5) at i = 1, j = 1 with id 1 + 1 * 3 = 4.
        Match3Matrix matrix = Match3Matrix.Create(base.transform, ci.Count, cj.Count, itemsProtos, null, craftProtos);
        for (int i = 0; i < matrix.GetLength(0); i++)
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                foreach (GameObject item in cells)
                {
                    Vector3 pos = item.transform.localPosition;
                    float dx = Mathf.Abs(ci[i] - pos.x);
                    float dy = Mathf.Abs(cj[j] - pos.y);
                    if (dx < maxDist && dy < maxDist)
                    {
                        int id = i + j * matrix.GetLength(0);
                        Match3Cell matrixCell = new Match3Cell() { id = id, cell = item, bg = null };
                        matrixCell.onTouch = onItemTouch;
                        matrixCell.onRelease = onItemRelease;
                        matrixCell.matrix = matrix;
                        if (matrixCell.audioLanding == null)
                            matrixCell.audioLanding = this.audioLanding;
                        matrix.AddCell(i, j, matrixCell);
                        break;
                    }
                }
            }
        return matrix;
    }

    /// <summary>
    /// The first fill of the grid starts the refill loop.
    /// </summary>
    protected override void StartGame()
    {
        base.StartGame();
        SortMatrix();
    }

    protected override void ExtraGame()
    {
        base.ExtraGame();
        SortMatrix();
    }

    /// <summary>
    /// Waits out the remix animation, then refills if the remix reported more than zero, or fails
    /// the level if nothing could be remixed.
    /// </summary>
    System.Collections.IEnumerator IESortMatrix(float delay, int steps)
    {
        yield return new WaitForSeconds(delay);
        if (steps > 0)
            SortMatrix();
        else
            GameFail();
    }

    private void SortMatrix()
    {
        SortMatrix(SortMatrixComplete);
    }

    /// <summary>
    /// Decides whether the next refill drops a craft item. Needed = goal − (craft items in cells +
    /// craft items scored). Example: goal 4, 1 in cells, 2 scored leaves 1, so a craft drops if
    /// none is on the board or 10 or fewer steps remain.
    /// </summary>
    private bool CraftRequired()
    {
        Match3Item.Type type = Match3Item.Type.CRAFT;
        int score_goal = currLevel.goalScore.GetScore(type);
        if (score_goal > 0)
        {
            List<Match3Cell> cells = matrix.GetCells(type);
            int cnt_in_matrix = (cells != null) ? cells.Count : 0;
            int cnt_scored = scoreTotal.GetScore(type);
            int cnt_left = score_goal - (cnt_in_matrix + cnt_scored);
            if (cnt_left > 0)
            {
                if (cnt_in_matrix == 0 || currLevel.steps - steps <= 10)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A random craft prototype from craftProtos, or the default craft prototype, loaded once and
    /// cached, when none are set.
    /// </summary>
    private GameObject GetCraftProto()
    {
        GameObject proto = null;
        if (craftProtos != null && craftProtos.Length > 0)
        {
            if (rndProto == null)
                rndProto = new Randomizer(craftProtos.Length);
            proto = craftProtos[rndProto.GetRandom()];
        }
        else
        {
            if (craftProto == null)
                craftProto = ObjectMatch3Item.GetItemProto(Match3Item.Type.CRAFT);
            proto = craftProto;
        }
        return proto;
    }

    /// <summary>
    /// Locks the grid and refills it. The combination count is 2 in the last 5 steps, else 1,
    /// raised to the level's combs_count when more than 3 cells are free; with 3 or fewer free
    /// cells it is a random 0 or 1. SortCascade calls back BurnItems for burns during the cascade
    /// and onComplete at the end.
    /// </summary>
    private void SortMatrix(System.Action onComplete)
    {
        CellsEnabled(false);
        GameObject[] craft_row = null;
        bool craftRequired = CraftRequired();
        if (craftRequired)
        {
            craft_row = new GameObject[] { GetCraftProto() };
        }
        int combsCount = (currLevel.steps - steps <= 5) ? 2 : 1;
        if (matrix.GetFreeCellsCount() > 3)
            combsCount = Mathf.Max(currLevel.combs_count, combsCount);
        else
            combsCount = UnityEngine.Random.Range(0, 2);
        matrix.SortCascade(craft_row, combsCount, onComplete, BurnItems);
    }

    /// <summary>
    /// Ends each refill. If the fresh burn scored items, the grid is refilled again. Otherwise,
    /// with no moves left, the craft tick result is processed or the board is remixed and refilled
    /// after 1.1 s; with moves left, the tick result is processed or the turn ends and the
    /// autopilot may move. The finish check runs in every branch.
    /// </summary>
    private void SortMatrixComplete()
    {
        Match3Score scoreBurn = BurnMatrix();
        if (scoreBurn != null && scoreBurn.GetItemsCount() > 0)
        {
            SortMatrix();
        }
        else
        {
            int match_steps = matrix.MatchSteps();
            if (match_steps < 1)
            {
                Match3Result res = matrix.TicStep(Match3Item.Type.CRAFT);
                if (res != null)
                    ProcessResult(res);
                else
                {
                    int remixed = matrix.Remix();
                    StartCoroutine(IESortMatrix(1.1f, remixed));
                }
            }
            else
            {
                Match3Result res = matrix.TicStep();
                if (res != null)
                    ProcessResult(res);
                else
                    EndStep();
                if (isAutoPilot && !finished)
                    AutoPilotStep();
            }
        }
        CheckFinish();
        // Goals met with steps left: helpers are hidden, the input blocked, and the completion
        // menu opened; closing it hands the remaining steps to the autopilot.
        if (isEnding && !gameComplete)
        {
            gameComplete = true;
            steps_complete = steps;
            if (helpers != null)
            {
                foreach (GameObject helper in helpers)
                {
                    if (helper != null)
                        helper.SetActive(false);
                }
            }
            MenuSubmit menu = PUBLIC.OpenMenu("MENU-COMPLETE").GetComponent<MenuSubmit>();
            menu.Init(onMenuComplete, onMenuComplete);
            interFace.Block();
        }
    }

    /// <summary>
    /// Both menu buttons switch the autopilot on, which plays out the remaining steps until
    /// IsFinished declares the win.
    /// </summary>
    void onMenuComplete()
    {
        isAutoPilot = true;
        AutoPilotStep();
    }

    /// <summary>
    /// Scores the result first so counters show it, then burns it and refills the grid.
    /// </summary>
    private void ProcessResult(Match3Result res)
    {
        if (res != null)
        {
            scoreTotal.Add(res);
            UpdateCounters();
            StartBurn(res, () => SortMatrix());
        }
    }

    protected override void UpdateStars(int stars)
    {
        toUpdateStars = true;
    }

    /// <summary>
    /// Closes a turn: schedules the hint pulse, unlocks the cells, refreshes counters and, if
    /// UpdateStars asked for it, the stars.
    /// </summary>
    private void EndStep()
    {
        PreparePulse();
        CellsEnabled();
        UpdateCounters();
        if (toUpdateStars)
        {
            toUpdateStars = false;
            interFace.SetStars(currStars());
        }
    }

    /// <summary>
    /// Creates the Match3Auto component on first use. Its moves report through onItemRelease, so
    /// they take the same step, burn and refill path as player moves.
    /// </summary>
    private void AutoPilotStep()
    {
        if (autoPilot == null)
        {
            autoPilot = this.gameObject.AddComponent<Match3Auto>();
            autoPilot.matrix = this.matrix;
            autoPilot.currLevel = currLevel;
        }
        autoPilot.Step(onItemRelease, scoreTotal);
    }

    private void PreparePulse()
    {
        PreparePulse(pulseWaitTime);
    }

    /// <summary>
    /// Schedules the hint pulse dt seconds from now; Update_This starts it when the time is
    /// reached.
    /// </summary>
    private void PreparePulse(float dt)
    {
        pulseTime = Time.time + dt;
    }

    /// <summary>
    /// The first pulse highlights the cells holding pulseOnStartItems, or passes null when none of
    /// them sit in a cell. The array is then cleared, so every later pulse uses the matrix default.
    /// Nothing pulses after the level ends or under autopilot.
    /// </summary>
    private void StartPulse()
    {
        if (!finished && !isAutoPilot)
        {
            if (pulseOnStartItems != null && pulseOnStartItems.Length > 0)
            {
                List<Match3Cell> pulse_cells = null;
                foreach (GameObject pulse_obj in pulseOnStartItems)
                {
                    if (pulse_obj != null)
                    {
                        ObjectMatch3Item itemM3 = pulse_obj.GetComponent<ObjectMatch3Item>();
                        if (itemM3 != null && itemM3.itemMatch3 != null && itemM3.itemMatch3.cell != null)
                        {
                            if (pulse_cells == null)
                                pulse_cells = new List<Match3Cell>();
                            pulse_cells.Add(itemM3.itemMatch3.cell);
                        }
                    }
                }
                Match3Cell[] pulse_matrix = pulse_cells != null ? pulse_cells.ToArray() : null;
                matrix.StartPulseMatch(pulse_matrix);
                pulseOnStartItems = null;
            }
            else
            {
                matrix.StartPulseMatch();
            }
        }
    }

    /// <summary>
    /// Grid coordinates {i, j} of the cell whose item object has the given instance id, or null.
    /// </summary>
    private int[] getCellIndexByItem(int item_id)
    {
        for (int i = 0; i < matrix.GetLength(0); i++)
        {
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                Match3Cell cell = matrix.GetCell(i, j);
                if (cell != null && cell.GetItemMatch3() != null)
                {
                    GameObject item = cell.GetItemMatch3().item;
                    if (item != null && item.GetInstanceID() == item_id)
                        return new int[] { i, j };
                }
            }
        }
        return null;
    }

    private void CellsEnabled(bool enabled)
    {
        CellsEnabled(-1, -1, enabled);
    }

    /// <summary>
    /// Enables or disables every cell except (ni, nj); pass -1, -1 to include all. Once the
    /// autopilot exists, enable requests are ignored and only locking still works.
    /// </summary>
    private void CellsEnabled(int ni, int nj, bool enabled)
    {
        if (autoPilot == null || !enabled)
        {
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                for (int j = 0; j < matrix.GetLength(1); j++)
                {
                    if (i != ni || j != nj)
                    {
                        if (matrix.GetCell(i, j) != null)
                            matrix.GetCell(i, j).Enabled(enabled);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A touch locks every other cell and cancels both a running and a scheduled hint pulse.
    /// </summary>
    private void onItemTouch(Index index)
    {
        if (index != null)
        {
            isItemTouched = true;
            CellsEnabled(index.i, index.j, false);
            matrix.StopPulseMatch();
            pulseTime = -1f;
            if (pulseCoroutine != null)
            {
                StopCoroutine(pulseCoroutine);
                pulseCoroutine = null;
            }
        }
    }

    /// <summary>
    /// Records the burn time, which holds off the next hint pulse for a second, and refreshes
    /// counters.
    /// </summary>
    private void AddScore(Match3Score score)
    {
        lastBurnTime = Time.time;
        scoreTotal.Add(score);
        UpdateCounters();
    }

    /// <summary>
    /// Called by SortCascade for burns during a refill.
    /// </summary>
    private void BurnItems(Match3Result result)
    {
        Match3Score score = BurnResult(result);
        AddScore(score);
    }

    /// <summary>
    /// Burns current matches in the grid; the returned score lets SortMatrixComplete tell whether
    /// anything burned.
    /// </summary>
    private Match3Score BurnMatrix()
    {
        Match3Result result = matrix.Burn();
        Match3Score score = BurnResult(result);
        AddScore(score);
        return score;
    }

    private void OutFly(Match3Item item)
    {
        OutFly(item, 0.5f);
    }

    private void OutFly(List<Match3Item> items)
    {
        OutFly(items, 0.5f);
    }

    private void OutFly(List<Match3Item> items, float dt)
    {
        if (items != null)
        {
            foreach (Match3Item item in items)
            {
                OutFly(item, dt);
            }
        }
    }

    /// <summary>
    /// A burned item flies to its progress icon, keeping its z, only while its type is still below
    /// its goal; at the end of the tween BurnComplete deletes it. Otherwise it drops out and is
    /// deleted at once. Example: goal 10 with 9 scored, two items burned by BurnItems: the first
    /// flies, its score makes 10, and the second drops out.
    /// </summary>
    private void OutFly(Match3Item item, float dt)
    {
        if (item != null && item.item != null)
        {
            Vector3 pos = item.item.transform.position;
            GameObject targetObj = progressBar.GetProgressItem(item.type);
            if (item.item != null)
            {
                ObjectMatch3Item itemM3 = item.item.GetComponent<ObjectMatch3Item>();
                if (targetObj != null && scoreTotal.GetScore(item.type) < currLevel.goalScore.GetScore(item.type))
                {
                    float z = pos.z;
                    pos = targetObj.transform.position;
                    pos.z = z;
                    iTween.MoveTo(item.item, iTween.Hash("position", pos,
                                                            "time", dt,
                                                            "oncompletetarget", gameObject,
                                                            "easetype", "linear",
                                                            "oncomplete", "BurnComplete",
                                                            "oncompleteparams", item.item
                        ));
                    if (!finished)
                        SoundManagerSingle.PlaySound(itemM3.harvestAudio);
                }
                else
                {
                    itemM3.DropOut();
                    BurnComplete(item.item);
                    if (!finished)
                        SoundManagerSingle.PlaySound(itemM3.dropOutAudio);
                }
            }
        }
    }

    /// <summary>
    /// Places the items in a grid cut to their bounding box of cell indices; cells without an item
    /// stay null. Example: items at (2,3), (2,4), (3,4) give a 2×2 array with [1,0] empty. -1 marks
    /// a bound not yet set.
    /// </summary>
    private Match3Item[,] GetCombination(List<Match3Item> items)
    {
        if (items == null || items.Count < 1)
            return null;

        Dictionary<Index, Match3Item> burnItems = new Dictionary<Index, Match3Item>();
        int minI = -1;
        int maxI = -1;
        int minJ = -1;
        int maxJ = -1;
        foreach (Match3Item item in items)
        {
            if (item != null && item.item != null)
            {
                Index index = matrix.GetCellIndex(item.item.transform.position);
                if (index.i >= 0 && index.j >= 0)
                {
                    burnItems.Add(index, item);
                    if (minI < 0)
                        minI = index.i;
                    else
                        minI = Mathf.Min(index.i, minI);

                    if (maxI < 0)
                        maxI = index.i;
                    else
                        maxI = Mathf.Max(index.i, maxI);

                    if (minJ < 0)
                        minJ = index.j;
                    else
                        minJ = Mathf.Min(index.j, minJ);

                    if (maxJ < 0)
                        maxJ = index.j;
                    else
                        maxJ = Mathf.Max(index.j, maxJ);
                }
            }
        }
        Match3Item[,] combination = new Match3Item[maxI - minI + 1, maxJ - minJ + 1];
        for (int i = 0; i < combination.GetLength(0); i++)
        {
            for (int j = 0; j < combination.GetLength(1); j++)
            {
                int ai = minI + i;
                int aj = minJ + j;
                combination[i, j] = null;
                foreach (Index index in burnItems.Keys)
                {
                    if (index.i == ai && index.j == aj)
                    {
                        combination[i, j] = burnItems[index];
                        break;
                    }
                }
            }
        }
        return combination;
    }

    /// <summary>
    /// One text line per j, each value followed by a comma. Example: comb[0,0] = 1, comb[1,0] = 2
    /// gives "1,2,\n".
    /// </summary>
    public string CombToString(byte[,] comb)
    {
        if (comb == null)
            return "NULL";
        string str = string.Empty;
        for (int j = 0; j < comb.GetLength(1); j++)
        {
            for (int i = 0; i < comb.GetLength(0); i++)
            {
                str += comb[i, j].ToString();
                str += ',';
            }
            str += "\n";
        }
        return str;
    }

    /// <summary>
    /// Item type numbers per cell, with 0 for empty cells.
    /// </summary>
    private byte[,] GetBytes(Match3Item[,] items)
    {
        byte[,] bytes = new byte[items.GetLength(0), items.GetLength(1)];
        for (int i = 0; i < bytes.GetLength(0); i++)
        {
            for (int j = 0; j < bytes.GetLength(1); j++)
            {
                if (items[i, j] != null)
                    bytes[i, j] = (byte)items[i, j].GetItemTypeInt();
            }
        }
        return bytes;
    }

    /// <summary>
    /// Looks for the person's burn pattern in the items grid. The pattern must fit in one
    /// orientation; it is then tried in 2 flips × 4 rotations at every offset. A window matches
    /// when it yields at least as many values as the pattern has non-zero entries and all are
    /// equal. The object returned is the item under the pattern's highest value.
    /// </summary>
    private GameObject HasCombination(Match3Item[,] items, Match3Item.Type personType)
    {
        if (items == null)
            return null;

        byte[,] burnCombination = Match3Item.GetBurnCombination(personType);
        if (burnCombination == null)
            return null;
        if ((items.GetLength(0) >= burnCombination.GetLength(0) && items.GetLength(1) >= burnCombination.GetLength(1)) ||
            (items.GetLength(1) >= burnCombination.GetLength(0) && items.GetLength(0) >= burnCombination.GetLength(1)))
        {
            MatrixByte m_items = new MatrixByte(GetBytes(items));
            MatrixByte m_combination = new MatrixByte(burnCombination);
            int comb_count = m_combination.GetNonZeroCount();
            for (int flipV = 0; flipV < 2; flipV++)
            {
                for (int rot = 0; rot < 4; rot++)
                {
                    for (int ni = 0; ni < m_items.GetLength(0) - m_combination.GetLength(0) + 1; ni++)
                    {
                        for (int nj = 0; nj < m_items.GetLength(1) - m_combination.GetLength(1) + 1; nj++)
                        {
                            byte[] combo = m_items.GetItems(m_combination, ni, nj);
                            if (combo != null && combo.Length >= comb_count)
                            {
                                bool bEquals = true;
                                for (int i = 1; i < combo.Length; i++)
                                {
                                    if (combo[i] != combo[0])
                                    {
                                        bEquals = false;
                                        break;
                                    }
                                }
                                if (bEquals)
                                {
                                    Index fromI = m_combination.GetMaxValueIndex();
                                    fromI.i += ni;
                                    fromI.j += nj;

                                    if (items[fromI.i, fromI.j] == null || items[fromI.i, fromI.j].item == null)
                                        Debug.LogWarning("!!!!!!! items[" + fromI.ToString() + "] is NULL");
                                    else
                                        return items[fromI.i, fromI.j].item;
                                }
                            }
                        }
                    }
                    m_combination.RotateMatrix();
                }
                m_combination.FlipMatrix();
            }
        }
        return null;
    }

    /// <summary>
    /// Gives an existing Match3Item a new object from the person prototype of its type, links the
    /// two both ways, keeps the prototype's name and puts it in the cell. With no matching
    /// prototype the item is returned unchanged and unattached.
    /// </summary>
    private Match3Item CreateItem(Match3Item itemM3, Match3Cell cell)
    {
        GameObject proto = null;
        foreach (GameObject personProto in personsProtos)
        {
            if (personProto != null)
            {
                ObjectMatch3Item itemM = personProto.GetComponent<ObjectMatch3Item>();
                if (itemM != null && itemM.type == itemM3.type)
                {
                    proto = personProto;
                    break;
                }
            }
        }
        if (proto != null)
        {
            // create person instance
            GameObject item = Instantiate(proto);
            ObjectMatch3Item itemM = item.GetComponent<ObjectMatch3Item>();
            itemM.itemMatch3 = itemM3;
            itemM3.item = itemM.gameObject;
            item.name = proto.name;
            AttachItem(cell, itemM3);
        }
        return itemM3;
    }

    private Match3Item CreateItem(Match3Item.Type type, Match3Cell cell)
    {
        Match3Item itemM3 = Match3Item.Create(type, null);
        return CreateItem(itemM3, cell);
    }

    /// <summary>
    /// Scores a result into a fresh Match3Score, then animates its items against the totals from
    /// before this burn, since the caller adds the score afterwards. Persons in the result are
    /// created at once in their cells.
    /// </summary>
    private Match3Score BurnResult(Match3Result result)
    {
        Match3Score score = new Match3Score();
        score.Add(result);
        if (result != null)
        {
            if (result.items != null)
            {
                foreach (Match3Item item in result.items)
                {
                    OutFly(item);
                }
            }
            if (result.persons != null)
            {
                foreach (Match3Item person in result.persons)
                {
                    if (person != null && person.cell != null)
                        CreateItem(person, person.cell);
                }
            }
        }
        return score;
    }

    private void BurnCompleteSet(GameObject[] items)
    {
        foreach (GameObject item in items)
            BurnComplete(item);
    }

    /// <summary>
    /// Stops any tween still running on the object before deleting it.
    /// </summary>
    private void BurnComplete(GameObject item)
    {
        if (item != null)
        {
            iTween.Stop(item);
            Delete(item);
        }
    }

    /// <summary>
    /// Items leave in a stagger from 1/3 s to just under 1 s, and onComplete runs after 1 s when
    /// all are gone. Example with 3 items: 0.333, 0.556 and 0.778 s. Each type is scored after its
    /// item's OutFly check.
    /// </summary>
    private void BurnItems(List<Match3Item> items, System.Action onComplete)
    {
        float burnTime = 1f;
        if (items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                float dt = burnTime / 3 + 2 * ((float)i / items.Count) * burnTime / 3;
                OutFly(items[i], dt);
                scoreTotal.Add(items[i].type);
            }
        }
        StartCoroutine((IEBurnComplete(onComplete, burnTime)));
    }

    System.Collections.IEnumerator IEBurnComplete(System.Action onComplete, float dt)
    {
        yield return new WaitForSeconds(dt);
        if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// First item with a live object, or null.
    /// </summary>
    private Match3Item GetFirstItem(List<Match3Item> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null && items[i].item != null)
                return items[i];
        }
        return null;
    }

    /// <summary>
    /// Burns from (ni, nj) by burnType. Burned items that carry their own burn type set off their
    /// own burn, with no callback and extra set, then Activate with the items that burn hit. Plain
    /// items fly out staggered and are scored. NONE burns nothing, calls onComplete at once and
    /// returns null; otherwise onComplete runs after 1 s.
    /// </summary>
    private List<Match3Item> BurnByType(int ni, int nj, int di, int dj, Match3Action.BurnType burnType, System.Action onComplete, bool extra)
    {
        float burnTime = 0f;
        List<Match3Item> burnItems = null;
        if (burnType != Match3Action.BurnType.NONE)
        {
            burnTime = 1f;
            Match3Result res = matrix.TryBurn(ni, nj, di, dj, burnType, extra);
            if (res != null && res.items != null)
            {
                burnItems = res.items;
                Match3Item itemFrom = GetFirstItem(burnItems);
                if (burnItems != null && itemFrom != null)
                {
                    Vector2 pos = itemFrom.item.transform.position;
                    for (int i = 0; i < burnItems.Count; i++)
                    {
                        if (burnItems[i] != null)
                        {
                            if (burnItems[i].GetBurnType() != Match3Action.BurnType.NONE && burnItems[i].item != null)
                            {
                                Index pnt = matrix.GetCellIndex(burnItems[i].item.transform.position);
                                if (pnt.i >= 0 && pnt.j >= 0 && burnItems[i] != null && burnItems[i].item != null)
                                {
                                    Vector2 v = (Vector2)burnItems[i].item.transform.position - pos;
                                    List<Match3Item> subItems = BurnByType(pnt.i, pnt.j, (int)v.y, (int)v.x, burnItems[i].GetBurnType(), null, true);
                                    burnItems[i].Activate((int)v.y, (int)v.x, subItems, extra);
                                }
                            }
                            else
                            {
                                float dt = burnTime / 3 + 2 * ((float)i / burnItems.Count) * burnTime / 3;
                                OutFly(burnItems[i], dt);
                                scoreTotal.Add(burnItems[i].type);
                            }
                        }
                    }
                }
            }
        }
        if (burnTime > 0f)
            StartCoroutine((IEBurnComplete(onComplete, burnTime)));
        else if (onComplete != null)
            onComplete();
        return burnItems;
    }

    /// <summary>
    /// Counts one used step and refreshes the steps display.
    /// </summary>
    private void addStep()
    {
        steps++;
        UpdateCounters();
    }

    /// <summary>
    /// Entry point for a finished move by player or autopilot. A result with items uses a step,
    /// burns and then runs the refill and auto-step chain; the score is added after StartBurn, so
    /// its fly-out checks see the totals from before the move. An empty result just unlocks the
    /// grid and re-arms the hint pulse.
    /// </summary>
    private void onItemRelease(Match3Result result)
    {
        isItemTouched = false;
        if (result != null && result.items != null && result.items.Count > 0)
        {
            addStep();
            StartBurn(result, ItemsStepsPrepare);
            scoreTotal.Add(result);
        }
        else
        {
            CellsEnabled();
            PreparePulse();
        }
    }

    /// <summary>
    /// Refills first, then lets ItemsSteps run the matrix's automatic moves.
    /// </summary>
    void ItemsStepsPrepare()
    {
        SortMatrix(ItemsSteps);
    }

    /// <summary>
    /// Moved items animate back, and the grid is refilled after their move time; with nothing moved
    /// the turn closes at once.
    /// </summary>
    void ItemsSteps()
    {
        List<Match3Item> moved = matrix.DoAutoSteps();
        if (moved != null)
        {
            foreach (Match3Item item in moved)
            {
                if (item != null)
                    item.GoBack();
            }
            StartCoroutine(IEItemReleaseComplete(GameMatch3.ITEM_MOVE_TIME));
        }
        else
        {
            ItemReleaseComplete();
        }
    }

    System.Collections.IEnumerator IEItemReleaseComplete(float delay)
    {
        yield return new WaitForSeconds(delay);
        SortMatrix();
    }

    /// <summary>
    /// The refill loop end runs before unlocking, so a new chain can lock the grid again first.
    /// </summary>
    void ItemReleaseComplete()
    {
        SortMatrixComplete();
        CellsEnabled();
    }

    private void CellsEnabled()
    {
        CellsEnabled(-1, -1, true);
    }

    /// <summary>
    /// Index of the first result item with a live object, or 0 when there is none.
    /// </summary>
    private int GetIndexFrom(Match3Result result)
    {
        for (int i = 0; i < result.Count; i++)
        {
            if (result.items[i] != null && result.items[i].item != null)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Uses the cell of the first live item as origin. Plain items fly out; each special item fires
    /// along the main axis of its offset from the origin. Example: origin (2,2) and item (2,5) give
    /// di 0, dj 1; the origin item itself has a tie and, as Mathf.Sign(0) is 1, fires with dj 1.
    /// onComplete goes only to the first special burn and is then cleared, so it runs once.
    /// </summary>
    private void StartBurn(Match3Result result, System.Action onComplete)
    {
        if (result != null)
        {
            if (result.items != null)
            {
                int indexFrom = GetIndexFrom(result);
                Index from = matrix.GetCellIndex(result.items[indexFrom].item.transform.position);
                if (from != null)
                {
                    foreach (Match3Item item in result.items)
                    {
                        if (item.GetBurnType() == Match3Action.BurnType.NONE)
                        {
                            OutFly(item);
                        }
                        else
                        {
                            if (item != null && item.item != null)
                            {
                                Index pnt = matrix.GetCellIndex(item.item.transform.position);
                                int di = pnt.i - from.i;
                                int dj = pnt.j - from.j;
                                if (Mathf.Abs(di) > Mathf.Abs(dj))
                                {
                                    di = (int)Mathf.Sign(di);
                                    dj = 0;
                                }
                                else
                                {
                                    di = 0;
                                    dj = (int)Mathf.Sign(dj);
                                }
                                // The hero fires along the swipe, as Match3Auto fires it.
                                List<Match3Item> burnItems = BurnByType(pnt.i, pnt.j, di, dj, item.GetBurnType(), onComplete, true);
                                item.Activate(di, dj, burnItems, true);
                                onComplete = null;
                            }
                        }
                    }
                }
            }
            // Without a special burn onComplete is still set here, so it runs after the persons
            // appear, or at once when there are none.
            if (result.persons != null)
            {
                CreatePersons(result.persons, result.person_cells, onComplete);
            }
            else if (onComplete != null)
                onComplete();
        }
        else if (onComplete != null)
            onComplete();
    }

    /// <summary>
    /// Starts a trace for each person; only the first carries onComplete, so it runs once.
    /// </summary>
    private void CreatePersons(List<Match3Item> persons, List<Match3Cell[]> person_cells, System.Action onComplete)
    {
        if (persons != null)
        {
            for (int i = 0; i < persons.Count; i++)
            {
                Match3Item person = persons[i];
                if (person != null && person.cell != null)
                {
                    object[] onCompleteParams = (i == 0) ? new object[] { person, onComplete } : new object[] { person, null };
                    TraceResult(person, person_cells[i], CreatePersonsComplete, onCompleteParams);
                }
            }
        }
    }

    /// <summary>
    /// Unpacks person and callback from the trace params, creates the person and plays its appear
    /// sound. When ACCOUNT reports a weapon count below zero for this type, the about menu is shown
    /// and receives the callback; otherwise the callback runs now.
    /// </summary>
    private void CreatePersonsComplete(object[] param)
    {
        Match3Item person = (Match3Item)param[0];
        System.Action onComplete = (System.Action)param[1];
        CreateItem(person, person.cell);
        PlayPersonAudio(person, ObjectMatch3Item.State.APPEAR);
        if (!finished && !isAutoPilot && ACCOUNT.GetWeapon(person.type) < 0)
        {
            // display weapon about menu
            MenuWeaponAbout menu = Menu.CreateMenuWeaponAbout(person.type, onComplete);
            menu.transform.SetParent(this.transform);
            ACCOUNT.AddWeapon(person.type, 0);
        }
        else
        {
            if (onComplete != null)
                onComplete();
        }
    }

    private void PlayPersonAudio(Match3Item person, ObjectMatch3Item.State state)
    {
        if (person != null && person.item != null)
        {
            AudioClip audio = GetAudioClip(person, state);
            if (audio != null)
            {
                SoundManagerSingle.PlaySound(audio);
            }
        }
    }

    /// <summary>
    /// Audio for the given state; states other than ATTACK and APPEAR return null.
    /// </summary>
    private AudioClip GetAudioClip(Match3Item person, ObjectMatch3Item.State state)
    {
        if (person != null && person.item != null)
        {
            ObjectMatch3Item itemM = person.item.GetComponent<ObjectMatch3Item>();
            if (itemM != null)
            {
                switch (state)
                {
                    case ObjectMatch3Item.State.ATTACK:
                        return itemM.audioAttack;
                    case ObjectMatch3Item.State.APPEAR:
                        return itemM.audioAppear;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sends one trace object from each source cell to the person's cell. Only the object from the
    /// nearest cell carries the callback. Its time is 0.5 × (1 − 0.5 × distance / span), where span
    /// is the distance between the nearest and farthest source. Example: distances 1 and 3 give
    /// span 2, so 0.375 s and 0.125 s.
    /// </summary>
    private void TraceResult(Match3Item person, Match3Cell[] person_cells, System.Action<object[]> onComplete, object[] onCompleteParams)
    {
        if (person != null && person.cell != null)
        {
            List<Vector3> points = new List<Vector3>();
            foreach (Match3Cell cell in person_cells)
            {
                Vector3 p = cell.cell.transform.position;
                points.Add(p);
            }
            Vector3 pTo = person.cell.cell.transform.position;
            int nearIndex = GetNearIndex(points, pTo);
            int farIndex = GetFarIndex(points, pTo);
            for (int i = 0; i < points.Count; i++)
            {
                GameObject itemTrace = Instantiate(protoTrace);
                itemTrace.transform.position = points[i];
                ObjectGoTo objGoTo = itemTrace.AddComponent<ObjectGoTo>();
                System.Action<object[]> onCompleteNext = (i == nearIndex) ? onComplete : null;
                float dt = 0.5f * (1 - 0.5f * (pTo - points[i]).magnitude / (points[nearIndex] - points[farIndex]).magnitude);
                objGoTo.GoTo(points, i, pTo, dt, onCompleteNext, onCompleteParams);
            }
        }
        else if (onComplete != null)
            onComplete(onCompleteParams);
    }

    /// <summary>
    /// Index of the closest point; ties keep the first, and an empty list gives 0.
    /// </summary>
    private int GetNearIndex(List<Vector3> points, Vector3 point)
    {
        float minDist = float.MaxValue;
        int res = 0;
        for (int i = 0; i < points.Count; i++)
        {
            float dist = (point - points[i]).magnitude;
            if (dist < minDist)
            {
                minDist = dist;
                res = i;
            }
        }
        return res;
    }

    /// <summary>
    /// Index of the farthest point; ties keep the first, and an empty list gives 0.
    /// </summary>
    private int GetFarIndex(List<Vector3> points, Vector3 point)
    {
        float maxDist = -1;
        int res = 0;
        for (int i = 0; i < points.Count; i++)
        {
            float dist = (point - points[i]).magnitude;
            if (dist > maxDist)
            {
                maxDist = dist;
                res = i;
            }
        }
        return res;
    }

    /// <summary>
    /// Refreshes the progress bar, score circle, stars and steps left, clamped at 0. Nothing
    /// changes once the level is finished. When exactly 5 steps remain, a looping scale effect is
    /// added to the steps text once.
    /// </summary>
    private void UpdateCounters()
    {
        if (!finished)
        {
            progressBar.Set(scoreTotal);
            interFace.SetProgressCircle(scoreTotal.GetTotalScore());
            interFace.SetStars(currStars());
            int stepsLeft = Mathf.Max(currLevel.steps - steps, 0);
            if (txtSteps == null)
            {
                txtSteps = findWithNameDeep(interFace.gameObject, "txt-steps").GetComponent<ObjectText>();
            }
            txtSteps.setTextAll(stepsLeft.ToString());
            txtSteps.redraw();
            if (currLevel.steps - steps == 5)
            {
                ObjectScale txtScale = txtSteps.gameObject.GetComponent<ObjectScale>();
                if (txtScale == null)
                {
                    txtScale = txtSteps.gameObject.AddComponent<ObjectScale>();
                    txtScale.scaleTo = 1.30f;
                    txtScale.startOnAwake = true;
                    txtScale.loop = true;
                    txtScale.Play();
                }
            }
        }
    }

    /// <summary>
    /// Win test: at least one star and every goal type reached. Example: goal 5 of a type with 4
    /// scored fails. If everything is met while steps remain, isEnding is set and false returned,
    /// so the level only completes once the steps run out.
    /// </summary>
    private bool IsFinished()
    {
        if (scoreTotal == null)
            return false;
        if (currStars() < 1)
        {
            return false;
        }
        if (currLevel.goalScore != null)
        {
            Dictionary<Match3Item.Type, int> typeScore = currLevel.goalScore.GetScore();
            foreach (Match3Item.Type type in typeScore.Keys)
            {
                int needed = typeScore[type];
                int scored = scoreTotal.GetScore(type);
                if (scored < needed)
                {
                    return false;
                }
            }
        }

        if (steps < currLevel.steps)
        {
            isEnding = true;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs only for a started, unfinished level. A win grants and saves a life; running out of
    /// steps fails the level, and when ACCOUNT then reports 4 lives SetSpendLifeTime is called.
    /// </summary>
    void CheckFinish()
    {
        if (started && !finished)
        {
            if (IsFinished())
            {
                GameWin(currStars(), "score", scoreTotal.GetTotalScore());
                ACCOUNT.AddLife();
                ACCOUNT.Save();
                finished = true;
            }
            else if (steps >= currLevel.steps)
            {
                GameFail();
                finished = true;
                if (ACCOUNT.GetLife() == 4)
                {
                    ACCOUNT.SetSpendLifeTime();
                }
            }
        }
    }

    /// <summary>
    /// Drives the hint pulse during play: with no pulse running and no touch held, one is scheduled
    /// a second after the last burn, then started when pulseTime passes and cleared to -1.
    /// </summary>
    protected override void Update_This()
    {
        if (matrix.IsPulseMatch() == false)
        {
            if (!finished && !isAutoPilot)
            {
                if (pulseTime < 0 && !isItemTouched)
                    if (Time.time - lastBurnTime > 1f)
                        PreparePulse();
                if (pulseTime > 0 && Time.time >= pulseTime)
                {
                    StartPulse();
                    pulseTime = -1;
                }
            }
        }
    }
}
