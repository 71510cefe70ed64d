/*
 * Holds English and Russian UI strings keyed by short ids and returns the one that suits the
 * device language. The table is filled once in the constructor, which runs when the static inst is
 * created. Prices and reward amounts from GlobalStats are concatenated into the text at that
 * point. A later change to those stats is not seen by GetString. Lookups choose Russian for
 * Russian or Ukrainian systems and English for every other language.
 */
using UnityEngine;
using System.Collections.Generic;

public class Localization
{
    /// <summary>
    /// One entry of the table, with the English and Russian text for a single key.
    /// </summary>
    public class StrFormat
    {
        public string EngBody;
        public string RuBody;
    }

    public Dictionary<string, StrFormat> LocalizationDict;

    /// <summary>
    /// Created by the static initializer, so the constructor runs on first use of the class.
    /// </summary>
    public static Localization inst = new Localization();

    public Localization()
    {
        // Dictionary.Add throws on a repeated key. A duplicate id would therefore fail the
        // creation of inst itself.
        var tmpDict = new Dictionary<string, StrFormat>();
        tmpDict.Add("ShowAdDesc", new StrFormat() { EngBody = "Open new element for viewing ads?", RuBody = "Открыть новый элемент после просмотра рекламы?" });
        tmpDict.Add("do", new StrFormat() { EngBody = "Yes", RuBody = "Да" });
        tmpDict.Add("ErrAds", new StrFormat() { EngBody = "Failed to load the video. Check internet connection", RuBody = "Ошибка при загрузке видео. Проверьте интернет соединение" });
        tmpDict.Add("PrivPolice", new StrFormat() { EngBody = "Privacy Policy", RuBody = "Политика Конфеденциальности" });
        tmpDict.Add("share", new StrFormat() { EngBody = "Share", RuBody = "Поделиться" });
        tmpDict.Add("appName", new StrFormat() { EngBody = "Real Drink Simulator ", RuBody = "Real Drink Simulator " });
        tmpDict.Add("shake", new StrFormat() { EngBody = "Shake!!!", RuBody = "Потряси!!!" });
        // If popMoneyCoins were 50, the English text would read "Viewing ads for 50 coins?". The
        // number is fixed when the table is built.
        tmpDict.Add("main_add", new StrFormat() { EngBody = "Viewing ads for "+GlobalStatsLib.GlobalStats.popMoneyCoins+" coins?", RuBody = "Посмотреть рекламу за "+ GlobalStatsLib.GlobalStats.popMoneyCoins+" монет?" });
        tmpDict.Add("main_need", new StrFormat() { EngBody = "You don't have enough coins. Viewing ads for " + GlobalStatsLib.GlobalStats.popMoneyCoins + " coins?", RuBody = "Не хватает монет. Посмотреть рекламу за " + GlobalStatsLib.GlobalStats.popMoneyCoins + " монет?" });
        tmpDict.Add("selector_buy", new StrFormat() { EngBody = "The drink cost "+ GlobalStatsLib.GlobalStats.DrinkCoast + " coins. Buy?", RuBody = "Напиток стоит "+ GlobalStatsLib.GlobalStats.DrinkCoast + " монет. Купить?" });
        tmpDict.Add("game_bay", new StrFormat() { EngBody = "The additive cost " + GlobalStatsLib.GlobalStats.fruitCoast + " coins. Buy?", RuBody = "Добавка стоит " + GlobalStatsLib.GlobalStats.fruitCoast + " монет. Купить?" });
        tmpDict.Add("game_bay_m", new StrFormat() { EngBody = "The additive cost " + GlobalStatsLib.GlobalStats.fruitCoastMedium + " coins. Buy?", RuBody = "Добавка стоит " + GlobalStatsLib.GlobalStats.fruitCoastMedium + " монет. Купить?" });
        tmpDict.Add("game_bay_h", new StrFormat() { EngBody = "The additive cost " + GlobalStatsLib.GlobalStats.fruitCoastHard + " coins. Buy?", RuBody = "Добавка стоит " + GlobalStatsLib.GlobalStats.fruitCoastHard + " монет. Купить?" });
        tmpDict.Add("glass_s", new StrFormat() { EngBody = "The glass cost " + GlobalStatsLib.GlobalStats.glass_s_coast + " coins. Buy?", RuBody = "Бокал стоит " + GlobalStatsLib.GlobalStats.glass_s_coast + " монет. Купить?" });
        tmpDict.Add("glass_m", new StrFormat() { EngBody = "The glass cost " + GlobalStatsLib.GlobalStats.glass_m_cost + " coins. Buy?", RuBody = "Бокал стоит " + GlobalStatsLib.GlobalStats.glass_m_cost + " монет. Купить?" });
        tmpDict.Add("glass_h", new StrFormat() { EngBody = "The glass cost " + GlobalStatsLib.GlobalStats.glass_h_coast + " coins. Buy?", RuBody = "Бокал стоит " + GlobalStatsLib.GlobalStats.glass_h_coast + " монет. Купить?" });


        LocalizationDict = tmpDict; 
    }

    /// <summary>
    /// This runs on every GetString call and logs the system language each time.
    /// </summary>
    public stringFormatLang GetLanguage()
    {
        SystemLanguage sys = Application.systemLanguage;
        Debug.Log(sys);
        // Ukrainian systems are given the Russian text.
        if (sys == SystemLanguage.Russian || sys == SystemLanguage.Ukrainian) return stringFormatLang.Russian;
        return stringFormatLang.English;
    }

    public string GetString(string key)
    {
        // An unknown key returns this marker text instead of throwing.
        string tmpStr="parse error";
        if (LocalizationDict.ContainsKey(key))
        {
            if (GetLanguage() == stringFormatLang.English) tmpStr = LocalizationDict[key].EngBody;
            else tmpStr = LocalizationDict[key].RuBody;
        }
        return tmpStr;
    }
}
