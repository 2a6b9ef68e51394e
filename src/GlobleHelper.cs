/*
 * Static helpers: weighted random index, element and rarity colors, element names and day-count
 * formatting.
 */
using UnityEngine;

/// <summary>
/// 全局工具：权重随机、颜色、文字
/// </summary>
public static class GlobleHelper
{
    static readonly string[] talentStrs = { "", "木", "火", "土", "金", "水" };

    /// <summary>
    /// 按权重随机返回下标
    /// </summary>
    public static int GetWeightRandValueID(int[] weights)
    {
        // The roll r lies in [0, sum), and weights are subtracted in order until r goes negative;
        // for {0,5,3,2} the sum is 10, r 0..4 gives 1, 5..7 gives 2, 8..9 gives 3, and a zero
        // weight is never chosen.
        int sum = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            sum += weights[i];
        }
        int r = Random.Range(0, sum);
        for (int i = 0; i < weights.Length; i++)
        {
            r -= weights[i];
            if (r < 0)
            {
                return i;
            }
        }
        return weights.Length - 1;
    }

    /// <summary>
    /// 元素颜色（图表、轨迹），0 为无属性
    /// </summary>
    public static Color GetColor(int typeId)
    {
        switch (typeId)
        {
            case 0: return new Color(0.6f, 0.6f, 0.6f);
            case 1: return new Color(0.35f, 0.8f, 0.3f);
            case 2: return new Color(0.95f, 0.3f, 0.2f);
            case 3: return new Color(0.8f, 0.6f, 0.25f);
            case 4: return new Color(0.95f, 0.85f, 0.4f);
            case 5: return new Color(0.25f, 0.55f, 0.95f);
        }
        return Color.white;
    }

    /// <summary>
    /// 方块底色：元素稍暗，物品类为深色
    /// </summary>
    public static Color GetBgColor(int typeId)
    {
        // Ids 0..5 get their element color at 80%, e.g. fire (0.95,0.3,0.2) becomes
        // (0.76,0.24,0.16); any other id gets one dark tone.
        if (typeId >= 0 && typeId <= 5)
        {
            Color c = GetColor(typeId);
            return new Color(c.r * 0.8f, c.g * 0.8f, c.b * 0.8f);
        }
        return new Color(0.2f, 0.2f, 0.25f);
    }

    /// <summary>
    /// 稀有度颜色：0 灰 1 白 2 绿 3 蓝 4 紫 5 橙 6 红
    /// </summary>
    public static Color GetRareColor(int rare)
    {
        switch (rare)
        {
            case 0: return new Color(0.6f, 0.6f, 0.6f);
            case 1: return Color.white;
            case 2: return new Color(0.3f, 0.9f, 0.3f);
            case 3: return new Color(0.3f, 0.55f, 1f);
            case 4: return new Color(0.7f, 0.35f, 0.95f);
            case 5: return new Color(1f, 0.6f, 0.1f);
        }
        // 6 and every value outside 0..5 come out red.
        return new Color(1f, 0.2f, 0.2f);
    }

    public static string GetTalentStr(int id)
    {
        // The id indexes the array directly, so it must be 0..5, and 0 gives an empty string.
        return talentStrs[id];
    }

    /// <summary>
    /// 游戏天数转文字（一年 360 天，一月 30 天）：showYear 加上年，showMonth 加上月，余下的记为天
    /// 例：400 天 -> "400天"，(400,true) -> "1年40天"，(400,true,true) -> "1年1月10天"
    /// </summary>
    public static string ToTimeString(ulong days, bool showYear = false, bool showMonth = false)
    {
        string s = "";
        if (showYear && days >= 360)
        {
            // Integer division on ulong: 400 days gives 1 year, leaving 40.
            s += days / 360 + "年";
            days %= 360;
        }
        if (showMonth && days >= 30)
        {
            s += days / 30 + "月";
            days %= 30;
        }
        // The day part is skipped when the remainder is zero unless nothing else was written, so 0
        // gives "0天" and (360,true) gives "1年".
        if (days > 0 || s == "")
        {
            s += days + "天";
        }
        return s;
    }
}
