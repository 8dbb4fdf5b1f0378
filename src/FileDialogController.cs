/*
 * Exposes a static SafeMode flag kept in the configuration under the key safe_mode.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using ColorDialogForWPF;

namespace Raldelio {
    /// <summary>
    /// ファイルダイアログを扱う
    /// </summary>
    public class FileDialogController {
        /*
         * プロパティ
         */
        // SafeModeのセッター
        public static bool SafeMode {
            // A stored value that bool.Parse rejects reads as false instead of throwing.
            get {
                try {
                    return bool.Parse(ConfigMethods.Read("safe_mode"));
                } catch(FormatException) {
                    return false;
                }
            }
            set {
                string val;
                // Writes "True" or "False", which bool.Parse in the getter accepts.
                if(value == true)
                    val = "True";
                else
                    val = "False";

                ConfigMethods.Change(new ValueTuple<string, string?>("safe_mode", val));
            }
        }
    }
}
