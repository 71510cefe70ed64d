using UnityEngine;

public enum Swipe { None, Up, Down, Left, Right };

public enum stringFormatLang
{
    Russian,
    English
};

/// <summary>
/// Explicit values, with all_close as the resting state.
/// </summary>
public enum popup_stat //статус поп-апа с данными
{
    fruit_openned = 0,//внутренний статус если фруктовый поп-ап открыт
    glass_openned = 1,//внутренний статус если стеклянный поп-ап открыт
    all_close = 2,//внутренний статус если все закрыто
}

/// <summary>
/// Values 0 and 1 equal fruit_openned and glass_openned, but Openner compares them by branch.
/// </summary>
public enum open_elemet//слово открыть для инспектора, выбирает из списка поп-апов, какой необходимо открыть
{
    fruit = 0, glass = 1,
}
