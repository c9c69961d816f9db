using UnityEngine;
using System;

/// <summary>
/// The balance as the data server sends it (see BALLANCE for each field's use); times in seconds.
/// </summary>
[Serializable]
public class RecordData {

	public Money	la;			// level award
	public Money	cc;			// cooper chest content max
	public Money	cs;			// silver chest content max
	public float	rv_delay;	// rewarded video
	public float	rv_cmin;
	public float	rv_cmax;
	public int[]	rv_chs;		// chest weights
	public int[]	adncs;		// ad net weights
	public int		lrc;		// life cost
	public int		lrt;		// life restore time
	public int		ctc;		// chest times
	public int		cts;
	public int		ctg;
	public int		cc1;		// chest costs
	public int		cc2;
	public int		cc3;
	public int		ht1;		// home times
	public int		ht2;
	public int		ht3;
	public int		hb1;		// home purchase costs
	public int		hb2;
	public int		hb3;
	public int		ho1;		// home open costs
	public int		ho2;
	public int		ho3;
	public int		scnt;		// extra steps count
	public int		scst;		// extra steps cost
}
