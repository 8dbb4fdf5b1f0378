/*
 * Keeps the colour theme in the application's resources: a ResourceDictionary stored under TEMA
 * and also merged in, whose colours and effect SetDictResource rewrites and BackGround reads.
 * Syokuseiyougo derives text, inverse and darker colours from a weighted brightness. windows_init
 * paints the main window with the theme background. The theme dictionary has to be added under
 * TEMA, and BackColor written, before SetDictResource, BackGround or windows_init run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Raldelio
{
    /// <summary>
    /// 列挙で持つ設定の名前 (設定ファイルの名前にもなる)
    /// </summary>
    public enum EnumName { THEME, COLOR_FUTSUEKI, COLOR_FUTSUEKI_1, COLOR_FUTSUEKI_2 };

    public enum COLOR_NORMAL { NORMAL };
    public enum COLOR_FUTSUEKI { Custom };
    public enum COLOR_FUTSUEKI_1 { Custom };
    public enum COLOR_FUTSUEKI_2 { Custom };

    public static class Constants
    {
        // カラーダイアログのカスタム色 (Title の色の一覧)
        public static readonly List<Color> COLOR_LIST = Title.custom_colors.Select(c => c.MyColor).ToList();
    }

    /// <summary>
    /// アプリケーションのリソースにあるテーマの辞書を扱う
    /// </summary>
    public static class ResourceKanri
    {
        public const string TEMA = "TemaResources";

        public static bool Contains(string key)
        {
            return Application.Current.Resources.Contains(key);
        }

        /// <summary>
        /// 辞書をリソースに加え、ページから DynamicResource で引けるように併合する
        /// </summary>
        public static void Add(string key, ResourceDictionary dictionary)
        {
            // Adding a key that is already present throws ArgumentException, so each key can be
            // added only once.
            Application.Current.Resources.Add(key, dictionary);
            // The same dictionary object is kept under key and merged, so writes through
            // Resources[key] show in merged lookups.
            Application.Current.Resources.MergedDictionaries.Add(dictionary);
        }

        /// <summary>
        /// テーマの色と影をテーマの辞書に書き込む
        /// </summary>
        public static void SetDictResource(Color main, Color sub, Color back, Color fore, Color reverse, Effect effect)
        {
            // Needs a dictionary added under TEMA first; without one, the cast gives null and the
            // first write throws.
            var dictionary = (ResourceDictionary)Application.Current.Resources[TEMA];
            dictionary["MainColor"] = main;
            dictionary["SubColor"] = sub;
            dictionary["BackColor"] = back;
            dictionary["ForeColor"] = fore;
            dictionary["ReverseColor"] = reverse;
            // 透過しない時のメッセージの背景
            dictionary["MessageBackColor"] = back;
            dictionary["Effect"] = effect;
        }

        public static DictResource GetDictResource(string key)
        {
            return new DictResource((ResourceDictionary)Application.Current.Resources[key]);
        }

        // テーマの背景色
        public static Color BackGround
        {
            // The unboxing cast throws unless BackColor holds a Color, so SetDictResource must
            // have run first.
            get { return (Color)((ResourceDictionary)Application.Current.Resources[TEMA])["BackColor"]; }
        }

        public class DictResource
        {
            public DictResource(ResourceDictionary dictionary)
            {
                this.Values = new DictValues(dictionary);
            }

            public DictValues Values { get; }
        }

        public class DictValues
        {
            private readonly ResourceDictionary dictionary;

            public DictValues(ResourceDictionary dictionary)
            {
                this.dictionary = dictionary;
            }

            public void SetResource(string key, object value)
            {
                // Writes straight into the wrapped dictionary, the same object the application's
                // resources hold.
                this.dictionary[key] = value;
            }
        }
    }

    /// <summary>
    /// 色彩用語: 色から色を求める
    /// </summary>
    public static class Syokuseiyougo
    {
        public static readonly Dictionary<string, Color> Syokuseis = new Dictionary<string, Color>()
        {
            { "薄群青", Color.FromRgb(0x53, 0x83, 0xC3) },
        };

        // 明るさ (0～255)
        private static double Brightness(Color color)
        {
            // The weights 0.299, 0.587 and 0.114 sum to 1, so the result stays within 0 to 255,
            // with green counting most.
            return 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
        }

        /// <summary>
        /// その色の上で読める文字色 (明るい色には黒、暗い色には白)
        /// </summary>
        public static Color Seiyu1(Color color)
        {
            // For 薄群青 (83, 131, 195): 24.8 + 76.9 + 22.2 = 123.9, below 128, so white.
            return Brightness(color) >= 128 ? Colors.Black : Colors.White;
        }

        // 反転色
        public static Color Reverse(Color color)
        {
            // Alpha is kept; (10, 20, 30) becomes (245, 235, 225).
            return Color.FromArgb(color.A, (byte)(255 - color.R), (byte)(255 - color.G), (byte)(255 - color.B));
        }

        // 暗い方の色
        public static Color Comparison(Color color1, Color color2)
        {
            // On equal brightness color1 is returned.
            return Brightness(color1) <= Brightness(color2) ? color1 : color2;
        }
    }

    /// <summary>
    /// 色の管理
    /// </summary>
    public class ColorManagementPage : Page
    {
        /// <summary>
        /// ウィンドウの背景をテーマの背景色にする
        /// </summary>
        public static void windows_init()
        {
            // Reads BackGround, so the theme must already be set; the brush is kept in
            // WindowBackground as well as set on the window.
            MainWindow.WindowBackground = new SolidColorBrush(ResourceKanri.BackGround);
            MainWindow.window.Background = MainWindow.WindowBackground;
        }
    }
}
