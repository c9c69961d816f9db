/// <summary>
/// A board position: column i, row j. Equal positions are equal keys.
/// </summary>
public class Index {

	public int i;
	public int j;

	public Index( int i, int j ) {

		this.i = i;
		this.j = j;
	}

	public override bool Equals( object obj ) {

		Index other = obj as Index;

		return other != null && other.i == i && other.j == j;
	}

	public override int GetHashCode() {

		return i * 1000 + j;
	}

	public override string ToString() {

		return i + "," + j;
	}
}
