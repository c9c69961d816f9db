/*
 * Holds the board as a grid of Match3Cell indexed [column i, row j], with row 0 at the top, and
 * drives refilling after matches. SortStep pulls each empty cell's item down from the row above,
 * or diagonally when the item straight above cannot move, and spawns new items into row 0.
 * SortProcess repeats steps and Match3Action burns until neither changes anything, either inside
 * one call or spaced out by coroutines. New items come from a generated sequence, cycled in order,
 * when SortCascade supplied one; otherwise they come from random prototypes. Other members query
 * cells by type, swap or shuffle items, count available moves and forward burns to Match3Action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Match3Matrix : ObjBase {

	/// <summary>
	/// Null slots are holes in the board with no cell; the board queries skip them.
	/// </summary>
	private Match3Cell[,] cells;

	private GameObject[] itemsProtos;
	private GameObject[] craftProtos;
	private Match3Item[] itemsM3Protos;
	/// <summary>
	/// Generated item sequence read in order by getRandomItem, with itemM3RandomIndex as the next
	/// position; SortCascade replaces it and resets the index.
	/// </summary>
	private Match3Item[] itemsM3RandomSet;
	private int itemM3RandomIndex;

	private Match3Generator generator;

	/// <summary>
	/// Set by StartPulseMatch so that StopPulseMatch only walks the board when something may be
	/// pulsing.
	/// </summary>
	private bool isPulseMatch;

	public delegate Match3Item GetRandomItem();



	/// <summary>
	/// Single shared instance; Create builds it only once.
	/// </summary>
	private static Match3Matrix match3Controller = null;

	/// <summary>
	/// Returns the new controller on the first call and null on every later call, even though an
	/// instance exists.
	/// </summary>
	public static Match3Matrix Create( Transform parent, int count_i, int count_j, GameObject[] itemsProtos, Match3Item[] itemsM3Protos, GameObject[] craftProtos ) {

		if( match3Controller == null ) {

			GameObject go = new GameObject( "MATCH3-CONTROLLER" );

			match3Controller = go.AddComponent<Match3Matrix>();
			match3Controller.Init( count_i, count_j, itemsProtos, itemsM3Protos, null, craftProtos );

			match3Controller.transform.parent = parent;

			return match3Controller;
		}

		return null;
	}
	
	/// <summary>
	/// Allocates an empty grid, so cells must be placed with AddCell before items can be added.
	/// </summary>
	public void Init( int count_i, int count_j, GameObject[] itemsProtos, Match3Item[] itemsM3Protos, Match3Item[] itemsM3RandomSet, GameObject[] craftProtos ) {

		cells = new Match3Cell[count_i, count_j];
		
		this.itemsProtos = itemsProtos;
		this.itemsM3Protos = itemsM3Protos;
		this.craftProtos = craftProtos;
	}

	/// <summary>
	/// Out-of-range indices and an uninitialised grid return null without touching anything; an
	/// in-range slot must already hold a cell.
	/// </summary>
	public Match3Item AddItem( int i, int j, Match3Item item ) {
		
		if( cells == null ) return null;
		
		if( i < 0 || i > cells.GetLength(0) - 1 ) return null;
		if( j < 0 || j > cells.GetLength(1) - 1 ) return null;
		
		cells[i, j].AddItem( item );
		
		return item;
	}

	public Match3Cell AddCell( int i, int j, Match3Cell cell ) {

		if( cells == null ) return null;

		if( i < 0 || i > cells.GetLength(0) - 1 ) return null;
		if( j < 0 || j > cells.GetLength(1) - 1 ) return null;

		// Passing null clears the slot and turns it into a hole; a non-null cell gets a
		// back-reference to this matrix.
		cells[i, j] = cell;

		if( cell != null ) {

			cell.matrix = this;
		}

		return cell;
	}

	public Match3Cell GetCell( Index index ) {

		if( index == null ) return null;

		return GetCell( index.i, index.j );
	}

	public Match3Cell GetCell( int i, int j ) {
		
		if( cells == null ) return null;
		
		if( i < 0 || i > cells.GetLength(0) - 1 ) return null;
		if( j < 0 || j > cells.GetLength(1) - 1 ) return null;
		
		return cells[i, j];
	}

	/// <summary>
	/// Snapshot of item types per slot, with 0 written both for holes and for cells without an
	/// item.
	/// </summary>
	public byte[,] GetItemsTypesByte() {

		if( cells == null ) return null;
		
		byte[,] res = new byte[ cells.GetLength(0), cells.GetLength(1) ];

		for( int j = 0; j < cells.GetLength(1); j++ ) {

			for( int i = 0; i < cells.GetLength(0); i++ ) {

				if( cells[i, j] != null && cells[i, j].GetItemMatch3() != null ) {

					res[i, j] = (byte)cells[i, j].GetItemMatch3().GetItemTypeInt();

				} else {

					res[i, j] = 0;
				}
			}
		}
		
		return res;
	}

	/// <summary>
	/// Linear search by reference; returns (-1, -1), never null, when the cell is not on this
	/// board.
	/// </summary>
	public Index GetCellIndex( Match3Cell cell ) {
		
		for( int j = 0; j < cells.GetLength(1); j++ ) {
			
			for( int i = 0; i < cells.GetLength(0); i++ ) {

				if( cells[i, j] != null ) {

					if( cells[i, j] == cell ) {

						return new Index( i, j );
					}
				}
			}
		}

		return new Index(-1, -1);
	}

	/// <summary>
	/// Finds the cell nearest to pos in the XY plane, ignoring z. Ties keep the first cell found
	/// scanning row by row, and (-1, -1) comes back when no cell has a scene object.
	/// </summary>
	public Index GetCellIndex( Vector3 pos ) {

		Index cellIndex = new Index(-1, -1);
		float distance = float.MaxValue;

		for( int j = 0; j < cells.GetLength(1); j++ ) {
			
			for( int i = 0; i < cells.GetLength(0); i++ ) {
				
				if( cells[i, j] != null ) {
				
					if( cells[i, j].cell != null ) {
						
						Vector3 v = (Vector2)cells[i, j].cell.transform.position;
						
						float d = ( (Vector2)v - (Vector2)pos ).magnitude;

						if( d < distance ) {

							distance = d;
							cellIndex = new Index( i, j );
						}
					}
				}
			}
		}

		return cellIndex;
	}

	public int GetLength( int n ) {

		return cells.GetLength( n );
	}


	/// <summary>
	/// Adds the generator component on first use and asks it for an item sequence. It then runs the
	/// animated refill with 0.2 s between steps; with no sequence, onComplete runs at once and
	/// nothing moves.
	/// </summary>
	public void SortCascade( GameObject[] craft_protos, int steps, System.Action onComplete, System.Action<Match3Result> onBurn ) {

		if( generator == null ) {
			
			generator = gameObject.AddComponent<Match3Generator>();
		}
		
		List<Match3Item> items = generator.GetItems( this, itemsProtos, craft_protos, steps );
		
		if( items != null ) {

			itemsM3RandomSet = items.ToArray();
			itemM3RandomIndex = 0;

			SortProcess( onComplete, onBurn, 0.2f );
		
		} else {

			if( onComplete != null ) {

				onComplete();
			}
		}
	}

	public Match3Result SortProcess() {

		Match3Result res = SortProcess( getRandomItem );

		return res;
	}

	/// <summary>
	/// Synchronous refill: repeats SortStep while it moves anything, then burns matches and starts
	/// over after any burn that removed items. It ends when a step moves nothing and the burn finds
	/// nothing. Only burn results are collected, not moves, and each round recurses, so the depth
	/// grows with the number of steps and cascades.
	/// </summary>
	public Match3Result SortProcess(GetRandomItem getRandomItem) {

		Match3Result res = new Match3Result();

		int n = SortStep( getRandomItem );

		if( n > 0 ) {

			Match3Result r = SortProcess( getRandomItem );

			res.Add( r );
		
		} else {

			Match3Result r = Burn();

			if( r != null && r.items != null && r.items.Count > 0 ) {

				res.Add( r );

				r = SortProcess( getRandomItem );
				
				res.Add( r );
			}
		}

		return res;
	}

	private void SortProcess( System.Action onComplete, System.Action<Match3Result> onBurn ) {

		SortProcess( onComplete, onBurn, 0.0f );
	}

	/// <summary>
	/// Same loop as the synchronous version, but each burn is reported through onBurn and
	/// onComplete runs once the board is stable. With dt above zero each next round runs from a
	/// coroutine, so this returns before the cascade ends; with dt of zero everything happens
	/// inside this call.
	/// </summary>
	private void SortProcess( System.Action onComplete, System.Action<Match3Result> onBurn, float dt ) {

		int n = SortStep( getRandomItem );
		
		if( n > 0 ) {

			if( dt > 0.0f ) {

				StartCoroutine( IESortProcess( onComplete, onBurn, dt ) );

			} else {

				SortProcess( onComplete, onBurn );
			}
		
		} else {

			Match3Result r = Burn();
			
			if( r != null && r.items != null && r.items.Count > 0 ) {

				if( onBurn != null ) {

					onBurn( r );
				}

				if( dt > 0.0f ) {
					
					StartCoroutine( IESortProcess( onComplete, onBurn, dt ) );
					
				} else {
					
					SortProcess( onComplete, onBurn );
				}

			} else {

				if( onComplete != null ) {
			
					onComplete();
				}
			}
		}
	}

	IEnumerator IESortProcess( System.Action onComplete, System.Action<Match3Result> onBurn, float dt ) {

		// Adding Time.deltaTime waits about one frame beyond dt.
		yield return new WaitForSeconds( dt + Time.deltaTime );

		SortProcess( onComplete, onBurn, dt );
	}

	/// <summary>
	/// Fills one empty cell and returns 1 if an item arrived, else 0.
	/// </summary>
	private int fillEmptyCell( int i, int j, GetRandomItem getRandomItem, bool sides ) {

		int n = 0;

		Match3Item item = null;

		// Row 0 has nothing above it, so it gets a fresh item from getRandomItem.
		if( j == 0 ) {

			item = getRandomItem();
			
			if( item.item != null ) {

				Vector3 s = item.item.transform.localScale;
				
				cells[i, j].AddItem( item );

				// The object is lifted 200 units above its slot so that GoBack below can bring it
				// down into place; the scale read before AddItem is put back afterwards.
				item.item.transform.localPosition += Vector3.up * 200.0f;
				item.item.transform.localScale = s;
			
			} else {

				cells[i, j].AddItem( item );
			}

		} else {
			
			// Below row 0 the item comes from the cell directly above when that item can move. A
			// diagonal neighbour is tried only when the item directly above is fixed. An empty or
			// missing cell above leaves this cell empty for this step.
			if( cells[i, j - 1] != null && cells[i, j - 1].GetItemType() != Match3Item.Type.NONE ) {

				if( IsEjectable(i, j-1) ) {

					item = ejectTopItem( i, j, false );

				} else {

					item = ejectTopItem( i, j, true );
				}
			}
		}
		
		if( item != null ) {
			
			// New and pulled items both end here: linked to this cell, then given GoBack when they
			// have a scene object.
			cells[i, j].LinkItem( item );

			if( item.item != null ) {

				item.GoBack();
			}

			n++;
		}

		return n;
	}
	
	/// <summary>
	/// One pass that scans rows from the bottom up. A cell whose item was pulled down is visited
	/// later in the same pass, so a gap can travel to the top in one step. For example, in a
	/// three-row column with only row 2 empty, row 2 takes row 1's item, row 1 takes row 0's, and
	/// row 0 gets a new one if it then reports no item, returning 3.
	/// </summary>
	public int SortStep( GetRandomItem getRandomItem ) {

		int n = 0;
		
		for( int j = cells.GetLength(1) - 1; j >= 0; j-- ) {
			
			for( int i = 0; i < cells.GetLength(0); i++ ) {
				
				if( cells[i, j] != null ) {

					if( cells[i, j].GetItemType() == Match3Item.Type.NONE ) {

						n += fillEmptyCell( i, j, getRandomItem, false );
					
					}
				}
			}
		}
		
		return n;
	}


	/// <summary>
	/// Free here means the cell exists and its item can move, not that the cell is empty.
	/// </summary>
	private bool IsFreeCell( int i, int j ) {

		Match3Cell cell = GetCell( i, j );

		if( cell == null || cell.IsItemMovable() == false ) {
			
			return false;
		}

		return true;
	}

	/// <summary>
	/// A move counts as open when either corner cell between source and target is free. For a
	/// straight drop to_i equals from_i, so the first check looks at the source itself.
	/// </summary>
	private bool HasWay( int from_i, int from_j, int to_i, int to_j ) {
		
		if( IsFreeCell( to_i, from_j ) || IsFreeCell( from_i, to_j ) ) {

			return true;
		}

		return false;
	}

	/// <summary>
	/// Bounds-checked so callers can probe neighbours past the edge.
	/// </summary>
	private bool IsEjectable( int ni, int nj ) {

		if( ni < 0 || ni >= cells.GetLength(0) ) return false;
		if( nj < 0 || nj >= cells.GetLength(1) ) return false;

		if( cells[ni, nj] == null ) return false;
	
		if( cells[ni, nj].IsItemMovable() == false ) {

			return false;
		}

		return true;
	}

	/// <summary>
	/// With sides, the upper-right neighbour (i+1) is tried before the upper-left one; without
	/// sides, only the cell straight above is tried. Returns null when no source qualifies.
	/// </summary>
	private Match3Item ejectTopItem( int i, int j, bool sides ) {

		Index index = null;
		
		if( sides ) {

			int ni = i + 1;
			int nj = j - 1;

			if( IsEjectable( ni, nj ) && HasWay( ni, nj, i, j ) ) {

				index = new Index( ni, nj );

			} else {

				ni = i - 1;
				nj = j - 1;

				if( IsEjectable( ni, nj ) && HasWay( ni, nj, i, j ) ) {

					index = new Index( ni, nj );
				}
			}

		} else {

			int ni = i;
			int nj = j - 1;
			
			if( IsEjectable( ni, nj ) && HasWay( ni, nj, i, j ) ) {
				
				index = new Index( ni, nj );
			}
		}

		if( index != null ) {
			
			return cells[index.i, index.j].EjectItem();
		}
		
		return null;
	}


	// PROTO
	private GameObject findProtoByType( Match3Item.Type type ) {
		
		// Regular prototypes take precedence over craft prototypes for the same type.
		GameObject proto = findProtoByType( itemsProtos, type );
		
		if( proto == null ) {
			
			proto = findProtoByType(craftProtos, type);
		}
		
		return proto;
	}
	
	/// <summary>
	/// Returns the first prototype whose ObjectMatch3Item type matches; objects without that
	/// component are skipped.
	/// </summary>
	private GameObject findProtoByType( GameObject[] objs, Match3Item.Type type ) {
		
		if( objs != null ) {
			
			foreach( GameObject go in objs ) {
				
				ObjectMatch3Item obj = go.GetComponent<ObjectMatch3Item>();
				
				if( obj != null && obj.type == type ) {
					
					return go;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// True when all items share one type and all are combinable; an empty array gives true, and a
	/// single item only needs to be combinable.
	/// </summary>
	private bool IsSame( Match3Item[] items ) {

		if( items != null && items.Length > 1 ) {

			for( int i = 0; i < items.Length - 1; i++ ) {
				
				if( items[i].type != items[i+1].type ) {
					
					return false;
				}
			}
		}
		
		foreach( Match3Item item in items ) {
			
			if( item.IsCombinable() == false ) {
				
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Factory passed to SortStep. It draws from the generated sequence when that sequence may be
	/// used, and otherwise picks a random prototype.
	/// </summary>
	private Match3Item getRandomItem() {

		Match3Item item = null;

		if( itemsProtos == null && itemsM3Protos == null && itemsM3RandomSet == null ) {

			Debug.Log ("NO ITEMS PROTOS!");
		}
		
		if( itemsM3RandomSet != null ) {

			// The sequence is skipped only when it holds at most three items that are all
			// combinable and of one type. For example, three combinable items of the same type
			// fall through to the random pick, while four are used in order.
			if( IsSame( itemsM3RandomSet ) == false || itemsM3RandomSet.Length > 3 ) {
				
				// Wraps so that the sequence repeats: with 5 entries, the sixth call reads entry 0
				// again.
				if( itemM3RandomIndex >= itemsM3RandomSet.Length ) {
					
					itemM3RandomIndex = 0;
				}
				
				Match3Item.Type itemType = itemsM3RandomSet[ itemM3RandomIndex ].type;
				
				GameObject proto = findProtoByType( itemType );
				
				GameObject obj = null;
				
				if( proto != null ) {
					
					obj = GameObject.Instantiate( proto );
				}
				
				item = Match3Item.Create( itemType, obj );

				itemM3RandomIndex++;
				
				// When a prototype was instantiated, the item is rebuilt from the clone's own
				// component type and linked back to it, so the object decides the final item.
				if( obj != null ) {
					
					ObjectMatch3Item o = obj.GetComponent<ObjectMatch3Item>();
					
					item = Match3Item.Create( o.type, obj );
					
					o.itemMatch3 = item;
				}

				return item;
			}
		}
			
		if( itemsProtos != null ) {
			
			// Random.Range with int bounds excludes the upper bound, so every index is valid.
			int ind = Random.Range( 0, itemsProtos.Length );
			
			GameObject proto = itemsProtos[ind];
			
			GameObject obj = GameObject.Instantiate( proto );
			
			// Replaces the "(Clone)" name Unity gives instances with the prototype's name.
			obj.name = proto.name;

			// The clone is activated whatever the prototype's active state.
			obj.SetActive( true );
			
			ObjectMatch3Item o = obj.GetComponent<ObjectMatch3Item>();
			
			item = Match3Item.Create( o.type, obj );
			
			o.itemMatch3 = item;
		
		} else if( itemsM3Protos != null ) {
			
			int ind = Random.Range( 0, itemsM3Protos.Length );

			// Data-only item with no scene object; fillEmptyCell then adds it without any offset.
			item = Match3Item.Create( itemsM3Protos[ind].type );
		}
		
		return item;
	}


	public Match3Result Burn() {
		
		return Burn( null );
	}

	/// <summary>
	/// Both overloads hand the whole grid to Match3Action.MatchBurn; cells_switched is passed
	/// through as given.
	/// </summary>
	public Match3Result Burn( Match3Cell[] cells_switched ) {
		
		Match3Result r = Match3Action.MatchBurn( cells, cells_switched );
		
		return r;
	}

	public Match3Result Burn( int i, int j, int di, int dj, Match3Action.BurnType burnType, bool extra ) {

		Match3Result res = Match3Action.MatchBurnType( cells, i, j, di, dj, burnType, extra );

		return res;
	}

	/// <summary>
	/// Burns from the given cell with the burn type that the cell reports; returns null instead of
	/// an empty result.
	/// </summary>
	public Match3Result Burn( Match3Cell cell, int dir_i, int dir_j, bool extra ) {

		Index index = GetCellIndex( cell );

		if( index != null ) {

			Match3Result res = Match3Action.MatchBurnType( cells, index.i, index.j, dir_i, dir_j, cell.GetBurnType(), extra );

			if( res != null && res.Count > 0 ) {

				return res;
			}
		}

		return null;
	}


	/// <summary>
	/// Counts available moves plus one per weapon-type item, so a board with no move but one weapon
	/// item gives 1.
	/// </summary>
	public int MatchSteps() {

		int n = Match3Action.MatchSteps( cells );

		List<Match3Item> persons = GetPersons();

		if( persons != null ) {

			n += persons.Count;
		}

		return n;
	}

	public int MatchCount() {

		int n = Match3Action.MatchCount( cells );

		return n;
	}

	public void StartPulseMatch() {

		Match3Cell[] matchCells = FindMatchSteps();

		StartPulseMatch( matchCells );
	}

	/// <summary>
	/// With no match cells, the cell of the first weapon-type item pulses instead. GetPersons
	/// returns null rather than an empty list, so persons[0] exists whenever the list is non-null.
	/// </summary>
	public void StartPulseMatch( Match3Cell[] matchCells ) {

		isPulseMatch = true;

		if( matchCells != null ) {
			
			foreach( Match3Cell m3c in matchCells ) {
				
				if( m3c != null ) {
					
					m3c.StartPulseItem();
				}
			}

		} else {

			List<Match3Item> persons = GetPersons();

			if( persons != null && persons[0] != null && persons[0].cell != null ) {
				
				persons[0].cell.StartPulseItem();
			}
		}
	}

	/// <summary>
	/// Stops every cell, not only the ones that were started, and only while the flag is set.
	/// </summary>
	public void StopPulseMatch() {

		if( isPulseMatch ) {

			foreach( Match3Cell m3c in cells ) {
			
				if( m3c != null ) {
				
					m3c.StopPulseItem();
				}
			}

			isPulseMatch = false;
		}
	}

	public bool IsPulseMatch() {

		return isPulseMatch;
	}

	/// <summary>
	/// Shuffles up to 50 times until at least one move exists, then sends every item back to its
	/// cell. Returns the final move count, which is 0 if every attempt failed.
	/// </summary>
	public int Remix() {

		Debug.Log ("--->> MATRIX REMIX <<---");

		int res = 0;

		for( int i = 0; i < 50; i++ ) {

			Mix();

			res = MatchSteps();

			if( res > 0 ) {

				break;
			}

			Debug.Log ( (i+1) );
		}

		foreach( Match3Cell m3c in cells ) {
			
			if( m3c != null ) {
				
				m3c.ItemGoBack();
			}
		}

		return res;
	}

	/// <summary>
	/// Swaps each movable item in the top half of rows with a random cell in the lower-right
	/// quadrant. On an 8x8 board, rows 0-3 trade with cells where i is 4-7 and j is 4-7, and the
	/// lower-left quadrant never moves. Integer division rounds down, so with 7 rows the top half
	/// is rows 0-2.
	/// </summary>
	private void Mix() {

		for( int j = 0; j < cells.GetLength(1) / 2; j++ ) {
			
			for( int i = 0; i < cells.GetLength(0); i++ ) {

				if( cells[i, j] != null && cells[i, j].IsItemMovable() ) {

					int ni = Random.Range( cells.GetLength(0) / 2, cells.GetLength(0) );
					int nj = Random.Range( cells.GetLength(1) / 2, cells.GetLength(1) );

					if( cells[ni, nj] != null && cells[ni, nj].IsItemMovable() ) {

						Match3Item item1 = cells[i, j].EjectItem();
						Match3Item item2 = cells[ni, nj].EjectItem();

						cells[i, j].LinkItem( item2 );
						cells[ni, nj].LinkItem( item1 );
					}
				}
			}
		}
	}

	/// <summary>
	/// Makes the same call as the six-argument Burn.
	/// </summary>
	public Match3Result TryBurn( int ni, int nj, int di, int dj, Match3Action.BurnType burnType, bool extra ) {

		Match3Result res = Match3Action.MatchBurnType( cells, ni, nj, di, dj, burnType, extra );
		
		return res;
	}



	public List<GameObject> GetItemObjects( List<Match3Item.Type> types ) {
		
		List<Match3Item> items = GetItems( types );
		
		if( items != null ) {
			
			List<GameObject> objs = new List<GameObject>();
			
			foreach( Match3Item item in items ) {
				
				if( item.item != null ) {
					
					objs.Add( item.item );
				}
			}
			
			return objs;
		}
		
		return null;
	}


	/// <summary>
	/// Results are concatenated per listed type, so a repeated type lists its items twice; null
	/// means nothing matched or types was null.
	/// </summary>
	public List<Match3Item> GetItems( List<Match3Item.Type> types ) {
		
		if( types == null ) {
			
			return null;
		}
		
		List<Match3Item> items = new List<Match3Item>();
		
		foreach( Match3Item.Type type in types ) {
			
			List<Match3Item> items2 = GetItems( type );
			
			if( items2 != null ) {
				
				items.AddRange( items2 );
			}
		}
		
		if( items.Count > 0 ) {
			
			return items;
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns null, not an empty list, when no cell has the type.
	/// </summary>
	public List<Match3Item> GetItems( Match3Item.Type type ) {
		
		List<Match3Item> items = null;
		
		foreach( Match3Cell m3c in cells ) {
			
			if( m3c != null ) {
				
				if( m3c.GetItemType() == type ) {
					
					if( items == null ) {
						
						items = new List<Match3Item>();
					}
					
					items.Add ( m3c.GetItemMatch3() );
				}
			}
		}
		
		return items;
	}

	/// <summary>
	/// Items whose type is in the weapon type list; null when there are none.
	/// </summary>
	public List<Match3Item> GetPersons() {

		List<Match3Item> persons = new List<Match3Item>();

		List<Match3Item.Type> weaponTypes = Match3Item.GetWeaponTypes();

		foreach( Match3Cell m3c in cells ) {
			
			if( m3c != null ) {

				Match3Item item = m3c.GetItemMatch3();

				if( item != null && weaponTypes.Contains( item.type ) ) {

					persons.Add( item );
				}
			}
		}
		
		if( persons.Count > 0 ) {

			return persons;
		}

		return null;
	}
	
	public Match3Cell[] FindMatchSteps() {
		
		return FindMatchSteps( null );
	}
	
	public Match3Cell[] FindMatchSteps( List<Match3Item.Type> types ) {
		
		return Match3Action.FindMatchSteps( cells, types );
	}


	/// <summary>
	/// Both items are ejected before either is placed; with instantly they go back through AddItem,
	/// otherwise through LinkItem. Returns false and changes nothing when either index is off the
	/// board or a hole.
	/// </summary>
	public bool SwitchItems( Index index1, Index index2, bool instantly ) {
		
		Match3Cell cell1 = GetCell( index1.i, index1.j );
		Match3Cell cell2 = GetCell( index2.i, index2.j );
		
		if( cell1 == null || cell2 == null ) {
			
			return false;
		}
		
		Match3Item item1 = cell1.EjectItem();
		Match3Item item2 = cell2.EjectItem();
		
		if( instantly ) {
			
			cell1.AddItem( item2 );
			cell2.AddItem( item1 );
			
		} else {
			
			cell1.LinkItem( item2 );
			cell2.LinkItem( item1 );
		}
		
		return true;
	}


	/// <summary>
	/// Cells with no item type; null when there are none, which GetFreeCellsCount turns into 0.
	/// </summary>
	public List<Match3Cell> GetFreeCells() {
		
		List<Match3Cell> cellsFree = new List<Match3Cell>();

		foreach( Match3Cell m3c in cells ) {

			if( m3c != null ) {

				if( m3c.GetItemType() == Match3Item.Type.NONE ) {

					cellsFree.Add( m3c );
				}
			}
		}

		if( cellsFree.Count > 0 ) {

			return cellsFree;
		}

		return null;
	}

	public int GetFreeCellsCount() {

		List<Match3Cell> cellsFree = GetFreeCells();

		if( cellsFree == null ) {

			return 0;
		}

		return cellsFree.Count;
	}

	/// <summary>
	/// Returns null when no cell differs from the type.
	/// </summary>
	public List<Match3Cell> GetCellsWithout( Match3Item.Type type ) {
		
		List<Match3Cell> cellsWithout = new List<Match3Cell>();
		
		foreach( Match3Cell m3c in cells ) {
			
			if( m3c != null ) {
				
				if( m3c.GetItemType() != type ) {
					
					cellsWithout.Add( m3c );
				}
			}
		}
		
		if( cellsWithout.Count > 0 ) {
			
			return cellsWithout;
		}
		
		return null;
	}

	/// <summary>
	/// Null or empty types give null; otherwise returns the cells for each type, in the order of
	/// the list.
	/// </summary>
	public List<Match3Cell> GetCells( List<Match3Item.Type> types ) {
		
		if( types == null || types.Count < 1 ) {
			
			return null;
		}
		
		List<Match3Cell> m3cs = new List<Match3Cell>();
		
		foreach( Match3Item.Type type in types ) {

			List<Match3Cell> m3cs2 = GetCells( type );

			if( m3cs2 != null ) {

				m3cs.AddRange( m3cs2 );
			}
		}

		if( m3cs.Count > 0 ) {
			
			return m3cs;
		}
		
		return null;
	}

	public List<Match3Cell> GetCells( Match3Item.Type type ) {
		
		List<Match3Cell> m3cs = new List<Match3Cell>();
		
		foreach( Match3Cell m3c in cells ) {
			
			if( m3c != null ) {
				
				if( m3c.GetItemType() == type ) {
					
					m3cs.Add( m3c );
				}
			}
		}
		
		if( m3cs.Count > 0 ) {
			
			return m3cs;
		}
		
		return null;
	}

	public List<Match3Cell> GetCells( int ni, int nj, int dir_i, int dir_j, Match3Action.BurnType burnType, bool extra ) {

		return Match3Action.GetCells( cells, ni, nj, dir_i, dir_j, burnType, extra );
	}


	/// <summary>
	/// Cells are gathered before any unit acts, so only cells that held an auto-step unit at the
	/// start are processed. Each is checked again before acting, because an earlier step may have
	/// changed its item. Returns the items in the cells that the steps reported, or null.
	/// </summary>
	public List<Match3Item> DoAutoSteps() {

		List<Match3Cell> units = new List<Match3Cell>();

		foreach( Match3Cell m3c in cells ) {

			if( m3c != null ) {

				Match3Item unit = m3c.GetItemMatch3();
				
				if( unit != null && unit.HasAutoStep() ) {
					
					units.Add( m3c );
				}
			}
		}
		
		List<Match3Item> items = new List<Match3Item>();
		
		foreach( Match3Cell m3c in units ) {

			Match3Item unit = m3c.GetItemMatch3();

			if( unit != null && unit.HasAutoStep() ) {

				List<Match3Cell> res = m3c.GetItemMatch3().DoAutoStep();

				if( res != null && res.Count > 0 ) {

					foreach( Match3Cell m3c2 in res ) {

						if( m3c2.GetItemMatch3() != null ) {

							items.Add( m3c2.GetItemMatch3() );
						}
					}
				}
			}
		}

		if( items.Count > 0 ) {
			
			return items;
		}

		return null;
	}

	/// <summary>
	/// Type NONE selects every cell, and any other type selects matching cells; returns null when
	/// the merged result is empty.
	/// </summary>
	public Match3Result TicStep( Match3Item.Type type ) {

		Match3Result res = new Match3Result();

		foreach( Match3Cell m3c in cells ) {

			if( m3c != null ) {

				if( type == Match3Item.Type.NONE || m3c.GetItemType() == type ) {

					res.Add( m3c.TicStep() );
				}
			}
		}

		if( res.Count > 0 ) {
			
			return res;
		}

		return null;
	}

	public Match3Result TicStep() {
		
		return TicStep( Match3Item.Type.NONE );
	}

	/// <summary>
	/// Board dump, one row per line, each type padded to 3 digits. A missing cell prints 000, the
	/// same as a type of 0.
	/// </summary>
	public override string ToString() {

		if( cells == null ) {

			return "NULL";
		}

		string toString = string.Empty;

		// Types of 1000 or more print unpadded, and every value, including the last in a row, is
		// followed by a comma; for example, types 7 and 42 in one row print as 007,042,.
		for( int j = 0; j < cells.GetLength(1); j++ ) {
			
			for( int i = 0; i < cells.GetLength(0); i++ ) {

				if( cells[i, j] == null ) {

					toString += "000";

				} else {

					int typeInt = cells[i, j].GetItemTypeInt();

					if( typeInt < 10 ) {

						toString += "00";

					} else if( typeInt < 100 ) {

						toString += "0";
					}

					toString += typeInt;
				}

				toString += ",";
			}
			
			toString += "\n";
		}

		return toString;
	}


	/// <summary>
	/// Builds count data items from random prototypes without instantiating any scene objects.
	/// </summary>
	private Match3Item[] getRandomItemM3Set( int count ) {
		
		Match3Item[] items = new Match3Item[ count ];
		
		for( int i = 0; i < items.Length; i++ ) {
			
			Match3Item item = getRandomItemM3();

			items[i] = item;
		}

		return items;
	}
	
	private Match3Item getRandomItemM3() {

		Match3Item item = null;

		if( itemsProtos == null && itemsM3Protos == null ) {

			Debug.Log ("NO ITEMS PROTOS!");
		}
		
		
		if( itemsProtos != null ) {
			
			int ind = Random.Range( 0, itemsProtos.Length );
			
			GameObject proto = itemsProtos[ind];

			// No clone is made here, so the prototype's own component is linked to the new item.
			ObjectMatch3Item o = proto.GetComponent<ObjectMatch3Item>();
			
			item = Match3Item.Create( o.type );
			
			o.itemMatch3 = item;
		
		} else if( itemsM3Protos != null ) {
			
			int ind = Random.Range( 0, itemsM3Protos.Length );

			item = Match3Item.Create( itemsM3Protos[ind].type );
		}


		if( item.item != null ) {

			Collider col = item.item.GetComponent<Collider>();

			if( col != null ) {

				col.enabled = false;
			}
		}
		
		return item;
	}
}
