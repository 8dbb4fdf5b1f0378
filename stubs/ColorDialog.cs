// Stand-in for the outside ColorDialogForWPF library (a WPF colour-picker dialog), which no
// package registry serves. It holds only the members that SettingDialog and ColorPickerButton
// use: the dialog's starting colour, its captions and its list of custom colours.
using System.Collections.Generic;
using System.Windows.Media;

namespace ColorDialogForWPF {
    public class ColorDialog {
        public int[] StartingColorRGB { get; set; }
        public bool ChecksUnusedCustomColors { get; set; }
        public bool ClearDeleteCustomColors { get; set; }
        public string ColorDetermined { get; set; }
        public string ColorText { get; set; }
        public string OtherMethodText { get; set; }
        public string Cancel { get; set; }
        public List<Color> CustomColors { get; } = new List<Color>();

        // Takes the given colours as the dialog's custom colours, replacing the old ones when
        // ClearDeleteCustomColors is set.
        public void CheckCustomColors(IEnumerable<Color> colors) {
            if(ClearDeleteCustomColors)
                CustomColors.Clear();
            CustomColors.AddRange(colors);
        }
    }
}
