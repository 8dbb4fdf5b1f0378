/*
 * Adds a static MaxWindow flag to MyTop, shared across all instances, and a public tag list to
 * SettingT1, which starts null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data.SQLite;
using Microsoft.CSharp.RuntimeBinder;

namespace Raldelio
{
    public partial class MyTop : Page
    {
        public static bool MaxWindow;
    }

    /// <summary>
    /// SettingT1.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingT1 : Page
    {
        public List<Tag> tags;

        
    }

    /// <summary>
    /// SettingT2.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingT2 : Page
    {
    }
}
