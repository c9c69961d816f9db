using UnityEngine;
using System;

/// <summary>
/// Level record: texts, audio names, steps, score or time thresholds for the stars and the goals.
/// </summary>
[Serializable]
public class RecordLevel {

	public string			id;
	public string			visual;
	public string			pic;
	public string			video;

	public StringLocalized	txt_title;
	public StringLocalized	txt_intro;
	public StringLocalized	txt_finish;
	public StringLocalized	txt_fail;
	public string			audio_intro;
	public string			audio_finish;
	public string			audio_fail;

	public int				steps;
	public int				scoreGold;
	public int				scoreSilver;
	public int				scoreCooper;
	// time stars (seconds); 0 for a level without them
	public float			timeGold;
	public float			timeSilver;
	public float			timeCooper;
	public int				combs_count;
	public Match3Score		goalScore;
	public Match3Item.Type	person = Match3Item.Type.NONE;
}
