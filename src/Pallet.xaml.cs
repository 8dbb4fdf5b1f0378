/*
 * Code-behind for the pallet control, exposing read-only UsePen and CurrentColor properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Raldelio {
    /// <summary>
    /// Pallet.xaml の相互作用ロジック
    /// </summary>
    public partial class Pallet : UserControl {
        public bool UsePen { get; }
        public Color CurrentColor { get; }
    }
}
