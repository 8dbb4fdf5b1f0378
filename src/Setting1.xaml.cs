/*
 * Adds the first step page, CreateSettingS1, and the Element record. The page holds a page number,
 * a page type and a tag list. Back opens a new CreateSetting0, and Next reuses the shared
 * second-step page from MainWindow after resetting it.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Raldelio
{
    /// <summary>
    /// Setting1.xaml の相互作用ロジック
    /// </summary>
    public partial class CreateSettingS1 : Page
    {
        public int page_num;

        public int page_type;
        public List<Tag> tags;

        public CreateSettingS1()
        {
            InitializeComponent();
        }

        public void settingLabel(int card_type)
        {
        }

        public void Click_Back(object sender, RoutedEventArgs e)
        {
            // Builds a new CreateSetting0 each time instead of using MainWindow.setting0_page, so
            // any state on the shared instance is not shown.
            CreateSetting0 setting = new CreateSetting0();
            this.NavigationService.Navigate(setting);
        }

        public void Click_Next(object sender, RoutedEventArgs e)
        {
            // Resets the shared page before navigating, so the next step starts from its defaults.
            this.NavigationService.Navigate(MainWindow.setting_s2_page.ResetAndReturn());
        }
    }

    /// <summary>
    /// Internal struct with id, display and sort strings, effect text and a shared List&lt;Tag&gt;
    /// reference.
    /// </summary>
    struct Element
    {
        private int id;
        private String display_str;
        private String sort_str;
        private String effect;
        private List<Tag> tags;
             
        public int Id { readonly get { return this.id; } set { this.id = value; } }
        public String DisplayStr { readonly get { return this.display_str; } set { this.display_str = value; } }
        public String SortStr { readonly get { return this.sort_str; } set { this.sort_str = value; } }
        public String Effect { readonly get { return this.effect; } set { this.effect = value; } }
        public List<Tag> Tags { readonly get { return this.tags; } set { this.tags = value; } }
    }
}
