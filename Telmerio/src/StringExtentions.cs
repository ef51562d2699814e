/// <summary>
/// String型の拡張メソッド
/// </summary>
public static class StringExtentions {

    /// <summary>
    /// intに変換する拡張メソッド
    /// </summary>
    /// <param name="value">intに変換したい文字列</param>
    /// <returns>変換後の値</returns>
    public static int ToInt(this string value)
    {
        // Returns 0 for null, empty or unparseable text, so 0 cannot be told apart from a failed
        // parse.
        int intValue = 0;
        // TryParse uses the current culture.
        int.TryParse(value, out intValue);
        return intValue;
    }

    /// <summary>
    /// 指定したカラーコードの付加された文字列を返す
    /// </summary>
    /// <param name="value">対象の文字列</param>
    /// <returns>カラーコード付きの文字列</returns>
    public static string ToCodeColor(this string value, string colorCode)
    {
        // Makes "[ff0000]text[-]" style colour tags, e.g. "5".ToRed() gives "[ff0000]5[-]".
        return string.Format("[{0}]{1}[-]", colorCode, value);
    }

    /// <summary>
    /// 赤色のカラーコードを付加された文字列を返す
    /// </summary>
    /// <param name="value">対象の文字列</param>
    /// <returns>カラーコード付きの文字列</returns>
    public static string ToRed(this string value)
    {
        return ToCodeColor(value, "ff0000");
    }

    /// <summary>
    /// 青色のカラーコードを付加された文字列を返す
    /// </summary>
    /// <param name="value">対象の文字列</param>
    /// <returns>カラーコード付きの文字列</returns>
    public static string ToBlue(this string value)
    {
        return ToCodeColor(value, "0000ff");
    }

    /// <summary>
    /// 黄色のカラーコードを付加された文字列を返す
    /// </summary>
    /// <param name="value">対象の文字列</param>
    /// <returns>カラーコード付きの文字列</returns>
    public static string ToYellow(this string value)
    {
        return ToCodeColor(value, "ffff00");
    }

    /// <summary>
    /// 水色のカラーコードを付加された文字列を返す
    /// </summary>
    /// <param name="value">対象の文字列</param>
    /// <returns>カラーコード付きの文字列</returns>
    public static string ToCyan(this string value)
    {
        return ToCodeColor(value, "00ffff");
    }

    /// <summary>
    /// 橙色のカラーコードを付加された文字列を返す
    /// </summary>
    /// <param name="value">対象の文字列</param>
    /// <returns>カラーコード付きの文字列</returns>
    public static string ToOrange(this string value)
    {
        return ToCodeColor(value, "ff8700");
    }
}
