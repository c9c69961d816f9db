/*
 * Accumulates the outcome of burns and ticks: removed items, person items, and one cell array per
 * person kept alongside persons. Count sums items and persons but not person_cells. Add merges
 * another result into this one; when a list here is still null, it takes the other result's list
 * object rather than a copy, so later additions show up in both.
 */
using UnityEngine;
using System.Collections.Generic;

public class Match3Result {

	public List<Match3Item> items;
	public List<Match3Item> persons;

	public List<Match3Cell[]> person_cells;


	public int Count {
	
		get { return GetItemsCount() + GetPersonsCount(); }
	}


	public void AddItem( Match3Item item ) {

		if( item != null ) {
			
			if( items != null ) {

				items.Add( item );
			
			} else {

				items = new List<Match3Item>() { item };
			}
		}
	}

	/// <summary>
	/// Adopts the caller's list itself when none is held yet.
	/// </summary>
	public void AddItems( List<Match3Item> items ) {

		if( items != null ) {

			if( this.items != null ) {

				this.items.AddRange( items );

			} else {

				this.items = items;
			}
		}
	}
	
	/// <summary>
	/// Each call adds one entry to both lists, even when person_cells is null, so index k in
	/// persons matches index k in person_cells.
	/// </summary>
	public void AddPerson( Match3Item person, Match3Cell[] person_cells ) {

		if( person != null ) {

			if( persons != null ) {
				
				persons.Add( person );
				
			} else {
				
				persons = new List<Match3Item>() { person };
			}

			if( this.person_cells != null ) {

				this.person_cells.Add( person_cells );

			} else {

				this.person_cells = new List<Match3Cell[]>() { person_cells };
			}
		}
	}

	public void Add( Match3Result res ) {

		if( res != null ) {

			if( res.items != null ) {

				if( items != null ) {
					
					items.AddRange( res.items );
					
				} else {
					
					items = res.items;
				}
			}

			if( res.persons != null ) {

				if( persons != null ) {
					
					persons.AddRange( res.persons );
					
				} else {
					
					persons = res.persons;
				}
			}

			if( res.person_cells != null ) {

				if( person_cells != null ) {
					
					person_cells.AddRange( res.person_cells );
					
				} else {
					
					person_cells = res.person_cells;
				}
			}
		}
	}

	public int GetItemsCount() {

		if( items != null ) {

			return items.Count;
		}

		return 0;
	}

	public int GetPersonsCount() {
		
		if( persons != null ) {
			
			return persons.Count;
		}
		
		return 0;
	}

	/// <summary>
	/// Prints only the counts, for example {items=3, persons=NULL}.
	/// </summary>
	public override string ToString() {

		string toString = "{items=";

		if( items != null ) {

			toString += items.Count;

		} else {

			toString += "NULL";
		}

		toString += ", persons=";

		if( persons != null ) {
			
			toString += persons.Count;
			
		} else {
			
			toString += "NULL";
		}
		
		toString += "}";

		return toString;
	}
}
