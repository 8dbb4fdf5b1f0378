using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Raldelio
{
    /// <summary>
    /// 印刷を選択するページを表示します。
    /// </summary>
    public partial class PrintSelect : Page
    {
    }
}
