/*
 * Translates UI keys into the text of the chosen language through a string extension method.
 * SetLocale stores one of four fixed languages and raises OnUpdate so listeners can refresh their
 * text. Localize reads the dictionary for the current language and returns the key itself when it
 * has no entry. The key set covers UI labels, prompts and achievement titles and descriptions, and
 * each language table uses the same keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public static class LocalizatorExtantion
{
	/// <summary>
	/// The English table is also used for every language other than Russian, Korean and Japanese.
	/// Its keys must match the caller's string exactly, because lookups use the default
	/// case-sensitive comparer. For example, "0_TILE_cephalopod_ink" and "1_TITLE_fall_into" must
	/// be passed exactly as written.
	/// </summary>
	private static Dictionary<string, string> _engDictionary = new Dictionary<string, string>
	{
		{ "SCORE", "SCORE" },
		{ "RECORD", "HIGH SCORE" },
		{ "ENEMY_TURN", "ENEMY TURN" },
		{ "SHOW_SWIM", "CHOOSE SAILING DESTINATION" },
		{ "SHOW_SHOOT", "SELECT A TARGET" },
		{ "YOU_AGREED_TO_FINISH_HISTORY_Q", "ARE YOU SURE YOU WANT TO END THE STORY?" },
		{ "YES", "YES" },
		{ "NO", "NO" },
		{ "RECORDS", "HIGH SCORES" },
		{ "ITEMS", "ITEMS" },
		{ "PLAY_GAME", "BEGIN STORY" },
		{ "COMBO_VAL", "COMBO" },
		{ "GAME_OVER", "YOUR STORY IS OVER " },
		{ "0_TILE_cephalopod_ink", "Octopus ink" },
		{ "0_DESCR_cephalopod_ink", "Hit the octopus for the first time " },
		{ "1_TITLE_fall_into", "Fall" },
		{ "1_DESC_fall_into", "Score more than 200 points in total" },
		{ "2_TITLE_hunt_campaigner", "Champion Hunter" },
		{ "2_DESC_hunt_campaigner", "Score more than 1000 points in total" },
		{ "3_TILE_father_luck", "Father’s Luck" },
		{ "3_DESCR_father_luck", "Score 100 points within a single game" },
		{ "4_TITLE_officer_child", "Officer’s Child" },
		{ "4_DESC_officer_child", "Deal damage to the tentacle within 3 consecutive turns" },
		{ "5_TITLE_true_faith", "True Loyalty" },
		{ "5_DESC_true_faith", "Die 100 times" },
		{ "6_TITLE_nightmare_diver", "Nightmare Diver" },
		{ "6_DESC_nightmare_diver", "Purchase in Play Store" },
		{ "HARUNA", "HARUNA" },
		{ "ACHIEVEMENTS", "ACHIEVEMENTS" },
		{ "EQUIP", "EQUIP" },
		{ "UNEQUIP", "UNEQUIP" }
	};
	/// <summary>
	/// Russian table, with the same keys as the English table.
	/// </summary>
	private static Dictionary<string, string> _rusDictionary = new Dictionary<string, string>
	{
		{ "SCORE", "ОЧКИ" },
		{ "RECORD", "РЕКОРД" },
		{ "ENEMY_TURN", "ХОД МОНСТРА" },
		{ "SHOW_SWIM", "УКАЖИТЕ КУДА ПЛЫТЬ" },
		{ "SHOW_SHOOT", "УКАЖИТЕ КУДА СТРЕЛЯТЬ" },
		{ "YOU_AGREED_TO_FINISH_HISTORY_Q", "ВЫ УВЕРЕНЫ, ЧТО ХОТИТЕ ЗАКОНЧИТЬ ИСТОРИЮ?" },
		{ "YES", "ДА" },
		{ "NO", "НЕТ" },
		{ "RECORDS", "РЕКОРДЫ" },
		{ "ITEMS", "ВЕЩИ" },
		{ "PLAY_GAME", "НАЧАТЬ ИСТОРИЮ" },
		{ "COMBO_VAL", "КОМБО" },
		{ "GAME_OVER", "ВАША ИСТОРИЯ ЗАКОНЧИЛАСЬ" },
		{ "0_TILE_cephalopod_ink", "Чернила осьминога" },
		{ "0_DESCR_cephalopod_ink", "Первый раз попасть в осьминога" },
		{ "1_TITLE_fall_into", "Падение" },
		{ "1_DESC_fall_into", "Набрать общее количество очков больше 200" },
		{ "2_TITLE_hunt_campaigner", "Ветеран охотник" },
		{ "2_DESC_hunt_campaigner", "Набрать общее количество очков больше 1000" },
		{ "3_TILE_father_luck", "Удача отца" },
		{ "3_DESCR_father_luck", "За одну игру набрать больше 100 очков" },
		{ "4_TITLE_officer_child", "Дитя офицера" },
		{ "4_DESC_officer_child", "3 раза подряд в течении 3 ходов ранить щупальцу" },
		{ "5_TITLE_true_faith", "Истинная верность" },
		{ "5_DESC_true_faith", "100 смертей в игре" },
		{ "6_TITLE_nightmare_diver", "Исследователь кошмара" },
		{ "6_DESC_nightmare_diver", "Покупка в Play Store" },
		{ "HARUNA", "ХАРУНА" },
		{ "ACHIEVEMENTS", "ДОСТИЖЕНИЯ" },
		{ "EQUIP", "НАДЕТЬ" },
		{ "UNEQUIP", "СНЯТЬ" }
	};
	/// <summary>
	/// Korean table, with the same keys as the English table.
	/// </summary>
	private static Dictionary<string, string> _korDictionary = new Dictionary<string, string>
	{
		{ "SCORE", "득점" },
		{ "RECORD", "고득점" },
		{ "ENEMY_TURN", "괴물" },
		{ "SHOW_SWIM", "어디로 가는 방향을 가리키세요" },
		{ "SHOW_SHOOT", "먹표를 " },
		{ "YOU_AGREED_TO_FINISH_HISTORY_Q", "이야기를 끝내고 싶어해요?" },
		{ "YES", "예" },
		{ "NO", "아니요" },
		{ "RECORDS", "고득점" },
		{ "ITEMS", "물건" },
		{ "PLAY_GAME", "이야기를 시작하다" },
		{ "COMBO_VAL", "콤버" },
		{ "GAME_OVER", "너의 이야기가 끝났어요" },
		{ "0_TILE_cephalopod_ink", "낙지 잉크" },
		{ "0_DESCR_cephalopod_ink", "처음에 낙지를 쏘다" },
		{ "1_TITLE_fall_into", "낙하" },
		{ "1_DESC_fall_into", "200 이상 점을 하다" },
		{ "2_TITLE_hunt_campaigner", "경험 있는 사냥꾼" },
		{ "2_DESC_hunt_campaigner", "1000 이상 점을 하다" },
		{ "3_TILE_father_luck", "아버지의 다행" },
		{ "3_DESCR_father_luck", "1게임 중에 100 이상 점을 하다" },
		{ "4_TITLE_officer_child", "장교의 아기" },
		{ "4_DESC_officer_child", "3 회 연속으로 촉수를 다루세요" },
		{ "5_TITLE_true_faith", "참다운 충실" },
		{ "5_DESC_true_faith", "100 번 죽다" },
		{ "6_TITLE_nightmare_diver", "악몽 발견자" },
		{ "6_DESC_nightmare_diver", "Play Store에 구입" },
		{ "HARUNA", "하루나" },
		{ "ACHIEVEMENTS", "업적" },
		{ "EQUIP", "도구" },
		{ "UNEQUIP", "비활성화하다" }
	};
	/// <summary>
	/// Japanese table, with the same keys as the English table.
	/// </summary>
	private static Dictionary<string, string> _jpnDictionary = new Dictionary<string, string>
	{
		{ "SCORE", "スコア" },
		{ "RECORD", "記録" },
		{ "ENEMY_TURN", "モンスターの動き" },
		{ "SHOW_SWIM", "どこへ航海しますか？" },
		{ "SHOW_SHOOT", "攻撃対象を選択してください。" },
		{ "YOU_AGREED_TO_FINISH_HISTORY_Q", "物語を終わりにしますか？" },
		{ "YES", "はい" },
		{ "NO", "いいえ" },
		{ "RECORDS", "ハイスコア" },
		{ "ITEMS", "アイテム" },
		{ "PLAY_GAME", "物語を開始する" },
		{ "COMBO_VAL", "コンボ" },
		{ "GAME_OVER", "あなたの物語はここまでです" },
		{ "0_TILE_cephalopod_ink", "タコスミ" },
		{ "0_DESCR_cephalopod_ink", "初めてタコを命中する" },
		{ "1_TITLE_fall_into", "滅亡" },
		{ "1_DESC_fall_into", "総合200ポイントを得る" },
		{ "2_TITLE_hunt_campaigner", "狩猟のベテラン" },
		{ "2_DESC_hunt_campaigner", "総合1000ポイントを得る" },
		{ "3_TILE_father_luck", "父の運勢" },
		{ "3_DESCR_father_luck", "一回戦で100ポイントを得る" },
		{ "4_TITLE_officer_child", "士官の童" },
		{ "4_DESC_officer_child", "3ターンの間、触手を3回命中する" },
		{ "5_TITLE_true_faith", "純粋な忠誠心" },
		{ "5_DESC_true_faith", "100回死ぬ" },
		{ "6_TITLE_nightmare_diver", "ナイトメアダイバー" },
		{ "6_DESC_nightmare_diver", "Playストアから購入する" },
		{ "HARUNA", "榛名" },
		{ "ACHIEVEMENTS", "トロフィー" },
		{ "EQUIP", "被る" },
		{ "UNEQUIP", "脱ぐ" }
	};
	/// <summary>
	/// Until SetLocale is called, this holds the enum's default value, which matches none of the
	/// switch cases, so English is used.
	/// </summary>
	private static SystemLanguage _locale;
	/// <summary>
	/// Listeners should re-run Localize when this fires, since already-localized strings do not
	/// change by themselves.
	/// </summary>
	public static event Action OnUpdate;

	/// <summary>
	/// The event fires on every call, even if the same locale is set again.
	/// </summary>
	public static void SetLocale(SystemLanguage locale)
	{
		_locale = locale;
		OnLocaleChanged();
	}
	private static void OnLocaleChanged()
	{
		OnUpdate?.Invoke();
	}
	/// <summary>
	/// Any language that is not Russian, Korean or Japanese falls through to English, so the result
	/// is never null.
	/// </summary>
	private static Dictionary<string, string> CurrentLocale
	{
		get
		{
			switch (_locale)
			{
				case SystemLanguage.Russian:
					return _rusDictionary;
				case SystemLanguage.Korean:
					return _korDictionary;
				case SystemLanguage.Japanese:
					return _jpnDictionary;
				default:
					return _engDictionary;
			}
		}
	}

	/// <summary>
	/// If the key is missing from the current table, TryGetValue leaves output null and the key is
	/// returned as-is. For example, "ENEMY_TURN" under Russian gives the Russian text, while an
	/// enum name with no entry comes back unchanged. A null key makes the dictionary lookup throw.
	/// </summary>
	public static string Localize(this string key)
	{
		CurrentLocale.TryGetValue(key, out var output);
		return output ?? key;
	}
}
