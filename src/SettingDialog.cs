/*
 * Static settings-UI helpers: a colour dialog preset from the stored colour and the constant
 * colour list, and a message box whose title gets a "設定 - " prefix.
 */
using ColorDialogForWPF;
using Microsoft.Win32;
using System.Windows;

namespace Raldelio {
    public class SettingDialog {

        public static ColorDialog CreateColorDialog() {
            var cd = new ColorDialog {
                StartingColorRGB = ConfigMethods.ReadColor(),
                ChecksUnusedCustomColors = false,
                ClearDeleteCustomColors = true,
                ColorDetermined = "色を決定",
                ColorText = "カスタム色の追加 >",
                OtherMethodText = "+",
                Cancel = "キャンセル",
            };
            // Custom colours are loaded after construction from Constants.COLOR_LIST.
            cd.CheckCustomColors(Constants.COLOR_LIST);

            return cd;
        }

        public static void ShowMessageDialog(string title, string content) {
            MessageBox.Show(content, "設定 - " + title);
        }
    }
}
