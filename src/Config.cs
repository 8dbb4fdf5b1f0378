/*
 * Keeps the program's key/value settings in an appSettings file at ConfigPath. Read opens the file
 * lazily and caches the Configuration until Save drops it or ConfigPath changes. Each Write call
 * therefore reads, sets and saves at once, and the next Read loads the file again. The typed
 * readers parse through ReadString with the invariant culture, and each chooses its own result for
 * a missing or unreadable value.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Windows.Media;

namespace Raldelio {
    /// <summary>
    /// プログラムの設定ファイル (System.Configuration の appSettings)
    /// </summary>
    public static class Config {
        /*
         * プロパティ
         */
        // 設定ファイルの場所 (テストは一時ファイルに向ける)
        public static string ConfigPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Raldelio", "Raldelio.config");

        /*
         * フィールド
         */
        // 開いている設定ファイル (Save で閉じ、次の Read で読み直す)
        private static Configuration configuration;
        /// <summary>
        /// This holds the path the cached configuration came from. Read compares it with
        /// ConfigPath, so assigning a new ConfigPath takes effect on the next Read.
        /// </summary>
        private static string opened_path;

        /*
         * メソッド
         */
        /// <summary>
        /// 設定の一覧を返す。開いていなければ設定ファイルを開く
        /// </summary>
        public static KeyValueConfigurationCollection Read() {
            if(configuration == null || opened_path != ConfigPath) {
                // The folder is created first so that Save has somewhere to write, even on a first
                // run.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(ConfigPath)));
                var map = new ExeConfigurationFileMap { ExeConfigFilename = ConfigPath };
                configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                opened_path = ConfigPath;
            }
            return configuration.AppSettings.Settings;
        }

        /// <summary>
        /// Read で開いた設定をファイルに書き込む
        /// </summary>
        public static void Save() {
            if(configuration == null)
                return;
            // Only modified settings are written.
            configuration.Save(ConfigurationSaveMode.Modified);
            // Dropping the cache makes the next Read load the file as saved.
            configuration = null;
        }

        // 値を書き込む (無ければ追加する)
        public static void Set(this KeyValueConfigurationCollection settings, string key, object value) {
            // The invariant culture keeps 1.5 written as "1.5" on any locale. true becomes "True",
            // which bool.TryParse reads back.
            string str = Convert.ToString(value, CultureInfo.InvariantCulture);
            if(settings[key] == null)
                settings.Add(key, str);
            else
                settings[key].Value = str;
        }

        // 値の文字列 (無ければ null)
        public static string ReadString(string key) {
            return Read()[key]?.Value;
        }

        // 無いか読めない時は false
        public static bool ReadBool(string key) {
            return bool.TryParse(ReadString(key), out bool result) && result;
        }

        // 無いか読めない時は例外
        public static int ReadInt(string key) {
            // A missing key passes null to int.Parse, which throws ArgumentNullException, and a
            // non-number throws FormatException.
            return int.Parse(ReadString(key), CultureInfo.InvariantCulture);
        }

        // 無いか読めない時は例外
        public static byte ReadByte(string key) {
            return byte.Parse(ReadString(key), CultureInfo.InvariantCulture);
        }

        // 無いか読めない時は NaN (WPF の大きさでは自動)
        public static double ReadDouble(string key) {
            // NumberStyles.Float accepts a sign, a decimal point and an exponent, but no thousands
            // separators.
            return double.TryParse(ReadString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out double result) ? result : double.NaN;
        }

        // 無いか読めない時は null
        public static decimal? ReadDecimal(string key) {
            return decimal.TryParse(ReadString(key), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result) ? result : (decimal?)null;
        }

        // 時刻 (hh:mm:ss)。無いか読めない時は null
        public static TimeSpan? ReadTime(string key) {
            return TimeSpan.TryParse(ReadString(key), CultureInfo.InvariantCulture, out TimeSpan result) ? result : (TimeSpan?)null;
        }

        /// <summary>
        /// 保存された文字列を真偽値にする。読めない時は b
        /// </summary>
        public static bool StrGetBoolandBool(string key, bool b) {
            // Unlike ReadBool, which falls back to false, this lets the caller choose the
            // fallback.
            return bool.TryParse(ReadString(key), out bool result) ? result : b;
        }

        // 書き込んでファイルに保存する
        public static void Write(string key, string value) {
            // Every write method saves the file and drops the cache, so several writes in a row
            // each reopen and resave it.
            Read().Set(key, value);
            Save();
        }

        public static void WriteInt(string key, int value) {
            Read().Set(key, value);
            Save();
        }

        public static void WriteBool(string key, bool value) {
            Read().Set(key, value);
            Save();
        }

        // 色は 0xRRGGBB の整数で保存する (Properties.Settings の CustomColor1/2 と同じ int)
        public static void WriteColor(string key, Color color) {
            // Example: R=0x12, G=0x34, B=0x56 gives 0x123456 = 1193046. Alpha is not kept.
            Read().Set(key, (color.R << 16) | (color.G << 8) | color.B);
            Save();
        }
    }

    /// <summary>
    /// 設定ファイルの読み書き (Config と同じ設定ファイル)
    /// </summary>
    public class ConfigMethods {
        // 値の文字列 (無い時は空文字)
        public static string Read(string key) {
            return Config.ReadString(key) ?? "";
        }

        // (名前, 値) を書き込んで保存する
        public static void Change(ValueTuple<string, string> setting) {
            Config.Write(setting.Item1, setting.Item2);
        }

        /// <summary>
        /// 保存されたカスタム色1 を { r, g, b } で返す。無い時は黒
        /// </summary>
        public static int[] ReadColor() {
            // A missing or non-numeric value leaves color at 0. The shifts reverse WriteColor, so
            // 1193046 gives {18, 52, 86}.
            int.TryParse(Read("CustomColor1"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int color);
            return new int[] { (color >> 16) & 0xFF, (color >> 8) & 0xFF, color & 0xFF };
        }
    }

    /// <summary>
    /// 設定の名前
    /// </summary>
    public static class ConfigName {
        public const string ColorThemeDefaultColor = "ColorThemeDefaultColor";
    }

    public static class Utility {
        /// <summary>
        /// flag が設定 name の真偽値と一致するか
        /// </summary>
        public static bool Judge(bool flag, string name) {
            // A missing setting reads as false, so Judge(false, name) is true until the setting is
            // written.
            return flag == Config.ReadBool(name);
        }
    }

    /// <summary>
    /// 既定のデータ
    /// </summary>
    public class RandomRaldelioData {
        public class Block {
            // ゆずり状の既定の文字列
            public string Sample10 { get; set; }
        }

        // 設定から既定のデータを読む
        public Block read_TheNextBlock() {
            // The value comes from the generated application settings, not from the file at
            // ConfigPath.
            return new Block { Sample10 = Properties.Settings.Default.Syomei };
        }
    }
}
