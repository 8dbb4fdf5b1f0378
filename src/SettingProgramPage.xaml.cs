/*
 * Shows and edits program settings and applies the colour theme, all stored through Config.
 * SettingProgramPage mirrors settings into its controls and writes a key=value summary into
 * txtSetting. Its drop-down handlers store the chosen number through Title.setEnumIndexFromNum,
 * call Title.ChangeTheme to rebuild the theme resources and then refresh the summary. Title holds
 * the theme and colour settings, with colours stored as positions in custom_colors. ChangeTheme
 * first moves colour 1 off colour 2, then fills the TEMA resource dictionary, and finally sets a
 * translucent message background when that option is on.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows;

namespace Raldelio
{
    /// <summary>
    /// SettingProgramPage.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingProgramPage : Page
    {
        public SettingProgramPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On any failure a default text is written to the file and the property calls itself, so
        /// the text returned is what is read back from the file. An exception from the write itself
        /// leaves the catch and reaches the caller.
        /// </summary>
        public static string Syomei
        {
            get
            {

                try
                {
                    // ファイル不存在の例外処理
                    return System.IO.File.ReadAllText(Raldelio.Title.appData() + @"\ゆずり状.txt");
                }
                catch
                {
                    // 既定の文字列をファイルに書き込んでから返却
                    string file = new RandomRaldelioData().read_TheNextBlock().Sample10;
                    System.IO.File.WriteAllText(Raldelio.Title.appData() + @"\ゆずり状.txt", file); return Syomei;
                }
            }
        }
        /// <summary>
        /// Writes one key=value line per setting, each ending in \n. thumb is written as lowercase
        /// true or false. digit4 goes through bool?.ToString, giving True, False or an empty value.
        /// The timer value is taken from whether both time pickers are enabled. Times are written
        /// as TimeSpan text, so 7:30 PM gives 19:30:00.
        /// </summary>
        public void SettingLabel()
        {
            string str = "";
            str += "thumb=" + (thumb.IsChecked == true ? "true" : "false") + "\n";
            str += "timer=" + (timer_Checked().ToString()) + "\n";
            // A picker that holds no time is written as an empty value, as HanretuNum is.
            str += "TimerFromTime=" + (TimerFromTime.Value == null ? "" : TimerFromTime.Value.Value.TimeOfDay.ToString()) + "\n";
            str += "TimerToTime=" + (TimerToTime.Value == null ? "" : TimerToTime.Value.Value.TimeOfDay.ToString()) + "\n";
            str += "digit4=" + digit4.IsChecked.ToString() + "\n";
            str += "HanretuNum=" + (HanretuNum.Value == null ? "" : HanretuNum.Value.ToString()) + "\n";

            this.txtSetting.Text = str;
        }
        /// <summary>
        /// The timer setting is shown by enabling or disabling the two time pickers, which
        /// timer_Checked reads back.
        /// </summary>
        public void SettingStatus()
        {
            this.thumb.IsChecked = Config.ReadBool("thumb");
            timer_revese_Checked(Config.ReadBool("timer"));
            this.TimerFromTime.Text = Config.ReadTime("TimerFromTime") == null ? "" : Config.ReadTime("TimerFromTime").Value.ToString();
            this.TimerToTime.Text = Config.ReadTime("TimerToTime") == null ? "" : Config.ReadTime("TimerToTime").Value.ToString();
            this.digit4.IsChecked = Config.ReadBool("digit4");
            this.HanretuNum.Value = Config.ReadDecimal("HanretuNum");
        }

        /// <summary>
        /// Both an indeterminate (null) state and false become true. Only true becomes false.
        /// </summary>
        public void reveseChecked()
        {
            thumb.IsChecked = thumb.IsChecked == true ? false : true;
        }

        // タイマーは時刻の入力が有効な時に入っている
        public bool timer_Checked()
        {
            return TimerFromTime.IsEnabled && TimerToTime.IsEnabled;
        }

        public void timer_revese_Checked(bool check)
        {
            TimerFromTime.IsEnabled = check;
            TimerToTime.IsEnabled = check;
        }

        /// <summary>
        /// SelectedIndex is used as a THEME value in declaration order: 0 is NORMAL, 1 WHITE, 2
        /// LIGHT and 3 DARK. With no selection the index is -1, which matches no case in the
        /// ColorTheme setter, so the stored theme is kept and ChangeTheme applies it again.
        /// </summary>
        public void changeThemeDropDown(object sender, SelectionChangedEventArgs args)
        {
            Raldelio.Title.setEnumIndexFromNum(EnumName.THEME, this.themeComboBox.SelectedIndex);
            Raldelio.Title.ChangeTheme();
            SettingLabel();
        }

        public void changeColorDropDown(object sender, SelectionChangedEventArgs args)
        {
#pragma warning disable CS0168 // 変数 'e' は宣言されていますが、使用されていません。
            try
            {
                // This handler reads SelectedItem and unboxes it to int. If the item is not a
                // boxed int, the cast throws and the catch skips the store, the theme change and
                // the summary refresh.
                int i = (int)this.colorComboBox.SelectedItem;
                Raldelio.Title.setEnumIndexFromNum(EnumName.COLOR_FUTSUEKI, i);

                Raldelio.Title.ChangeTheme();
                SettingLabel();
            }
            catch (Exception e)
            {
#pragma warning restore CS0168 // 変数 'e' は宣言されていますが、使用されていません。
            }
        }
        public void changeColor1DropDown(object sender, SelectionChangedEventArgs args)
        {
            // If the chosen entry equals colour 2, ChangeTheme moves colour 1 on to the next
            // entry, so the stored colour 1 can differ from the selection.
            Raldelio.Title.setEnumIndexFromNum(EnumName.COLOR_FUTSUEKI_1, this.color1ComboBox.SelectedIndex);

            Raldelio.Title.ChangeTheme();
            SettingLabel();
        }

        public void changeColor2DropDown(object sender, SelectionChangedEventArgs args)
        {
            // When this matches colour 1, ChangeTheme moves colour 1, so the chosen colour 2 is
            // kept.
            Raldelio.Title.setEnumIndexFromNum(EnumName.COLOR_FUTSUEKI_2, this.color2ComboBox.SelectedIndex);

            Raldelio.Title.ChangeTheme();
            SettingLabel();
        }

        public static void Save()
        {
            // Writes back reSizeWindow, thumb and timer from their own stored values, each passed
            // through Config.StrGetBoolandBool, and then saves. No control on the page is read.
            KeyValueConfigurationCollection settings = Config.Read();

            // 書き込む
            settings.Set("reSizeWindow", Config.StrGetBoolandBool("reSizeWindow", Config.ReadBool("reSizeWindow")));
            settings.Set("thumb", Config.StrGetBoolandBool("thumb", Config.ReadBool("thumb")));
            settings.Set("timer", Config.StrGetBoolandBool("timer", Config.ReadBool("timer")));

            // 変更を保存する
            Config.Save();
        }

        /// <summary>
        /// Window size comes only from the W and H settings.
        /// </summary>
        public static void Read()
        {
            MainWindow.window.Width = Config.ReadDouble("W");
            MainWindow.window.Height = Config.ReadDouble("H");
        }
    }

    /// <summary>
    /// Title.xaml の相互作用ロジック
    /// </summary>
    public partial class Title : Page
    {
        /// <summary>
        /// Pairs a colour with its display name. The getters expose the two fields as properties,
        /// which is the form WPF bindings can read.
        /// </summary>
        public struct COLOR
        {
            public Color mycolor;
            public string str;

            public COLOR(Color color, string str)
            {
                this.mycolor = color;
                this.str = str;
            }

            public string DisplayStr
            {
                get { return this.str; }
            }
            public Color MyColor
            {
                get { return this.mycolor; }
            }
        }
        public enum THEME { NORMAL, WHITE, LIGHT, DARK };
        /// <summary>
        /// Colour settings store positions in this list, which has 38 entries numbered 0 to 37.
        /// Reordering or removing entries changes what the stored numbers mean.
        /// </summary>
        public static readonly List<COLOR> custom_colors = new List<COLOR>()
        {
            new COLOR(Color.FromArgb(255, 253, 253, 253), "室戸岬"),
            new COLOR(Color.FromArgb(255, 98, 187, 238), "エメラルドブルー"),
            new COLOR(Color.FromArgb(255, 255, 213, 88), "スリランカ国土"),
            new COLOR(Color.FromArgb(255, 148, 126, 197), "ロンドンタクシー"),
            new COLOR(Color.FromArgb(255, 236, 144, 191), "ヘヴンズソード"),
            new COLOR(Color.FromArgb(255, 5, 128, 209), "水樹"),
            new COLOR(Color.FromArgb(255, 70, 148, 3), "ペールムード"),
            new COLOR(Color.FromArgb(255, 254, 163, 46), "リム雲丹"),
            new COLOR(Color.FromArgb(255, 254, 211, 72), "ドローン"),
            new COLOR(Color.FromArgb(255, 233, 93, 44), "アンデスの富士山"),
            new COLOR(Color.FromArgb(255, 253, 190, 25), "フラミンゴ"),
            new COLOR(Color.FromArgb(255, 233, 89, 68), "カンクン"),
            new COLOR(Color.FromArgb(255, 254, 213, 28), "ルンゴリボルノ"),
            new COLOR(Color.FromArgb(255, 233, 33, 43), "アイアンホース"),
            new COLOR(Color.FromArgb(255, 212, 245, 98), "上海古風"),
            new COLOR(Color.FromArgb(255, 154, 191, 75), "ヴァインズハイド"),
            new COLOR(Color.FromArgb(255, 252, 202, 40), "エクマス翼"),
            new COLOR(Color.FromArgb(255, 140, 196, 103), "シャーウッド型黒"),
            new COLOR(Color.FromArgb(255, 210, 250, 34), "クリア黄"),
            new COLOR(Color.FromArgb(255, 59, 185, 195), "オーストラリアン"),
            new COLOR(Color.FromArgb(255, 253, 180, 13), "ライブ位"),
            new COLOR(Color.FromArgb(255, 13, 72, 111), "静岡ラトゥール"),
            new COLOR(Color.FromArgb(255, 59, 182, 220), "ホワイトアイリス"),
            new COLOR(Color.FromArgb(255, 15, 201, 114), "ひまわり油"),
            new COLOR(Color.FromArgb(255, 191, 215, 51), "静岡産龍馬葱"),
            new COLOR(Color.FromArgb(255, 139, 0, 255), "スーパーLinuxユーザー"),
            new COLOR(Color.FromArgb(255, 227, 170, 204), "0000000"),
            new COLOR(Color.FromArgb(255, 69, 190, 217), "ブレイブの散弾杖"),
            new COLOR(Color.FromArgb(255, 253, 90, 85), "はんなりの赤飯"),
            new COLOR(Color.FromArgb(255, 237, 29, 36), "山田一郎"),
            new COLOR(Color.FromArgb(255, 250, 135, 121), "田中次郎"),
            new COLOR(Color.FromArgb(255, 236, 54, 123), "昇華"),
            new COLOR(Color.FromArgb(255, 253, 252, 239), "佐藤三郎"),
            new COLOR(Color.FromArgb(255, 102, 221, 244), "ペルシャ商人"),
            new COLOR(Color.FromArgb(255, 254, 222, 96), "ペパーミント"),
            new COLOR(Color.FromArgb(255, 122, 227, 237), "忠誠の上座"),
            new COLOR(Color.FromArgb(255, 254, 254, 253), "牛乳"),
            new COLOR(Color.FromArgb(255, 252, 252, 251), "ゴンベ君"),
        };

        #region 設定

        public static int ColorSelect
        {
            get
            {
                try
                {
                    return Config.ReadInt("ColorSelect");
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                Config.WriteInt("ColorSelect", value);
            }
        }
        public static bool ColorToka
        {
            get
            {
                try
                {
                    return Config.ReadBool("ColorToka");
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                Config.WriteBool("ColorToka", value);
            }
        }

        /// <summary>
        /// Alpha value for the translucent message background. It is 180 of 255 when the setting
        /// cannot be read, and this property has no setter.
        /// </summary>
        public static byte Opacity
        {
            get
            {
                try
                {
                    return Config.ReadByte("ColorTokaOpacity");
                }
                catch
                {
                    return 180;
                }
            }
        }

        /// <summary>
        /// getColor indexes custom_colors directly, so a stored number outside 0 to 37 makes the
        /// List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public static System.Windows.Media.Color Color1
        {
            get
            {
                return getColor(getColor1Num());
            }
        }
        public static System.Windows.Media.Color Color2
        {
            get
            {
                return getColor(getColor2Num());
            }
        }
        public static int ColorThemeToInt
        {
            get
            {
                switch (ColorTheme)
                {
                    case THEME.NORMAL:
                        return 0;
                    case THEME.WHITE:
                        return 1;
                    case THEME.LIGHT:
                        return 2;
                    case THEME.DARK:
                        return 3;
                    default:
                        return 0;
                }
            }
        }
        #endregion
        public static THEME ColorTheme
        {
            get
            {
                // Any other stored string, including null, falls back to NORMAL.
                switch (Config.ReadString("ColorTheme"))
                {
                    case "NORMAL":
                        return THEME.NORMAL;
                    case "WHITE":
                        return THEME.WHITE;
                    case "LIGHT":
                        return THEME.LIGHT;
                    case "DARK":
                        return THEME.DARK;
                    default:
                        return THEME.NORMAL;
                }
            }
            set
            {
                // A value outside the four members matches no case, so nothing is written and the
                // old theme stays.
                switch (value)
                {
                    case THEME.NORMAL:
                        Config.Write("ColorTheme", "NORMAL");
                        break;
                    case THEME.WHITE:
                        Config.Write("ColorTheme", "WHITE");
                        break;
                    case THEME.LIGHT:
                        Config.Write("ColorTheme", "LIGHT");
                        break;
                    case THEME.DARK:
                        Config.Write("ColorTheme", "DARK");
                        break;
                }
            }
        }
        public static Color getColor(int index)
        {
            return custom_colors[index].mycolor;
        }
        public static List<string> getColorsStr()
        {
            List<string> strs = new List<string>();
            for (int i = 0; i < custom_colors.Count; i++)
            {
                strs.Add(custom_colors[i].str);
            }
            return strs;
        }
        /// <summary>
        /// If the COLOR_FUTSUEKI setting parses, returns the member name for that number. Otherwise
        /// returns the name of COLOR_NORMAL's value 0. Enum.GetName gives null when no member has
        /// the number.
        /// </summary>
        public static string getColorStr()
        {
            var setting = GetEnumSetting(EnumName.COLOR_FUTSUEKI);
            return setting.Open ? Enum.GetName(typeof(COLOR_FUTSUEKI), setting.Num) : Enum.GetName(typeof(COLOR_NORMAL), 0);
        }
        /// <summary>
        /// When the stored text is missing or not an integer, 0 is used, which is the first custom
        /// colour.
        /// </summary>
        public static int getColor1Num()
        {
            var setting = GetEnumSetting(EnumName.COLOR_FUTSUEKI_1);
            return setting.Open ? setting.Num : 0;
        }
        /// <summary>
        /// Moves colour 1 to the next entry and wraps round: 5 becomes 6, and 37 becomes 0 because
        /// 38 is not below the count of 38. The ChangeTheme call that follows can call this again
        /// through safeColorDuplication.
        /// </summary>
        public static void setColor1FromNum()
        {
            var setting = GetEnumSetting(EnumName.COLOR_FUTSUEKI_1);
            setting.Num = setting.Num + 1 < custom_colors.Count ? setting.Num + 1 : 0;
            SetEnumSetting(EnumName.COLOR_FUTSUEKI_1, setting.Num);
            ChangeTheme();
        }
        public static int getColor2Num()
        {
            var setting = GetEnumSetting(EnumName.COLOR_FUTSUEKI_2);
            return setting.Open ? setting.Num : 0;
        }
        public static void setColor2FromNum()
        {
            var setting = GetEnumSetting(EnumName.COLOR_FUTSUEKI_2);
            setting.Num = setting.Num + 1 < custom_colors.Count ? setting.Num + 1 : 0;
            SetEnumSetting(EnumName.COLOR_FUTSUEKI_2, setting.Num);
            ChangeTheme();
        }
        public static void setColor(string str)
        {
            // Throws if str is not a COLOR_FUTSUEKI member name.
            var result = Enum.Parse(typeof(COLOR_FUTSUEKI), str);
            var setting = GetEnumSetting(EnumName.COLOR_FUTSUEKI);

            setting.Num = (int)result;
            SetEnumSetting(EnumName.COLOR_FUTSUEKI, setting.Num);
        }
        /// <summary>
        /// None of these three setters applies the theme, so the change shows only after the next
        /// ChangeTheme.
        /// </summary>
        public static void setCustomColor(COLOR color1, COLOR color2)
        {
            SetEnumSetting(EnumName.COLOR_FUTSUEKI, (int)COLOR_FUTSUEKI.Custom);
            SetEnumSetting(EnumName.COLOR_FUTSUEKI_1, (int)COLOR_FUTSUEKI_1.Custom);
            SetEnumSetting(EnumName.COLOR_FUTSUEKI_2, (int)COLOR_FUTSUEKI_2.Custom);
            Config.WriteColor("CustomColor1", color1.mycolor);
            Config.WriteColor("CustomColor2", color2.mycolor);
        }
        public static void setColor1(COLOR color)
        {
            SetEnumSetting(EnumName.COLOR_FUTSUEKI, (int)COLOR_FUTSUEKI.Custom);
            SetEnumSetting(EnumName.COLOR_FUTSUEKI_1, (int)COLOR_FUTSUEKI_1.Custom);
            Config.WriteColor("CustomColor1", color.mycolor);
        }
        public static void setColor2(COLOR color)
        {
            SetEnumSetting(EnumName.COLOR_FUTSUEKI, (int)COLOR_FUTSUEKI.Custom);
            SetEnumSetting(EnumName.COLOR_FUTSUEKI_2, (int)COLOR_FUTSUEKI_2.Custom);
            Config.WriteColor("CustomColor2", color.mycolor);
        }
        /// <summary>
        /// When colour 1 and colour 2 are the same, setColor1FromNum advances colour 1.
        /// </summary>
        public static void safeColorDuplication()// 色の重複を防ぐ
        {
            // If both are 4, colour 1 becomes 5. One step always separates them because the list
            // has more than one entry. When this is reached from ChangeTheme, the nested
            // ChangeTheme runs first and the outer call then applies the theme again.
            if (getColor1Num() == getColor2Num())
            {
                setColor1FromNum();
            }
        }
        public static void ChangeTheme()
        {
            // SetDictResource and setTokaResources both fill this dictionary, so it has to exist
            // first.
            if (!ResourceKanri.Contains(ResourceKanri.TEMA))
            {
                ResourceKanri.Add(ResourceKanri.TEMA, new ResourceDictionary());
            }

            // Runs before the colour numbers are read, so the numbers read below differ.
            safeColorDuplication();

            int num_normal = getColor1Num();
            int num_light = getColor1Num();
            int num_dark = getColor2Num();

            switch (ColorTheme)
            {
                case THEME.NORMAL:
                    {
                        var color = getColor(num_normal);
                        // NORMAL puts colour 1 in the first three slots, derives the next two with
                        // Syokuseiyougo.Seiyu1 and its Reverse, and sets no shadow.
                        ResourceKanri.SetDictResource(color, color, color, Syokuseiyougo.Seiyu1(color), Syokuseiyougo.Reverse(Syokuseiyougo.Seiyu1(color)), null);
                    }
                    break;

                case THEME.WHITE:
                    {
                        // WHITE ignores both colour settings. It uses a fixed near-white with
                        // black and white text colours and the lightest shadow.
                        var color = Color.FromArgb(255, 253, 253, 253);
                        ResourceKanri.SetDictResource(color, color, color, Colors.Black, Colors.White, DropShadowEffect1);
                    }
                    break;

                case THEME.LIGHT:
                    {
                        var color1 = getColor(num_light);
                        var color2 = Color.FromArgb(255, 253, 253, 253);
                        ResourceKanri.SetDictResource(color1, color2, color2, color1, color2, DropShadowEffect2);
                    }
                    break;

                case THEME.DARK:
                    {
                        // In DARK, local color1 holds setting colour 2 and local color2 holds
                        // setting colour 1. The fifth value is picked by Comparison from 薄群青 and
                        // from each colour compared with its Reverse.
                        var color1 = getColor(num_dark);
                        var color2 = getColor(num_light);
                        ResourceKanri.SetDictResource(color1, color2, color1, color2, Comparison(Syokuseiyougo.Syokuseis["薄群青"], Syokuseiyougo.Comparison(color2, Syokuseiyougo.Reverse(color2)), Syokuseiyougo.Comparison(color1, Syokuseiyougo.Reverse(color1))), DropShadowEffect3);
                    }
                    break;
            }

            // This has to come after SetDictResource, because setTokaResources reads the
            // BackGround that was just set.
            if (ColorToka)
            {
                setTokaResources();
            }
            StringData.ChangeLayout(ColorTheme==THEME.WHITE);

            StringData.ChangeLayout(ColorTheme == THEME.WHITE);
        }

        public static void ChangeToka()
        {
            if (ColorToka)
            {
                setTokaResources();
            }
        }
        public static void setTokaResources()
        {
            var backcolor = ResourceKanri.BackGround;
            // Keeps the background's RGB and uses Opacity as alpha. A background of (10, 20, 30)
            // with the default 180 gives ARGB (180, 10, 20, 30).
            var color = Color.FromArgb(Opacity, backcolor.R, backcolor.G, backcolor.B);
            ResourceKanri.GetDictResource(ResourceKanri.TEMA).Values.SetResource("MessageBackColor", color);
        }

        public static void ChangeColor()
        {
            if (ColorSelect == 11)
            {
                settingDefaultColor();
            }
            ColorManagementPage.windows_init();
        }
        /// <summary>
        /// 設定ファイルのあるアプリデータのフォルダ (無ければ作る)
        /// </summary>
        public static string appData()
        {
            // The folder is the one that holds Config.ConfigPath. CreateDirectory does nothing
            // when the folder already exists, so repeated calls return the same path.
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Config.ConfigPath));
            System.IO.Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// 列挙の設定: Open は設定が読めたか、Num はその値
        /// </summary>
        public class EnumSetting
        {
            public bool Open { get; set; }
            public int Num { get; set; }
        }

        /// <summary>
        /// int.TryParse sets num to 0 on failure. A missing or non-numeric value gives Open false
        /// and Num 0, while the text "7" gives Open true and Num 7. Open is what tells a stored 0
        /// apart from an unreadable value.
        /// </summary>
        public static EnumSetting GetEnumSetting(EnumName name)
        {
            var setting = new EnumSetting();
            setting.Open = int.TryParse(Config.ReadString(name.ToString()), out int num);
            setting.Num = num;
            return setting;
        }

        /// <summary>
        /// The key is the name of the EnumName member, the same key GetEnumSetting reads.
        /// </summary>
        public static void SetEnumSetting(EnumName name, int num)
        {
            Config.WriteInt(name.ToString(), num);
        }

        /// <summary>
        /// コンボボックスの番号を設定に書く。テーマは ColorTheme に THEME の名前で書く
        /// </summary>
        public static void setEnumIndexFromNum(EnumName name, int num)
        {
            if (name == EnumName.THEME)
            {
                ColorTheme = (THEME)num;
            }
            else
            {
                SetEnumSetting(name, num);
            }
        }

        // テーマの影 (WHITE, LIGHT, DARK)
        public static DropShadowEffect DropShadowEffect1
        {
            // Each get builds a new effect object, so separate theme applications do not share one
            // instance.
            get { return new DropShadowEffect { Color = Colors.Gray, ShadowDepth = 2, Opacity = 0.5 }; }
        }
        public static DropShadowEffect DropShadowEffect2
        {
            get { return new DropShadowEffect { Color = Colors.Gray, ShadowDepth = 3, Opacity = 0.6 }; }
        }
        public static DropShadowEffect DropShadowEffect3
        {
            get { return new DropShadowEffect { Color = Colors.Black, ShadowDepth = 3, Opacity = 0.8 }; }
        }

        // 三色のうち一番暗い色
        public static Color Comparison(Color color1, Color color2, Color color3)
        {
            return Syokuseiyougo.Comparison(color1, Syokuseiyougo.Comparison(color2, color3));
        }

        /// <summary>
        /// When Utility.Judge returns false for the DARK check and ColorThemeDefaultColor, the
        /// theme is switched to WHITE and applied. Otherwise nothing changes.
        /// </summary>
        public static void settingDefaultColor()
        {
            if (!Utility.Judge(ColorTheme == THEME.DARK, ConfigName.ColorThemeDefaultColor))
            {
                ColorTheme = THEME.WHITE;
                ChangeTheme();
            }
        }


    }
}
