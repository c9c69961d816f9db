using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match-3 rules on a board of cells [i, j]: lines of three and more burn, shaped groups
/// create heroes, heroes burn by their type, and swaps that make a line are found and counted.
/// </summary>
public class Match3Action {

	public enum BurnType {
		NONE,
		LINE_FORWARD,
		LINE_TOTAL,
		LINE_FORWARD3,
		CROSS1,
		LINE_T,
		RANGE3,
		CROSS3,
		LINE_TOTAL3,
		SAME,
	}

	/// <summary>
	/// Heroes made from items, the rarest shape first (a bigger group also holds the smaller shapes).
	/// </summary>
	static Match3Item.Type[] bornOrder = new Match3Item.Type[] {
		Match3Item.Type.LOS, Match3Item.Type.PIN, Match3Item.Type.KAR, Match3Item.Type.SOVA, Match3Item.Type.BIBI, Match3Item.Type.BARASH
	};

	/// <summary>
	/// The shape [i, j] of items that creates the hero; the largest value marks where it appears.
	/// Heroes that come only from gifts and homes (KROSH, NUSHA, EZHIK) have none.
	/// </summary>
	public static byte[,] GetBornCombination( Match3Item.Type type ) {

		switch( type ) {
		case Match3Item.Type.BARASH:	// a line of four
			return new byte[,] { { 1, 2, 1, 1 } };
		case Match3Item.Type.PIN:		// a line of five
			return new byte[,] { { 1, 1, 2, 1, 1 } };
		case Match3Item.Type.BIBI:		// an L of three and three
			return new byte[,] { { 2, 1, 1 }, { 1, 0, 0 }, { 1, 0, 0 } };
		case Match3Item.Type.SOVA:		// a T of three and three
			return new byte[,] { { 1, 0, 0 }, { 2, 1, 1 }, { 1, 0, 0 } };
		case Match3Item.Type.KAR:		// a cross
			return new byte[,] { { 0, 1, 0 }, { 1, 2, 1 }, { 0, 1, 0 } };
		case Match3Item.Type.LOS:		// a T of three and four
			return new byte[,] { { 1, 0, 0, 0 }, { 2, 1, 1, 1 }, { 1, 0, 0, 0 } };
		default:
			return null;
		}
	}

	/// <summary>
	/// Three items of a type that one swap turns into a line, for the generator to plant.
	/// </summary>
	public static byte[,] GetRandomStepComb() {

		byte[][,] combs = new byte[][,] {
			new byte[,] { { 1, 1, 0, 1 } },					// X X _ X
			new byte[,] { { 1, 0 }, { 1, 0 }, { 0, 1 } },	// X X and one beside the next place
			new byte[,] { { 1, 0 }, { 0, 1 }, { 1, 0 } },	// X _ X and one beside the gap
		};

		return combs[ Random.Range( 0, combs.Length ) ];
	}

	// the type a cell lends to a line: NONE for an empty cell or an item that makes no line
	static Match3Item.Type LineType( Match3Cell[,] cells, int i, int j ) {

		if( i < 0 || j < 0 || i >= cells.GetLength(0) || j >= cells.GetLength(1) ) return Match3Item.Type.NONE;

		Match3Cell cell = cells[i, j];

		if( cell == null || !cell.IsItemCombinable() ) return Match3Item.Type.NONE;

		return cell.GetItemType();
	}

	static Match3Item.Type[,] LineTypes( Match3Cell[,] cells ) {

		Match3Item.Type[,] t = new Match3Item.Type[ cells.GetLength(0), cells.GetLength(1) ];

		for( int i = 0; i < t.GetLength(0); i++ ) {

			for( int j = 0; j < t.GetLength(1); j++ ) {

				t[i, j] = LineType( cells, i, j );
			}
		}

		return t;
	}

	static Match3Item.Type At( Match3Item.Type[,] t, int i, int j ) {

		if( i < 0 || j < 0 || i >= t.GetLength(0) || j >= t.GetLength(1) ) return Match3Item.Type.NONE;

		return t[i, j];
	}

	// length of the run of (i, j)'s type through (i, j) along (di, dj)
	static int Run( Match3Item.Type[,] t, int i, int j, int di, int dj ) {

		Match3Item.Type type = At( t, i, j );

		if( type == Match3Item.Type.NONE ) return 0;

		int n = 1;

		for( int k = 1; At( t, i + k * di, j + k * dj ) == type; k++ ) n++;
		for( int k = 1; At( t, i - k * di, j - k * dj ) == type; k++ ) n++;

		return n;
	}

