using System;
using System.Windows;
using System.Windows.Controls;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace Raldelio
{
    /// <summary>
    /// Setting2.xaml の相互作用ロジック
    /// </summary>
    public partial class CreateSettingS2 : Page
    {

        public CreateSettingS2 ResetAndReturn()
        {
            return this;
        }
        
    }

    /// <summary>
    /// SelectTypePage.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectTypePage : Page
    {
    }

    /// <summary>
    /// Comparison for sorting entries by name and value, in the shape of a
    /// Comparison&lt;String&gt;.
    /// </summary>
    public class MojiHikaku
    {
        public static int Hikaku(String str1, String str2)
        {
            // A leading "*" sorts first; two starred strings are compared like the others.
            if (str1.IndexOf("*") == 0 && str2.IndexOf("*") != 0)
                return -1;
            if (str2.IndexOf("*") == 0 && str1.IndexOf("*") != 0)
                return 1;
            Regex r1 = new Regex("[0-9]+");
            // Matches a single digit only at the end, so "ab12" becomes "ab1" and gives a count of
            // 3.
            Regex r2 = new Regex("[0-9]$");

            String p_str1 = pow(r1.Replace(str1, ""));
            String p_str2 = pow(r1.Replace(str2, ""));

            const String separator = "0Z";
            int d_count1 = r2.Replace(str1, "").Length;
            int d_count2 = r2.Replace(str2, "").Length;

            // String.CompareTo is culture-sensitive, so the order of the keys follows the current
            // culture. Equal keys are ordered by pow of the whole strings, which holds their number.
            int c = (p_str1 + separator + d_count1.ToString()).CompareTo(p_str2 + separator + d_count2.ToString());
            return c != 0 ? c : pow(str1).CompareTo(pow(str2));
        }

        private static String pow(String str)
        {
            // Looks for the full-width brackets "（" and "）", not ASCII parentheses.
            Regex sign = new Regex("（[+-]）");
            Match s = sign.Match(str);
            const String separator = "0Z";
            String ustr;
            if (s.Value == "（+）")
                ustr = "＝0ＡＡ＝";
            else
                ustr = "＝＝ＡＡ";
            // Leading zeros are kept in the match, so "007" and "7" give different keys.
            Regex r1 = new Regex("0*[1-9][0-9]*");
            Match m = r1.Match(str);

            return (ustr + separator + m.Value);
        }
    }
}
