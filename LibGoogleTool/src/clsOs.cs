/*
 * Turns the display-language setting into a UI culture: English and Japanese give fixed cultures,
 * while Auto, or any other value, gives the culture the system's UI was installed with.
 */
using System.Globalization;

namespace LibGoogleTool
{
    /// <summary>
    /// 表示言語. オプション画面の言語コンボボックスの項目順.
    /// </summary>
    public enum eLang
    {
        /// <summary>
        /// Auto is 0, so a default eLang value follows the system.
        /// </summary>
        Auto,
        English,
        Japanese,
    }

    public class clsOs
    {
        /// <summary>
        /// 言語設定に対応する UI カルチャを返す. Auto はシステムの UI 言語に従う.
        /// </summary>
        public static CultureInfo GetUILocale(eLang lang)
        {
            switch (lang) {
                case eLang.English:
                    return new CultureInfo("en-US");
                case eLang.Japanese:
                    return new CultureInfo("ja-JP");
                default:
                    return CultureInfo.InstalledUICulture;
            }
        }
    }
}