	static bool InLine( Match3Item.Type[,] t, int i, int j ) {

		return Run( t, i, j, 1, 0 ) >= 3 || Run( t, i, j, 0, 1 ) >= 3;
	}

	/// <summary>
	/// Lines of three and more standing on the board.
	/// </summary>
	public static int MatchCount( Match3Cell[,] cells ) {

		Match3Item.Type[,] t = LineTypes( cells );
		int n = 0;

		for( int i = 0; i < t.GetLength(0); i++ ) {

			for( int j = 0; j < t.GetLength(1); j++ ) {

				// count each line once, at its first cell
				if( Run( t, i, j, 1, 0 ) >= 3 && At( t, i - 1, j ) != t[i, j] ) n++;
				if( Run( t, i, j, 0, 1 ) >= 3 && At( t, i, j - 1 ) != t[i, j] ) n++;
			}
		}

		return n;
	}

	/// <summary>
	/// Burns every line of three and more. Each connected group of one type that holds a hero's
	/// shape also creates that hero (in the group's switched cell, if the swap made it, else at the
	/// shape's mark), with the group's cells as its person_cells. Null when nothing burned.
	/// </summary>
	public static Match3Result MatchBurn( Match3Cell[,] cells, Match3Cell[] switched ) {

		Match3Item.Type[,] t = LineTypes( cells );
		bool[,] taken = new bool[ t.GetLength(0), t.GetLength(1) ];
		List<List<Index>> groups = new List<List<Index>>();

		for( int i = 0; i < t.GetLength(0); i++ ) {

			for( int j = 0; j < t.GetLength(1); j++ ) {

				if( !taken[i, j] && InLine( t, i, j ) ) {

					// the group: cells in lines, joined side by side, of one type
					List<Index> group = new List<Index>() { new Index( i, j ) };
					taken[i, j] = true;

					for( int n = 0; n < group.Count; n++ ) {

						foreach( Index d in new Index[] { new Index( 1, 0 ), new Index( -1, 0 ), new Index( 0, 1 ), new Index( 0, -1 ) } ) {

							int ni = group[n].i + d.i;
							int nj = group[n].j + d.j;

							if( At( t, ni, nj ) == t[i, j] && !taken[ni, nj] && InLine( t, ni, nj ) ) {

								taken[ni, nj] = true;
								group.Add( new Index( ni, nj ) );
							}
						}
					}

					groups.Add( group );
				}
			}
		}

		Match3Result res = new Match3Result();

		foreach( List<Index> group in groups ) {

			Match3Item.Type hero = Match3Item.Type.NONE;
			Index at = null;

			foreach( Match3Item.Type type in bornOrder ) {

				at = FindCombination( group, type );

				if( at != null ) {

					hero = type;
					break;
				}
			}

			List<Match3Cell> groupCells = new List<Match3Cell>();

			foreach( Index index in group ) {

				Match3Cell cell = cells[index.i, index.j];

				groupCells.Add( cell );

				if( switched != null && at != null && System.Array.IndexOf( switched, cell ) >= 0 ) at = index;

				if( cell.GetItemMatch3() != null ) res.Add( cell.Burn() );
			}

			if( at != null && cells[at.i, at.j].GetItemMatch3() == null ) {

				Match3Item person = Match3Item.Create( hero, null );

				cells[at.i, at.j].LinkItem( person );
				res.AddPerson( person, groupCells.ToArray() );
			}
		}

		if( res.Count > 0 ) return res;

		return null;
	}

