/*
 * Holds the game's English and Russian UI strings and looks them up by key. A built-in table is
 * built when the single instance is created. The constructor passes that table and a file name to
 * XMLStoreClass.LoadAndSave. When LoadAndSave returns an array, the loaded entries become the
 * primary table and the built-in ones are kept as a second table. getStringLoc creates the
 * instance on first use, searches the primary table and then the built-in one, and otherwise falls
 * back to an entry whose three fields all equal the requested key.
 */
using UnityEngine;
using System;

[Serializable]
public class RecordLocalization : XMLStoreClass {

	/// <summary>
	/// Shared Russian descriptions for the hero -about entries below. str_pers1 is used by the
	/// three characters that also have a home entry (KROSH, NUSHA, EZHIK), and str_pers2 by the
	/// other six.
	/// </summary>
	const string str_pers1 = "Может появиться из золотого подарка или из домика";
	const string str_pers2 = "Может появиться из золотого подарка или при сборе комбинации предметов";

	/// <summary>
	/// Built-in table kept as a second lookup source. It stays null unless LoadAndSave returned an
	/// array, and getStringLoc then searches it only for keys the loaded table lacks.
	/// </summary>
	StringLocalized[] strsHardcoded;
	/// <summary>
	/// Built-in entries, evaluated when the instance is constructed. Enum values concatenate by
	/// name, so RecordChest.Type.COOPER gives the key chest-COOPER-about, and
	/// Match3Item.Type.KROSH.ToString() + "-about" gives KROSH-about. Balance numbers are baked
	/// into the text at that moment, so later balance changes don't reach these strings; with ht1 =
	/// 7200 the Ezhik home reads Once in 2 hours. The keys missed and sec each appear twice, and
	/// lookup stops at the first match, so the later entry is reachable only through its en text
	/// (You missed, seconds).
	/// </summary>
	StringLocalized[] strs = new StringLocalized[] {
		
		
		
		// strs 
		new StringLocalized () { key = "time", en = "time", ru = "время" },
		new StringLocalized () { key = "mistakes", en = "mistakes", ru = "ошибки" },
		new StringLocalized () { key = "missed", en = "missed", ru = "пропущено" },
		new StringLocalized () { key = "injuries", en = "injuries", ru = "ушибы" },
		new StringLocalized () { key = "overtake", en = "overtake", ru = "отрыв" },
		new StringLocalized () { key = "hour", en = "h.", ru = "ч." },
		new StringLocalized () { key = "min", en = "min", ru = "мин" },
		new StringLocalized () { key = "sec", en = "sec", ru = "сек" },
		new StringLocalized () { key = "no", en = "no", ru = "нет" },
		new StringLocalized () { key = "score", en = "score", ru = "баллы" },

		// notifications
		new StringLocalized () { key = "notify-life-title", en = "Life restored!", ru = "Силы восстановлены!" },
		new StringLocalized () { key = "notify-life-info", en = "You are full of forces and can continue game!", ru = "Теперь ты полон сил и можешь продолжить игру!" },

		new StringLocalized () { key = "notify-chest-title", en = "New gift is available!", ru = "Доступен новый подарок!" },
		new StringLocalized () { key = "notify-chest-info", en = "Come into the game and get the free gift!", ru = "Скорее зайди в игру и получи бесплатный подарок от Копатыча!" },

		new StringLocalized () { key = "notify-krosh-title", en = "Krosh wants to play!", ru = "Появился Крош!" },
		new StringLocalized () { key = "notify-krosh-info", en = "Krosh go out of home and wants to play with you!", ru = "В домике появился Крош и хочет поиграть с тобой!" },

		new StringLocalized () { key = "notify-nusha-title", en = "Nusha wants to play!", ru = "Появилась Нюша!" },
		new StringLocalized () { key = "notify-nusha-info", en = "Nusha go out of home and wants to play with you!", ru = "В домике появилась Нюша и хочет поиграть с тобой!" },

		new StringLocalized () { key = "notify-ezhik-title", en = "Ezhik wants to play!", ru = "Появился Ёжик!" },
		new StringLocalized () { key = "notify-ezhik-info", en = "Ezhik go out of home and wants to play with you!", ru = "В домике появился Ёжик и хочет поиграть с тобой!" },

		// control weapon
		new StringLocalized () { key = "harvest", en = "harvest", ru = "собрать" },
		new StringLocalized () { key = "kill", en = "kick off", ru = "прогнать" },
		new StringLocalized () { key = "craft", en = "pull", ru = "вытащить" },

		// names
		new StringLocalized () { key = Match3Item.Type.KROSH.ToString(), 	en = "Rabbit", 		ru = "Крош" },
		new StringLocalized () { key = Match3Item.Type.EZHIK.ToString(), 	en = "Hedgehog", 	ru = "Ёжик" },
		new StringLocalized () { key = Match3Item.Type.NUSHA.ToString(), 	en = "Piggy", 		ru = "Нюша" },
		new StringLocalized () { key = Match3Item.Type.BARASH.ToString(), 	en = "Baa-lamb", 	ru = "Бараш" },
		new StringLocalized () { key = Match3Item.Type.LOS.ToString(), 		en = "Elk", 		ru = "Лосяш" },
		new StringLocalized () { key = Match3Item.Type.KAR.ToString(), 		en = "Corbie", 		ru = "Каркарыч" },
		new StringLocalized () { key = Match3Item.Type.SOVA.ToString(), 	en = "Owl", 		ru = "Совунья" },
		new StringLocalized () { key = Match3Item.Type.PIN.ToString(), 		en = "Penguin", 	ru = "Пин" },
		new StringLocalized () { key = Match3Item.Type.BIBI.ToString(), 	en = "Bibi", 		ru = "Биби" },
		
		// chests (strings any)
		new StringLocalized () { key = "chest-" + RecordChest.Type.COOPER + "-about", 
			en = "Simple Gift.\nContains candies (1-" + BALLANCE.GetBallance().cc.ingame + ")", 
			ru = "ОБЫЧНЫЙ ПОДАРОК\nСодержит некоторое количество конфет\n(1 - " + BALLANCE.GetBallance().cc.ingame + " шт)" 
		},
		new StringLocalized () { key = "chest-" + RecordChest.Type.SILVER + "-about", 
			en = "Silver Gift.\nContains candies (1-" + BALLANCE.GetBallance().cs.ingame + ")\nor cubes (1-" + BALLANCE.GetBallance().cs.special + ")", 
			ru = "СЕРЕБРЯНЫЙ ПОДАРОК\nСодержит некоторое количество конфет\n(1 - " + BALLANCE.GetBallance().cs.ingame + " шт)\nили кубиков (1 - " + BALLANCE.GetBallance().cs.special + " шт)" 
		},
		new StringLocalized () { key = "chest-" + RecordChest.Type.GOLDEN + "-about", 
			en = "Golden Gift.\nContains one of Kikoriki", 
			ru = "ЗОЛОТОЙ ПОДАРОК\nСодержит кого-то одного из Смешариков" 
		},

		// chests (info close)
		new StringLocalized () { key = "chest-" + RecordChest.Type.EZHIK + "-closed", 
			en = "Ezhik Home.\nTo open this home you should collect " + BALLANCE.GetBallance().hb1.ToString() + " cubes", 
			ru = "ДОМИК ЁЖИКА.\nЧтобы открыть домик,\nтебе надо собрать " + BALLANCE.GetBallance().hb1.ToString() + " кубиков" 
		},
		new StringLocalized () { key = "chest-" + RecordChest.Type.NUSHA + "-closed", 
			en = "Nusha Home.\nTo open this home you should collect " + BALLANCE.GetBallance().hb2.ToString() + " cubes", 
			ru = "ДОМИК НЮШИ.\nЧтобы открыть домик,\nтебе надо собрать " + BALLANCE.GetBallance().hb2.ToString() + " кубиков" 
		},
		new StringLocalized () { key = "chest-" + RecordChest.Type.KROSH + "-closed", 
			en = "Krosh Home.\nTo open this home you should collect " + BALLANCE.GetBallance().hb3.ToString() + " cubes", 
			ru = "ДОМИК КРОША.\nЧтобы открыть домик,\nтебе надо собрать " + BALLANCE.GetBallance().hb3.ToString() + " кубиков" 
		},

		// chests (info open)
		new StringLocalized () { key = "chest-" + RecordChest.Type.EZHIK + "-about", 
			en = "Ezhik Home.\nOnce in " + BALLANCE.GetBallance().ht1 / 3600 + " hours\nEzhik go out and you can invite him to the squad", 
			ru = "ДОМИК ЁЖИКА.\nРаз в " + BALLANCE.GetBallance().ht1 / 3600 + " часов\nтут появляется Ёжик,\nкоторого можно пригласить\nв команду" 
		},
		new StringLocalized () { key = "chest-" + RecordChest.Type.NUSHA + "-about", 
			en = "Nusha Home.\nOnce in " + BALLANCE.GetBallance().ht2 / 3600 + " hours\nNusha go out and you can invite him to the squad", 
			ru = "ДОМИК НЮШИ.\nРаз в " + BALLANCE.GetBallance().ht2 / 3600 + " часов\nздесь появляется Нюша,\nкоторую можно пригласить\nв команду" 
		},
		new StringLocalized () { key = "chest-" + RecordChest.Type.KROSH + "-about", 
			en = "Krosh Home.\nOnce in " + BALLANCE.GetBallance().ht3 / 3600 + " hours\nKrosh go out and you can invite him to the squad", 
			ru = "ДОМИК КРОША.\nРаз в " + BALLANCE.GetBallance().ht3 / 3600 + " часов\nотсюда выходит Крош,\nкоторого можно пригласить\nв команду" 
		},

		// hero in chest
		new StringLocalized () { key = Match3Item.Type.KROSH.ToString() + "-about", 
			en = "---", 
			ru = str_pers1
		},
		new StringLocalized () { key = Match3Item.Type.NUSHA.ToString() + "-about", 
			en = "---", 
			ru = str_pers1
		},
		new StringLocalized () { key = Match3Item.Type.EZHIK.ToString() + "-about", 
			en = "---", 
			ru = str_pers1
		},
		new StringLocalized () { key = Match3Item.Type.BARASH.ToString() + "-about", 
			en = "---", 
			ru = str_pers2
		},
		new StringLocalized () { key = Match3Item.Type.PIN.ToString() + "-about", 
			en = "---", 
			ru = str_pers2
		},
		new StringLocalized () { key = Match3Item.Type.KAR.ToString() + "-about", 
			en = "---", 
			ru = str_pers2
		},
		new StringLocalized () { key = Match3Item.Type.LOS.ToString() + "-about", 
			en = "---", 
			ru = str_pers2
		},
		new StringLocalized () { key = Match3Item.Type.SOVA.ToString() + "-about", 
			en = "---", 
			ru = str_pers2
		},
		new StringLocalized () { key = Match3Item.Type.BIBI.ToString() + "-about", 
			en = "---", 
			ru = str_pers2
		},

		// home wherein wait
		new StringLocalized () { key = "home-will-open", en = "will go out in", ru = "появится через" },		

		// dialogs
		new StringLocalized () { key = "parent-control", en = "PARENTAL CONTROL", ru = "РОДИТЕЛЬСКИЙ КОНТРОЛЬ" },
		new StringLocalized () { key = "ads-agree", en = "I AGREE TO CONTINUE GAME WITH ADS", ru = "Я СОГЛАСЕН ПРОДОЛЖИТЬ ИГРУ С РЕКЛАМОЙ\nИ НЕОГРАНИЧЕННЫМ ДОСТУПОМ В ИНТЕРНЕТ" },
		new StringLocalized () { key = "other-games", en = "ABOUT OTHER GAMES", ru = "УЗНАТЬ ПРО ДРУГИЕ ИГРЫ" },
		new StringLocalized () { key = "no-energy", 
			en = "NOT ENOUGHT\nENERGY!", 
			ru = "НЕ ХВАТАЕТ\nЭНЕРГИИ!" },
		new StringLocalized () { key = "no-time", 
			en = "TIME\nIS OVER!", 
			ru = "ВРЕМЯ\nЗАКОНЧИЛОСЬ!" },
		new StringLocalized () { key = "no-steps", 
			en = "STEPS\nIS OVER!", 
			ru = "ХОДЫ\nКОНЧИЛИСЬ!" },
		new StringLocalized () { key = "buy-level", en = "OPEN LEVEL\nFOR COINS", ru = "ОТКРЫТЬ УРОВЕНЬ\nЗА МОНЕТЫ" },
		new StringLocalized () { key = "no-money", en = "Not enought money!", ru = "Не хватает денег!" },
		new StringLocalized () { key = "buy", en = "buy", ru = "купи" },
		new StringLocalized () { key = "sec", en = "seconds", ru = "секунд" },
		new StringLocalized () { key = "steps", en = "steps", ru = "ходов" },
		new StringLocalized () { key = "at", en = "at", ru = "через" },
		new StringLocalized () { key = "nomoney", 
			en = "NOT ENOUGHT\nMONEY?", 
			ru = "НЕ ХВАТАЕТ\nФАНТИКОВ!" },
		new StringLocalized () { key = "buy-chest-submitt", en = "OPEN NOW\nFOR", ru = "ОТКРЫТЬ\nСЕЙЧАС ЗА" },
		new StringLocalized () { key = "buymoney", en = "BUY COINS", ru = "КУПИТЬ МОНЕТЫ" },
		new StringLocalized () { key = "congratulation", 
			en = "CONGRATULATION!", 
			ru = "ПОЗДРАВЛЯЕМ!" },
		new StringLocalized () { key = "loading", en = "LOADING...", ru = "ЗАГРУЗКА..." },
		new StringLocalized () { key = "info-additional", en = "You can buy\nadditional:", ru = "Вы можете купить\nдополнительно:" },
		new StringLocalized () { key = "info-openlevel", en = "Cost for\nunlock level:", ru = "Стоимость\nразблокирования:" },
		new StringLocalized () { key = "missed", en = "You missed", ru = "Вам не хватает" },
		new StringLocalized () { key = "coins", en = "coins", ru = "монет" },

		// quest default
		new StringLocalized () { key = "task-default",
			en = "You have to find all letters and pick up the spell in\n % ",
			ru = "Необходимо найти все буквы,\nа затем в течение\n % \nподобрать заклинание."},
	};

