/*
 * Code-behind for a colour panel with a settable CurrentColor. OffButton greys out five buttons by
 * lowering their opacity to 0.6 and showing the overlay element paired with each.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Raldelio {
    /// <summary>
    /// ColorPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class ColorPanel : UserControl {
        /*
         * プロパティ
         */
        public Color CurrentColor { get; set; }

        /*
         * メソッド
         */
        public ColorPanel() {
            InitializeComponent();
        }

        public void OffButton() {
            // Each overlay becomes visible together with its dimmed button.
            okMouse.Visibility = Visibility.Visible;
            okButton.Opacity = 0.6;
            cancelMouse.Visibility = Visibility.Visible;
            cancelButton.Opacity = 0.6;
            addMouse.Visibility = Visibility.Visible;
            addButton.Opacity = 0.6;
            plusMouse.Visibility = Visibility.Visible;
            plusButton.Opacity = 0.6;
            decisionMouse.Visibility = Visibility.Visible;
            decisionButton.Opacity = 0.6;
        }
    }
}
