/// <summary>
/// A byte grid [i, j] (a board's types or a combination's mask) that can be turned and flipped.
/// </summary>
public class MatrixByte {

	byte[,] m;

	public MatrixByte( byte[,] m ) {

		this.m = m;
	}

	public byte Get( int i, int j ) {

		return m[i, j];
	}

	public int GetLength( int n ) {

		return m.GetLength( n );
	}

	/// <summary>
	/// The values under the mask's non-zero cells with the mask placed at (ni, nj), or null when
	/// the mask does not fit.
	/// </summary>
	public byte[] GetItems( MatrixByte mask, int ni, int nj ) {

		if( ni < 0 || nj < 0 || ni + mask.GetLength(0) > GetLength(0) || nj + mask.GetLength(1) > GetLength(1) ) return null;

		byte[] res = new byte[ mask.GetNonZeroCount() ];
		int n = 0;

		for( int i = 0; i < mask.GetLength(0); i++ ) {

			for( int j = 0; j < mask.GetLength(1); j++ ) {

				if( mask.Get( i, j ) != 0 ) res[n++] = m[ni + i, nj + j];
			}
		}

		return res;
	}

	public int GetNonZeroCount() {

		int n = 0;

		foreach( byte b in m ) {

			if( b != 0 ) n++;
		}

		return n;
	}

	/// <summary>
	/// The first cell holding the largest value.
	/// </summary>
	public Index GetMaxValueIndex() {

		Index res = new Index( 0, 0 );

		for( int i = 0; i < GetLength(0); i++ ) {

			for( int j = 0; j < GetLength(1); j++ ) {

				if( m[i, j] > m[res.i, res.j] ) res = new Index( i, j );
			}
		}

		return res;
	}

	/// <summary>
	/// A quarter turn: the sizes swap.
	/// </summary>
	public void RotateMatrix() {

		byte[,] r = new byte[ GetLength(1), GetLength(0) ];

		for( int i = 0; i < GetLength(0); i++ ) {

			for( int j = 0; j < GetLength(1); j++ ) {

				r[GetLength(1) - 1 - j, i] = m[i, j];
			}
		}

		m = r;
	}

	/// <summary>
	/// Mirrors the columns (i).
	/// </summary>
	public void FlipMatrix() {

		byte[,] r = new byte[ GetLength(0), GetLength(1) ];

		for( int i = 0; i < GetLength(0); i++ ) {

			for( int j = 0; j < GetLength(1); j++ ) {

				r[GetLength(0) - 1 - i, j] = m[i, j];
			}
		}

		m = r;
	}
}