	/// <summary>
	/// Field initializers have already filled strs, so the built-in table is what gets passed in.
	/// Only a non-null result swaps the tables; on null, strs stays the built-in table and
	/// strsHardcoded stays null.
	/// </summary>
	public RecordLocalization() {
		// The cast expects a StringLocalized array or null; any other returned type throws
		// InvalidCastException.
		StringLocalized[] loaded = (StringLocalized[])XMLStoreClass.LoadAndSave(strs, FileName());
		if ( loaded != null ) {
			// The built-in copy is saved before strs is replaced, so keys absent from the loaded
			// table still resolve.
			strsHardcoded = strs;
			strs = loaded;
		}
	}

	
	// singleton
	static 		RecordLocalization 		record = null;
	/// <summary>
	/// Name of the XML file handed to LoadAndSave together with the table.
	/// </summary>
	string FileName() {
		return "0-localizations.xml";
	}
	/// <summary>
	/// Returns the entry for strKey, creating the shared instance first if needed, so the first
	/// call also triggers the load. A match on either key or en counts, so English text works as
	/// well as a key: getStringLoc("time") matches on both. It never returns null; an unknown key
	/// such as foo yields an entry with key, en and ru all set to foo.
	/// </summary>
	public static StringLocalized getStringLoc(string strKey) {
		if (record == null) { record = new RecordLocalization(); }
		if (record.strs != null) {
			// The primary table is searched first, so a loaded entry overrides a built-in entry
			// with the same key. Within a table, the first match in array order wins.
			foreach(StringLocalized str in record.strs) {
				if (str.key == strKey || str.en == strKey) { return str; }
			}
		}
		// Reached only when the primary table had no match. It is non-null only after a loaded
		// table replaced the built-in one.
		if (record.strsHardcoded != null)
		{
			foreach (StringLocalized str in record.strsHardcoded)
			{
				if (str.key == strKey || str.en == strKey) { return str; }
			}
		}
		// Built fresh on each miss and stored in neither table, so repeated misses allocate new
		// objects, and whichever language field is read gives the key back.
		return new StringLocalized() { key=strKey, en=strKey, ru=strKey };
	}
}
