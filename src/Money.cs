/*
 * Serializable amount in three currencies, with helpers to add, subtract and compare amounts.
 */
using UnityEngine;

[System.Serializable]
public class Money {

	public int ingame;
	public int real;
	public int special;	

	/// <summary>
	/// Returns a new sum, but a null argument returns this same instance, so callers may end up
	/// sharing it.
	/// </summary>
	public Money Add (Money money)
	{
		if (money == null) {
			return this;
		}

		return new Money () {
			ingame = this.ingame + money.ingame,
			real = this.real + money.real,
			special = this.special + money.special,
		};
	}

	/// <summary>
	/// Subtracts field by field into a new object with no floor at zero; a null argument returns
	/// this.
	/// </summary>
	public Money Dec(Money money)
	{
		if (money == null) {
			return this;
		}
		
		return new Money () {
			ingame = this.ingame - money.ingame,
				real = this.real - money.real,
				special = this.special - money.special,
		};
	}

	public bool IsMore(Money money)
	{
        return IsMore(this, money);
	}

    /// <summary>
    /// True only when every amount is strictly greater: (5,5,5) against (4,4,4) is true, but
    /// (5,5,5) against (4,4,5) is false because special ties.
    /// </summary>
    public static bool IsMore(Money m1, Money m2)
    {
		if (m1.real > m2.real &&
            m1.ingame > m2.ingame &&
            m1.special > m2.special) {
			return true;
        }
        return false;
    }

    public static bool IsEqual(Money m1, Money m2)
    {
        if (m1.real == m2.real &&
            m1.ingame == m2.ingame &&
            m1.special == m2.special)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// The three amounts, also when called through an object reference.
	/// </summary>
	public override string ToString()
	{
		return "[ingame="+ingame+" real="+real+" special="+special+"]";		
	}
}