	// where the hero's shape lies in the group (its mark), tried in all eight turns and flips
	static Index FindCombination( List<Index> group, Match3Item.Type type ) {

		int mi = int.MaxValue, mj = int.MaxValue, xi = -1, xj = -1;

		foreach( Index index in group ) {

			mi = Mathf.Min( mi, index.i );
			mj = Mathf.Min( mj, index.j );
			xi = Mathf.Max( xi, index.i );
			xj = Mathf.Max( xj, index.j );
		}

		byte[,] bytes = new byte[ xi - mi + 1, xj - mj + 1 ];

		foreach( Index index in group ) bytes[index.i - mi, index.j - mj] = 1;

		MatrixByte items = new MatrixByte( bytes );
		MatrixByte comb = new MatrixByte( GetBornCombination( type ) );

		for( int flip = 0; flip < 2; flip++ ) {

			for( int rot = 0; rot < 4; rot++ ) {

				for( int ni = 0; ni + comb.GetLength(0) <= items.GetLength(0); ni++ ) {

					for( int nj = 0; nj + comb.GetLength(1) <= items.GetLength(1); nj++ ) {

						if( System.Array.IndexOf( items.GetItems( comb, ni, nj ), (byte)0 ) < 0 ) {

							Index mark = comb.GetMaxValueIndex();

							return new Index( mark.i + ni + mi, mark.j + nj + mj );
						}
					}
				}

				comb.RotateMatrix();
			}

			comb.FlipMatrix();
		}

		return null;
	}

	/// <summary>
	/// Burns the cells the burn type reaches from (i, j) in direction (di, dj).
	/// </summary>
	public static Match3Result MatchBurnType( Match3Cell[,] cells, int i, int j, int di, int dj, BurnType type, bool extra ) {

		Match3Result res = new Match3Result();

		foreach( Match3Cell cell in GetCells( cells, i, j, di, dj, type, extra ) ) {

			if( cell.GetItemMatch3() != null ) res.Add( cell.Burn() );
		}

		return res;
	}

	/// <summary>
	/// The cells a burn type reaches from (i, j) toward (di, dj) (reduced to its sign, down when
	/// none): a line ahead, a whole line, three lines ahead, a cross of one line each way, a T (the
	/// line ahead and the whole line across), the square of three around, a cross of three lines
	/// each way, three whole lines, or every item of the type ahead. The start cell itself is taken
	/// only when extra.
	/// </summary>
	public static List<Match3Cell> GetCells( Match3Cell[,] cells, int i, int j, int di, int dj, BurnType type, bool extra ) {

		di = System.Math.Sign( di );
		dj = System.Math.Sign( dj );

		if( di == 0 && dj == 0 ) dj = 1;

		// across: (pi, pj); n: the longest line
		int pi = dj * dj, pj = di * di;
		int n = Mathf.Max( cells.GetLength(0), cells.GetLength(1) );
		List<Match3Cell> res = new List<Match3Cell>();

		switch( type ) {
		case BurnType.LINE_FORWARD:
			Line( cells, res, i, j, di, dj, 1, n );
			break;
		case BurnType.LINE_TOTAL:
			Line( cells, res, i, j, di, dj, -n, n );
			break;
		case BurnType.LINE_FORWARD3:
			for( int o = -1; o <= 1; o++ ) Line( cells, res, i + o * pi, j + o * pj, di, dj, 1, n );
			break;
		case BurnType.CROSS1:
			Line( cells, res, i, j, 1, 0, -n, n );
			Line( cells, res, i, j, 0, 1, -n, n );
			break;
		case BurnType.LINE_T:
			Line( cells, res, i, j, di, dj, 1, n );
			Line( cells, res, i, j, pi, pj, -n, n );
			break;
		case BurnType.RANGE3:
			for( int o = -1; o <= 1; o++ ) Line( cells, res, i + o, j, 0, 1, -1, 1 );
			break;
		case BurnType.CROSS3:
			for( int o = -1; o <= 1; o++ ) {
				Line( cells, res, i + o, j, 0, 1, -n, n );
				Line( cells, res, i, j + o, 1, 0, -n, n );
			}
			break;
		case BurnType.LINE_TOTAL3:
			for( int o = -1; o <= 1; o++ ) Line( cells, res, i + o * pi, j + o * pj, di, dj, -n, n );
			break;
		case BurnType.SAME:
			Match3Item.Type same = LineType( cells, i + di, j + dj );
			foreach( Match3Cell cell in cells ) {
				if( cell != null && same != Match3Item.Type.NONE && cell.GetItemType() == same ) res.Add( cell );
			}
			break;
		}

		if( !extra && i >= 0 && j >= 0 && i < cells.GetLength(0) && j < cells.GetLength(1) ) res.Remove( cells[i, j] );

		return res;
	}

