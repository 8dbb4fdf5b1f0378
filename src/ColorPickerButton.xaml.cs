/*
 * User control that passes an assigned colour on to its Pallet element and to a new colour dialog,
 * and shows a caption through MyText.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ColorDialogForWPF;

namespace Raldelio {
    /// <summary>
    /// ColorPickerButton.xaml の相互作用ロジック
    /// </summary>
    public partial class ColorPickerButton : UserControl {
        public static readonly DependencyProperty MyTextProperty =
            DependencyProperty.Register("MyText", typeof(string), typeof(ColorPickerButton));

        public ColorPickerButton() {
            InitializeComponent();
        }

        public Color CurrentColor {
            // Reading goes through Pallet.CurrentColor; writing keeps only R, G and B and drops
            // alpha.
            get => Pallet.CurrentColor;
            set {
                int r = value.R;
                int g = value.G;
                int b = value.B;
                // The dialog comes from SettingDialog.CreateColorDialog and gets the same RGB as
                // its starting colour. It is local, so it is not kept after the setter returns.
                ColorDialog cd = SettingDialog.CreateColorDialog();
                Pallet.CurrentColor = Color.FromRgb((byte)r, (byte)g, (byte)b);
                cd.StartingColorRGB = new int[] { r, g, b };
            }
        }

        public string MyText {
            get => text.Text;
            set => text.Text = value;
        }
    }
}
