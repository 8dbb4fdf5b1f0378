// Stand-in for the time and number pickers of Extended WPF Toolkit (Xceed.Wpf.Toolkit.TimePicker
// and DecimalUpDown), which no package registry serves. Each is a text box whose Value is read
// from (and, for DecimalUpDown, written to) its text: the members SettingProgramPage uses
// (TimePicker.Value as DateTime?, TimePicker.Text, DecimalUpDown.Value as decimal?).
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit {
    public class TimePicker : TextBox {
        // The time in the text (today's date), or null when the text holds none.
        public DateTime? Value {
            get => DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out DateTime time) ? DateTime.Today + time.TimeOfDay : (DateTime?)null;
        }
    }

    public class DecimalUpDown : TextBox {
        // The number in the text, or null when the text holds none.
        public decimal? Value {
            get => decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal number) ? number : (decimal?)null;
            set => Text = value == null ? "" : value.Value.ToString(CultureInfo.CurrentCulture);
        }
    }
}