	// adds the cells (i, j) + k (di, dj), k from k0 to k1, that are on the board, once each
	static void Line( Match3Cell[,] cells, List<Match3Cell> res, int i, int j, int di, int dj, int k0, int k1 ) {

		for( int k = k0; k <= k1; k++ ) {

			int ni = i + k * di;
			int nj = j + k * dj;

			if( ni >= 0 && nj >= 0 && ni < cells.GetLength(0) && nj < cells.GetLength(1) && cells[ni, nj] != null && !res.Contains( cells[ni, nj] ) ) res.Add( cells[ni, nj] );
		}
	}

	// can the items of the two cells trade places
	static bool CanSwap( Match3Cell[,] cells, int i, int j, int ni, int nj ) {

		if( ni >= cells.GetLength(0) || nj >= cells.GetLength(1) ) return false;

		Match3Cell a = cells[i, j];
		Match3Cell b = cells[ni, nj];

		return a != null && b != null && a.IsItemTouchable() && a.IsItemMovable() && b.IsItemTouchable() && b.IsItemMovable();
	}

	// the swap's cells [mover, place, two more of the line it makes] for a line of one of the
	// types (any when null), or null
	static Match3Cell[] SwapLine( Match3Cell[,] cells, Match3Item.Type[,] t, int i, int j, int ni, int nj, List<Match3Item.Type> types ) {

		Match3Item.Type a = t[i, j];

		if( a == t[ni, nj] ) return null;

		t[i, j] = t[ni, nj];
		t[ni, nj] = a;

		Match3Cell[] res = null;

		foreach( Index p in new Index[] { new Index( i, j ), new Index( ni, nj ) } ) {

			Index from = p.i == i && p.j == j ? new Index( ni, nj ) : new Index( i, j );

			if( res == null && t[p.i, p.j] != Match3Item.Type.NONE && ( types == null || types.Contains( t[p.i, p.j] ) ) ) {

				foreach( Index d in new Index[] { new Index( 1, 0 ), new Index( 0, 1 ) } ) {

					if( res == null && Run( t, p.i, p.j, d.i, d.j ) >= 3 ) {

						List<Match3Cell> line = new List<Match3Cell>() { cells[from.i, from.j], cells[p.i, p.j] };

						for( int s = -1; s <= 1; s += 2 ) {

							for( int k = s; line.Count < 4 && At( t, p.i + k * d.i, p.j + k * d.j ) == t[p.i, p.j]; k += s ) line.Add( cells[p.i + k * d.i, p.j + k * d.j] );
						}

						res = line.ToArray();
					}
				}
			}
		}

		t[ni, nj] = t[i, j];
		t[i, j] = a;

		return res;
	}

	/// <summary>
	/// How many swaps of two side-by-side items make a line.
	/// </summary>
	public static int MatchSteps( Match3Cell[,] cells ) {

		Match3Item.Type[,] t = LineTypes( cells );
		int n = 0;

		for( int i = 0; i < t.GetLength(0); i++ ) {

			for( int j = 0; j < t.GetLength(1); j++ ) {

				if( CanSwap( cells, i, j, i + 1, j ) && SwapLine( cells, t, i, j, i + 1, j, null ) != null ) n++;
				if( CanSwap( cells, i, j, i, j + 1 ) && SwapLine( cells, t, i, j, i, j + 1, null ) != null ) n++;
			}
		}

		return n;
	}

	/// <summary>
	/// One swap that makes a line of one of the types (any when null): the item that moves, the
	/// place it moves to, then two more items of the line. Null when there is none.
	/// </summary>
	public static Match3Cell[] FindMatchSteps( Match3Cell[,] cells, List<Match3Item.Type> types ) {

		Match3Item.Type[,] t = LineTypes( cells );

		for( int i = 0; i < t.GetLength(0); i++ ) {

			for( int j = 0; j < t.GetLength(1); j++ ) {

				Match3Cell[] res = null;

				if( CanSwap( cells, i, j, i + 1, j ) ) res = SwapLine( cells, t, i, j, i + 1, j, types );
				if( res == null && CanSwap( cells, i, j, i, j + 1 ) ) res = SwapLine( cells, t, i, j, i, j + 1, types );
				if( res != null ) return res;
			}
		}

		return null;
	}

	/// <summary>
	/// The pair of indices to swap from FindMatchSteps' cells (the same for the player and, with
	/// extra, the auto-pilot), or null.
	/// </summary>
	public static Index[] FindStep( Match3Cell[] cells, bool extra ) {

		if( cells == null ) return null;

		return new Index[] { cells[0].GetIndex(), cells[1].GetIndex() };
	}
}
