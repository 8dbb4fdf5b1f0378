using System.Data.SQLite;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using Window = System.Windows.Window;
using Clipboard = System.Windows.Clipboard;

namespace Raldelio
{
    public partial class PrintSelect : Page
    {
    }
}
