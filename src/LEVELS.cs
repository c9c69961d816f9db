/*
 * Holds the fixed table of fifty match-3 level records and the static lookups that every other
 * part of the game uses to read it. Each record ties an id to a visual name, a picture name,
 * localized intro, finish and fail texts with matching audio keys, a step limit, three score
 * values, a combs count and a goal map from item type to required count. Lookups by index, id or
 * visual name, and the next/previous queries, all scan the current `levels` array in listed order,
 * so that order is the play order. CutLevels swaps `levels` for a same-length copy that holds only
 * the first n records and null after them, keeping the full array in `levelsBuff` so RestoreLevels
 * can put it back; this is why the id-based lookups test for null. The free-level and last-level
 * queries combine array positions with counts and star values read from ACCOUNT.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LEVELS
/// Class-scripts for all game levels
/// </summary>
public class LEVELS
{
	/// <summary>
	/// These texts must be declared above `levels`: static field initializers run in declaration
	/// order, and the array initializer below reads them, so moving them after it would leave every
	/// record holding unset texts. Only the `ru` member is filled in any of them, and each one is
	/// reused by several records.
	/// </summary>
	private static StringLocalized txt_task1 = new StringLocalized{
		ru = "За указанное количество шагов\nсобери нужные овощи и фрукты\nв требуемых количествах"
	};
	/// <summary>
	/// Intro used only by scene-0-10, the last stage of the first group, whose goal is a single
	/// BOSS_PLANT rather than counts of ordinary items.
	/// </summary>
	private static StringLocalized txt_task1_boss = new StringLocalized{
		ru = "Выкопай Чудо-Тыкву!\nДля этого собирай вокруг неё\nдругие овощи и фрукты"
	};
	/// <summary>
	/// Used only by scene-1-1, whose one goal is a single FROG.
	/// </summary>
	private static StringLocalized txt_task2_1 = new StringLocalized{
		ru = "Прогони лягушку из огорода!\nДля этого собирай вокруг неё урожай, чтобы она испугалась и убежала"
	};
	/// <summary>
	/// Used only by scene-1-2, which combines one FROG with WATERMELON and STRAWBERRY counts.
	/// </summary>
	private static StringLocalized txt_task2_2 = new StringLocalized{
		ru = "Прогони лягушку из огорода и собери все требуемые овощи и фрукты за указанное количество шагов"
	};
	/// <summary>
	/// Shared by scene-1-3 through scene-1-9, whose goals all include several FROG items, mostly
	/// alongside produce counts.
	/// </summary>
	private static StringLocalized txt_task2_3 = new StringLocalized{
		ru = "Прогони из огорода лягушек\nи собери урожай за указанное количество шагов"
	};
	/// <summary>
	/// Used only by scene-1-10, whose goal is one BOSS_FROG.
	/// </summary>
	private static StringLocalized txt_task2_boss = new StringLocalized{
		ru = "Выгони Большую Жабу!\nСобирай вокруг жабы урожай, чтобы она испугалась и убежала"
	};
	/// <summary>
	/// Used only by scene-4-10, the final record of the table, whose goal is one BOSS_CAT.
	/// </summary>
	private static StringLocalized txt_task4_boss = new StringLocalized{
		ru = "Выгони Большую Гусеницу!\nЧтобы гусеница убежала собирай вокруг неё овощи и фрукты."
	};
	/// <summary>
	/// Shared by all ten scene-2 records; their goal maps contain only CRAFT counts, from 1 up to
	/// 8.
	/// </summary>
	private static StringLocalized txt_task3_1 = new StringLocalized{
		ru = "Найди и вынеси из огорода предметы, которые потерял Копатыч"
	};
	/// <summary>
	/// Shared by all ten scene-3 records, each of which asks for both CRAFT and FROG counts.
	/// </summary>
	private static StringLocalized txt_task3_2 = new StringLocalized{
		ru = "Прогони лягушек и вытащи предметы, забытые Копатычем на огороде"
	};
	/// <summary>
	/// Used by scene-4-1, 4-2, 4-4, 4-5 and 4-6, whose goals pair CATERPILLAR with FROG counts.
	/// </summary>
	private static StringLocalized txt_task4_1 = new StringLocalized{
		ru = "Прогони с огорода лягушек и гусениц, чтобы они не съели весь урожай!"
	};
	/// <summary>
	/// Used by scene-4-3 and scene-4-8, whose goal maps hold only a CATERPILLAR count.
	/// </summary>
	private static StringLocalized txt_task4_2 = new StringLocalized{
		ru = "Прогони с огорода прожорливых гусениц, чтобы они не съели весь урожай!"
	};
	/// <summary>
	/// Used by scene-4-7 and scene-4-9, which pair CATERPILLAR with STRAWBERRY counts.
	/// </summary>
	private static StringLocalized txt_task4_3 = new StringLocalized{
		ru = "Прогони с огорода гусениц и собери требуемые овощи и фрукты"
	};
	
	/// <summary>
	/// Finish text used only by scene-4-10.
	/// </summary>
	private static StringLocalized txt_win0 = new StringLocalized{
		ru = "Ты прекрасно справился с задачей! Молодец!"
	};
	/// <summary>
	/// Finish text for the first two groups and for scene-4-1, 4-2, 4-4, 4-5 and 4-6.
	/// </summary>
	private static StringLocalized txt_win1 = new StringLocalized{
		ru = "Ты собрал весь нужный урожай и прекрасно справился с задачей! Молодец!"
	};
	/// <summary>
	/// Finish text for the scene-2 group, matching its CRAFT-only goals.
	/// </summary>
	private static StringLocalized txt_win2 = new StringLocalized{
		ru = "Ты нашёл и отнес Копатычу все предметы, которые он потерял на огороде! Молодец!"
	};
	/// <summary>
	/// Finish text for the scene-3 group, matching its CRAFT plus FROG goals.
	/// </summary>
	private static StringLocalized txt_win3 = new StringLocalized{
		ru = "Лягушки разогнаны, а потерянные предметы найдены. Копатыч будет доволен! Молодец!"
	};
	/// <summary>
	/// Finish text for scene-4-3, 4-7, 4-8 and 4-9.
	/// </summary>
	private static StringLocalized txt_win4 = new StringLocalized{
		ru = "Ты прекрасно справился с работой и избавил огород от вредителей! Молодец!"
	};
	/// <summary>
	/// The single fail text; every record in the table points to it.
	/// </summary>
	private static StringLocalized txt_fail1 = new StringLocalized{
		ru = "Ты не справился с заданием... Попробуй ещё раз или воспользуйся дополнительными шагами..."
	};
	
	/// <summary>
	/// Full table saved by the first CutLevels call; it stays null until then and is never cleared,
	/// so every later cut copies from the full table and RestoreLevels can bring it back.
	/// </summary>
	private static RecordLevel[] levelsBuff = null;
	/// <summary>
	/// Current table: five groups of ten records with ids scene-G-N, G from 0 to 4 and N from 1 to
	/// 10. Array position, not id, decides the next and previous level, the free-level test and the
	/// last-level search. In every record scoreGold is above scoreSilver and scoreSilver is above
	/// scoreCooper. Records that leave out combs_count or person keep whatever default RecordLevel
	/// gives them; person is set only on scene-0-4.
	/// </summary>
	private static RecordLevel[] levels = new RecordLevel[] {
		new RecordLevel {
			// In each record, visual equals id and pic follows the same group-number pattern, and
			// each audio key is the name of the text field used for the same purpose. Changing a
			// text field without also changing its audio key would pair a text with the wrong
			// voice line.
			id = "scene-0-1",
			visual = "scene-0-1",
			pic = "pic-0-1",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 30, scoreSilver = 10, scoreCooper = 6, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.PUMPKIN,3}, {Match3Item.Type.WATERMELON,3}, {Match3Item.Type.STRAWBERRY,3}
			})
		},
		new RecordLevel {
			id = "scene-0-2",
			visual = "scene-0-2",
			pic = "pic-0-2",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 15, scoreGold = 50, scoreSilver = 40, scoreCooper = 10, combs_count = 2,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.PUMPKIN,5}, {Match3Item.Type.WATERMELON,5}, {Match3Item.Type.STRAWBERRY,5}
			})
		},
		new RecordLevel {
			id = "scene-0-3",
			visual = "scene-0-3",
			pic = "pic-0-3",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 50, scoreSilver = 40, scoreCooper = 10, combs_count = 4,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.WATERMELON,12}
			})
		},
		new RecordLevel {
			id = "scene-0-4",
			visual = "scene-0-4",
			pic = "pic-0-4",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 15, scoreGold = 60, scoreSilver = 40, scoreCooper = 20, combs_count = 4,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.WATERMELON,10}, {Match3Item.Type.STRAWBERRY,10}
			}),
			person = Match3Item.Type.BARASH
		},
		new RecordLevel {
			id = "scene-0-5",
			visual = "scene-0-5",
			pic = "pic-0-5",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 100, scoreSilver = 50, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.PUMPKIN,10}, {Match3Item.Type.WATERMELON,10}, {Match3Item.Type.STRAWBERRY,10}
			})
		},
		new RecordLevel {
			id = "scene-0-6",
			visual = "scene-0-6",
			pic = "pic-0-6",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 100, scoreSilver = 50, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.PUMPKIN,10}, {Match3Item.Type.WATERMELON,10}, {Match3Item.Type.STRAWBERRY,10}
			})
		},
		new RecordLevel {
			id = "scene-0-7",
			visual = "scene-0-7",
			pic = "pic-0-7",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 15, scoreGold = 90, scoreSilver = 50, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.SQUASH,10}, {Match3Item.Type.WATERMELON,10}, {Match3Item.Type.STRAWBERRY,10}
			})
		},
		new RecordLevel {
			id = "scene-0-8",
			visual = "scene-0-8",
			pic = "pic-0-8",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 100, scoreSilver = 50, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.LEAF,10}, {Match3Item.Type.WATERMELON,10}, {Match3Item.Type.STRAWBERRY,10}
			})
		},
		new RecordLevel {
			id = "scene-0-9",
			visual = "scene-0-9",
			pic = "pic-0-9",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 140, scoreSilver = 80, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.PUMPKIN,10}, {Match3Item.Type.WATERMELON,10}, {Match3Item.Type.STRAWBERRY,10}
			})
		},		
		new RecordLevel {
			id = "scene-0-10",
			visual = "scene-0-10",
			pic = "pic-0-10",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task1_boss, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task1_boss",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 125, scoreSilver = 75, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.BOSS_PLANT,1}
			})
		},

		new RecordLevel {
			id = "scene-1-1",
			visual = "scene-1-1",
			pic = "pic-1-1",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 5, scoreGold = 20, scoreSilver = 10, scoreCooper = 5, combs_count = 2,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,1}
			})
		},
		new RecordLevel {
			id = "scene-1-2",
			visual = "scene-1-2",
			pic = "pic-1-2",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_2, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_2",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 90, scoreSilver = 50, scoreCooper = 20, combs_count = 2,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,1}, {Match3Item.Type.WATERMELON,10},{Match3Item.Type.STRAWBERRY,10}
			})
		},
		new RecordLevel {
			id = "scene-1-3",
			visual = "scene-1-3",
			pic = "pic-1-3",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_3, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_3",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 90, scoreSilver = 50, scoreCooper = 20, combs_count = 2,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,6}, {Match3Item.Type.STRAWBERRY,10}, {Match3Item.Type.LEAF,10}
			})
		},
		new RecordLevel {
			id = "scene-1-4",
			visual = "scene-1-4",
			pic = "pic-1-4",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_3, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_3",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 15, scoreGold = 125, scoreSilver = 75, scoreCooper = 20, combs_count = 2,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,6}, {Match3Item.Type.EGGPLANT,25},{Match3Item.Type.WATERMELON,25}
			})
		},
		new RecordLevel {
			id = "scene-1-5",
			visual = "scene-1-5",
			pic = "pic-1-5",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_3, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_3",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 15, scoreGold = 150, scoreSilver = 100, scoreCooper = 20, combs_count = 2,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,6}, {Match3Item.Type.SQUASH,20}, {Match3Item.Type.WATERMELON,20}
			})
		},
		new RecordLevel {
			id = "scene-1-6",
			visual = "scene-1-6",
			pic = "pic-1-6",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_3, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_3",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 23, scoreGold = 200, scoreSilver = 100, scoreCooper = 20, combs_count = 2,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,6}, {Match3Item.Type.WATERMELON,20}, {Match3Item.Type.SQUASH,20}
			})
		},
		new RecordLevel {
			id = "scene-1-7",
			visual = "scene-1-7",
			pic = "pic-1-7",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_3, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_3",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 75, scoreSilver = 50, scoreCooper = 20, combs_count = 2,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,6}, {Match3Item.Type.WATERMELON,20}
			})
		},
		new RecordLevel {
			id = "scene-1-8",
			visual = "scene-1-8",
			pic = "pic-1-8",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_3, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_3",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 110, scoreSilver = 80, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,6}, {Match3Item.Type.SQUASH,20}
			})
		},
		new RecordLevel {
			id = "scene-1-9",
			visual = "scene-1-9",
			pic = "pic-1-9",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_3, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_3",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 100, scoreSilver = 75, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.FROG,7}
			})
		},
		new RecordLevel {
			id = "scene-1-10",
			visual = "scene-1-10",
			pic = "pic-1-10",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task2_boss, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task2_boss",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 150, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.BOSS_FROG,1}
			})
		},

		new RecordLevel {
			id = "scene-2-1",
			visual = "scene-2-1",
			pic = "pic-2-1",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 5, scoreGold = 25, scoreSilver = 15, scoreCooper = 10, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,1}
			})
		},
		new RecordLevel {
			id = "scene-2-2",
			visual = "scene-2-2",
			pic = "pic-2-2",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 50, scoreSilver = 30, scoreCooper = 10, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,3}
			})
		},
		new RecordLevel {
			id = "scene-2-3",
			visual = "scene-2-3",
			pic = "pic-2-3",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 5, scoreGold = 60, scoreSilver = 30, scoreCooper = 10, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,3}
			})
		},
		new RecordLevel {
			id = "scene-2-4",
			visual = "scene-2-4",
			pic = "pic-2-4",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 15, scoreGold = 125, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,3}
			})
		},
		new RecordLevel {
			id = "scene-2-5",
			visual = "scene-2-5",
			pic = "pic-2-5",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 30, scoreGold = 200, scoreSilver = 150, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}
			})
		},
		new RecordLevel {
			id = "scene-2-6",
			visual = "scene-2-6",
			pic = "pic-2-6",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 150, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}
			})
		},
		new RecordLevel {
			id = "scene-2-7",
			visual = "scene-2-7",
			pic = "pic-2-7",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 100, scoreSilver = 60, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,2}
			})
		},
		new RecordLevel {
			id = "scene-2-8",
			visual = "scene-2-8",
			pic = "pic-2-8",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 200, scoreSilver = 150, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}
			})
		},
		new RecordLevel {
			id = "scene-2-9",
			visual = "scene-2-9",
			pic = "pic-2-9",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 30, scoreGold = 250, scoreSilver = 150, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,5}
			})
		},
		new RecordLevel {
			id = "scene-2-10",
			visual = "scene-2-10",
			pic = "pic-2-10",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_1, 
			txt_finish = txt_win2, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_1",
			audio_finish = "txt_win2",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 250, scoreSilver = 200, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,8}
			})
		},

		new RecordLevel {
			id = "scene-3-1",
			visual = "scene-3-1",
			pic = "pic-3-1",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 15, scoreGold = 125, scoreSilver = 90, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,2}, {Match3Item.Type.FROG,4}
			})
		},
		new RecordLevel {
			id = "scene-3-2",
			visual = "scene-3-2",
			pic = "pic-3-2",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 150, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,2}, {Match3Item.Type.FROG,4}
			})
		},
		new RecordLevel {
			id = "scene-3-3",
			visual = "scene-3-3",
			pic = "pic-3-3",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 150, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}, {Match3Item.Type.FROG,4}
			})
		},
		new RecordLevel {
			id = "scene-3-4",
			visual = "scene-3-4",
			pic = "pic-3-4",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 230, scoreSilver = 150, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}, {Match3Item.Type.FROG,6}
			})
		},
		new RecordLevel {
			id = "scene-3-5",
			visual = "scene-3-5",
			pic = "pic-3-5",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 30, scoreGold = 250, scoreSilver = 150, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}, {Match3Item.Type.FROG,4}
			})
		},
		new RecordLevel {
			id = "scene-3-6",
			visual = "scene-3-6",
			pic = "pic-3-6",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 150, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}, {Match3Item.Type.FROG,4}
			})
		},
		new RecordLevel {
			id = "scene-3-7",
			visual = "scene-3-7",
			pic = "pic-3-7",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 150, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}, {Match3Item.Type.FROG,4}
			})
		},
		new RecordLevel {
			id = "scene-3-8",
			visual = "scene-3-8",
			pic = "pic-3-8",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 200, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,2}, {Match3Item.Type.FROG,6}
			})
		},
		new RecordLevel {
			id = "scene-3-9",
			visual = "scene-3-9",
			pic = "pic-3-9",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 200, scoreSilver = 100, scoreCooper = 20, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}, {Match3Item.Type.FROG,6}
			})
		},
		new RecordLevel {
			id = "scene-3-10",
			visual = "scene-3-10",
			pic = "pic-3-10",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task3_2, 
			txt_finish = txt_win3, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task3_2",
			audio_finish = "txt_win3",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 200, scoreSilver = 100, scoreCooper = 20, combs_count = 2, 
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CRAFT,4}, {Match3Item.Type.FROG,6}
			})
		},

		new RecordLevel {
			id = "scene-4-1",
			visual = "scene-4-1",
			pic = "pic-4-1",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 75, scoreSilver = 50, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,2}, {Match3Item.Type.FROG,4}
			})
		},
		new RecordLevel {
			id = "scene-4-2",
			visual = "scene-4-2",
			pic = "pic-4-2",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 15, scoreGold = 80, scoreSilver = 50, scoreCooper = 20, combs_count = 1,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,4}, {Match3Item.Type.FROG,2}
			})
		},
		new RecordLevel {
			id = "scene-4-3",
			visual = "scene-4-3",
			pic = "pic-4-3",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_2, 
			txt_finish = txt_win4, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_2",
			audio_finish = "txt_win4",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 145, scoreSilver = 75, scoreCooper = 20, combs_count = 1,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,5}
			})
		},
		new RecordLevel {
			id = "scene-4-4",
			visual = "scene-4-4",
			pic = "pic-4-4",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 20, scoreGold = 75, scoreSilver = 50, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,4}, {Match3Item.Type.FROG,2}
			})
		},
		new RecordLevel {
			id = "scene-4-5",
			visual = "scene-4-5",
			pic = "pic-4-5",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 10, scoreGold = 75, scoreSilver = 50, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,2}, {Match3Item.Type.FROG,1}
			})
		},
		new RecordLevel {
			id = "scene-4-6",
			visual = "scene-4-6",
			pic = "pic-4-6",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_1, 
			txt_finish = txt_win1, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_1",
			audio_finish = "txt_win1",
			audio_fail = "txt_fail1",
			steps = 17, scoreGold = 150, scoreSilver = 75, scoreCooper = 20, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,4}, {Match3Item.Type.FROG,4}
			})
		},
		new RecordLevel {
			id = "scene-4-7",
			visual = "scene-4-7",
			pic = "pic-4-7",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_3, 
			txt_finish = txt_win4, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_3",
			audio_finish = "txt_win4",
			audio_fail = "txt_fail1",
			steps = 17, scoreGold = 150, scoreSilver = 75, scoreCooper = 25, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,4}, {Match3Item.Type.STRAWBERRY,2}
			})
		},
		new RecordLevel {
			id = "scene-4-8",
			visual = "scene-4-8",
			pic = "pic-4-8",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_2, 
			txt_finish = txt_win4, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_2",
			audio_finish = "txt_win4",
			audio_fail = "txt_fail1",
			steps = 25, scoreGold = 150, scoreSilver = 75, scoreCooper = 25, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,6}
			})
		},
		new RecordLevel {
			id = "scene-4-9",
			visual = "scene-4-9",
			pic = "pic-4-9",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_3, 
			txt_finish = txt_win4, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_3",
			audio_finish = "txt_win4",
			audio_fail = "txt_fail1",
			steps = 17, scoreGold = 150, scoreSilver = 75, scoreCooper = 25, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.CATERPILLAR,4}, {Match3Item.Type.STRAWBERRY,4}
			})
		},
		new RecordLevel {
			id = "scene-4-10",
			visual = "scene-4-10",
			pic = "pic-4-10",
			txt_title = new StringLocalized{ ru="ОГОРОД" }, 
			txt_intro = txt_task4_boss, 
			txt_finish = txt_win0, 
			txt_fail = txt_fail1, 
			audio_intro = "txt_task4_boss",
			audio_finish = "txt_win0",
			audio_fail = "txt_fail1",
			steps = 30, scoreGold = 200, scoreSilver = 100, scoreCooper = 25, combs_count = 3,
			goalScore = new Match3Score(new Dictionary<Match3Item.Type,int>{
				{Match3Item.Type.BOSS_CAT,1}
			})
		}
	};
	
	/// <summary>
	/// Returns the array itself, not a copy, so after CutLevels the caller sees the null tail and
	/// any write to an element changes the shared table.
	/// </summary>
	public static RecordLevel[] GetLevels() {
		return levels;
	}
	/// <summary>
	/// Only the upper bound is tested: an n at or past the array length gives null. After a cut, an
	/// index inside the array but past the kept records also gives null, because that slot holds
	/// null.
	/// </summary>
	public static RecordLevel GetLevel(int n) {
		if(n < levels.Length) {
			return levels[n];
		}
		return null;
	}
	/// <summary>
	/// Linear scan in table order, returning the first record whose id matches; null slots from a
	/// cut are skipped, so a cut-off id gives null just like an unknown one.
	/// </summary>
	public static RecordLevel GetLevel(string level_id) {
		foreach(var l in levels) {
			if(l != null && l.id == level_id) {
				return l;
			}
		}
		return null;
	}
	/// <summary>
	/// The loop stops one short of the end, so the last slot's id never matches and levels[a+1] is
	/// always inside the array. For example, scene-0-10 at index 9 yields scene-1-1 at index 10,
	/// crossing into the next group. After a cut, the last kept record's successor is a null slot,
	/// so the result is null.
	/// </summary>
	public static RecordLevel GetNextLevel(string level_id) {
		for(int a = 0; a < levels.Length-1; a++) {
			if(levels[a] != null && levels[a].id == level_id) {
				return levels[a+1];
			}
		}
		return null;
	}
	/// <summary>
	/// Starts at index 1 so levels[a-1] is always inside the array; the first record, scene-0-1,
	/// has no predecessor and gives null, as do unknown ids.
	/// </summary>
	public static RecordLevel GetPreviousLevel(string level_id) {
		for(int a = 1; a < levels.Length; a++) {
			if(levels[a] != null && levels[a].id == level_id) {
				return levels[a-1];
			}
		}
		return null;
	}
	/// <summary>
	/// Gives the array position of the id, or -1 when no kept record has it; the free-level test
	/// relies on this position.
	/// </summary>
	public static int GetLevelIndex(string level_id) {
		for(int a = 0; a < levels.Length; a++) {
			if(levels[a] != null && levels[a].id == level_id) {
				return a;
			}
		}
		return -1;
	}
	/// <summary>
	/// Same scan as the id lookup but compared on visual; since visual equals id in every record
	/// here, both lookups currently find the same record.
	/// </summary>
	public static RecordLevel GetLevelByVisual(string visual) {
		foreach(var l in levels) {
			if(l != null && l.visual == visual) {
				return l;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Scans pairs of neighbouring records using ACCOUNT.GetStars. It returns the first index whose
	/// record has no stars while the record before it has some, or the final filled index when that
	/// record has stars itself. For example, with stars on indexes 0 to 2 and none on 3, it returns
	/// 3. With stars on all fifty, it returns 49. With the table cut to 20 records and all of them
	/// starred, it returns 19.
	/// </summary>
	public static int GetLastLevelIndex() {
		for(int a = 1; a < levels.Length; a++) {
			// A null slot left by CutLevels is skipped; the last stage before the cut counts as the
			// last one.
			if(levels[a] != null) {
				// Read once and reused by both tests below. levels[a-1] is not null-checked, but a
				// null slot is only ever followed by more null slots, so a non-null levels[a]
				// always has a non-null predecessor.
				int s = ACCOUNT.GetStars(levels[a].id);
				// The first test finds the boundary between starred and unstarred records. The
				// second only fires on the final filled slot: at the end of the array or just
				// before a null tail. The `a == levels.Length-1` test is checked first so
				// levels[a+1] is never read past the end.
				if(ACCOUNT.GetStars(levels[a-1].id) > 0 && s < 1) {
					return a;
				} else if((a == levels.Length-1 || levels[a+1] == null) && s > 0) {
					return a;
				}
			}
		}
		// Reached when no boundary or starred final slot is found, for example when no record has
		// stars, or when the only filled slot is index 0.
		return 0;
	}
	
	/// <summary>
	/// Reports the array length, which a cut does not shrink; the null slots are counted too, so
	/// this stays 50 after CutLevels.
	/// </summary>
	public static int GetLevelsCount() {
		return levels.Length;
	}
	
	/// <summary>
	/// Cuts to the last entry of ACCOUNT.FREE_LEVELS_COUNTS, so ACCOUNT.FREE_LEVELS_COUNTS must
	/// have at least one entry when this is called.
	/// </summary>
	public static void CutLevels() {
		int n = ACCOUNT.FREE_LEVELS_COUNTS[ACCOUNT.FREE_LEVELS_COUNTS.Length-1];
		CutLevels(n);
	}
	/// <summary>
	/// Both tables have the same length, so the test compares n with the full count: an n of 50 or
	/// more changes nothing and leaves any earlier cut in place. For example, n = 20 keeps indexes
	/// 0 to 19 and sets 20 to 49 to null. An n of 0 or less leaves every slot null.
	/// </summary>
	public static void CutLevels(int n) {
		if(n < levels.Length) {
			// Saved only on the first cut, so a cut is always taken from the full table.
			// CutLevels(20) followed by CutLevels(30) yields 30 records, not 20.
			if(levelsBuff == null) {
				levelsBuff = levels;
			}
			// A new array is built instead of nulling slots in place, because the old array is the
			// one kept in levelsBuff and must stay whole.
			levels = new RecordLevel[levelsBuff.Length];
			for(int a = 0; a < n; a++) {
				levels[a] = levelsBuff[a];
			}
		}
	}
	/// <summary>
	/// Does nothing if no cut has happened. levelsBuff is kept afterwards, so a later cut still
	/// copies from the same full array.
	/// </summary>
	public static void RestoreLevels() {
		if(levelsBuff != null) {
			levels = levelsBuff;
		}
	}
	
	/// <summary>
	/// Converts the id to its current array position and applies the index test below.
	/// </summary>
	public static bool IsFreeLevel(string id) {
		int index = GetLevelIndex(id);
		return IsFreeLevel(index);
	}
	/// <summary>
	/// A position counts as free when some threshold n in ACCOUNT.FREE_LEVELS_COUNTS satisfies both
	/// checks: the value of ACCOUNT.GetLevelsUnlocked() is at least n, and the one-based position
	/// index+1 is at most n. For example, with thresholds {10, 20}, an unlocked value of 20 and
	/// index 15, the second threshold gives 16 &lt;= 20, so the position is free. With the same
	/// thresholds and an unlocked value of 12, the check fails, because 16 is above 10 and 12 is
	/// below 20.
	/// </summary>
	public static bool IsFreeLevel(int index) {
		for(int a = 0; a < ACCOUNT.FREE_LEVELS_COUNTS.Length; a++) {
			int n = ACCOUNT.FREE_LEVELS_COUNTS[a];
			if(ACCOUNT.GetLevelsUnlocked() >= n && index+1 <= n) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the person field of the record found by id; only scene-0-4 sets it, to BARASH. Other
	/// records give RecordLevel's default. An unknown or cut-off id gives NONE.
	/// </summary>
	public static Match3Item.Type GetLevelPersonAward(string level_id) {
		RecordLevel level = GetLevel(level_id);
		if(level != null) {
			return level.person;
		}
		return Match3Item.Type.NONE;
	}
}
