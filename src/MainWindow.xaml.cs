/*
 * Serves as the application's navigation window and as a registry of shared pages. The constructor
 * stores itself in the static window field and sets up the database tables. It then creates one
 * instance of each setting page in a static field, so pages reach each other through these fields
 * instead of creating new ones. It then applies the saved theme, restores the window size only
 * when configured, and navigates to Title.xaml. The statics are written in the constructor, so
 * nothing may read them before the window is built.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;

namespace Raldelio
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : NavigationWindow
    {
        public static MainWindow window;

        /// <summary>
        /// Typed as Object, so readers must cast it to whatever they expect.
        /// </summary>
        public static Object card;
        public static ForestList forests;

        public static CreateSetting0 setting0_page;
        public static CreateSetting1 setting1_page;
        public static Setting1Inline1 setting1_inline1;
        public static Setting1Inline2 setting1_inline2;
        public static Setting1Inline3 setting1_inline3;
        public static Setting1Inline4 setting1_inline4;
        public static CreateSetting2 setting2_page;
        public static Setting2Base setting2_base;
        public static Setting2Image setting2_image;
        public static Setting2Trimming setting2_trimming;
        public static Setting2Status setting2_status;
        public static Setting2CreatedBy setting2_createdby;
        public static SelectTypePage select_type_page;
        public static Setting2Name setting2_name;
        public static Setting2Text setting2_text;
        public static SettingProgramPage setting_program_page;
        public static SettingT1 setting_t1;
        public static SettingT2 setting_t2;

        public static CreateSettingS1 setting_s_page;
        public static CreateSettingS2 setting_s2_page;
        public static PrintSelect print_select_page;

        /// <summary>
        /// Static, so one brush value is shared by every reader rather than held per window.
        /// </summary>
        public static System.Windows.Media.Brush WindowBackground { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            // Set before the pages and database setup run, so code called from them can already
            // reach the window through this field.
            window = this;
            // Runs before any page is created, so page constructors that use the database find the
            // tables ready.
            CardDataBase.setTables();

            setting0_page = new CreateSetting0();
            setting1_page = new CreateSetting1();
            setting1_inline1 = new Setting1Inline1();
            setting1_inline2 = new Setting1Inline2();
            setting1_inline3 = new Setting1Inline3();
            setting1_inline4 = new Setting1Inline4();
            setting2_page = new CreateSetting2();
            setting2_base = new Setting2Base();
            setting2_image = new Setting2Image();
            setting2_trimming = new Setting2Trimming();
            setting2_status = new Setting2Status();
            setting2_createdby = new Setting2CreatedBy();
            select_type_page = new SelectTypePage();
            setting2_name = new Setting2Name();
            setting2_text = new Setting2Text();
            setting_program_page = new SettingProgramPage();
            setting_t1 = new SettingT1();
            setting_t2 = new SettingT2();
            setting_s_page = new CreateSettingS1();
            setting_s2_page = new CreateSettingS2();
            print_select_page = new PrintSelect();

            // 保存されたテーマとウィンドウの大きさ
            Raldelio.Title.ChangeTheme();
            // The size is restored only when the reSizeWindow setting is true; otherwise the
            // window keeps its XAML size.
            if (Config.ReadBool("reSizeWindow"))
                SettingProgramPage.Read();

            // Navigates last, so every static page field is set by the time the title page
            // appears.
            Navigate(new Uri("Title.xaml", UriKind.Relative));
        }
    }
}
