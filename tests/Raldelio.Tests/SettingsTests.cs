using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Raldelio.Tests {
    /// <summary>
    /// The settings file (Config, ConfigMethods, Properties.Settings through it) and the name
    /// comparison. Each test points Config at its own temporary settings file.
    /// </summary>
    public class SettingsTests {
        static string UseNewConfig() {
            string path = Path.Combine(Path.GetTempPath(), "raldelio-test-" + Guid.NewGuid().ToString("N"), "Raldelio.config");
            Config.ConfigPath = path;
            return path;
        }

        [Fact]
        public void ValueWrittenWithConfigReadsBackFromTheFileAfterSave() {
            string path = UseNewConfig();

            var settings = Config.Read();
            settings.Set("HanretuNum", 3);
            settings.Set("TimerFromTime", "09:30:00");
            settings.Set("thumb", true);
            Config.Save();
            Config.WriteInt("ColorSelect", 11);

            Assert.True(File.Exists(path));
            Assert.Contains("HanretuNum", File.ReadAllText(path));

            // Another file does not hold them; back on the first they are read from the file.
            UseNewConfig();
            Assert.Null(Config.ReadDecimal("HanretuNum"));
            Config.ConfigPath = path;
            Assert.Equal(3m, Config.ReadDecimal("HanretuNum"));
            Assert.Equal(new TimeSpan(9, 30, 0), Config.ReadTime("TimerFromTime"));
            Assert.True(Config.ReadBool("thumb"));
            Assert.Equal(11, Config.ReadInt("ColorSelect"));
        }

        [Fact]
        public void MissingOrUnreadableValuesGiveTheirFallbacks() {
            UseNewConfig();
            Config.Write("thumb", "yes");
            Config.Write("HanretuNum", "many");

            Assert.False(Config.ReadBool("thumb"));
            Assert.False(Config.ReadBool("timer"));
            Assert.Null(Config.ReadDecimal("HanretuNum"));
            Assert.Null(Config.ReadTime("TimerToTime"));
            Assert.True(double.IsNaN(Config.ReadDouble("W")));
            Assert.Null(Config.ReadString("ColorTheme"));
            // Title's ColorSelect and Opacity catch this and use their own defaults.
            Assert.ThrowsAny<Exception>(() => Config.ReadInt("ColorSelect"));
            Assert.ThrowsAny<Exception>(() => Config.ReadByte("ColorTokaOpacity"));
            // SettingProgramPage.Save keeps the stored value, or the fallback when none is readable.
            Config.WriteBool("reSizeWindow", true);
            Assert.True(Config.StrGetBoolandBool("reSizeWindow", false));
            Assert.True(Config.StrGetBoolandBool("thumb", true));
        }

        [Fact]
        public void SafeModeReadsBackAndIsFalseWhenMissingOrUnreadable() {
            string path = UseNewConfig();
            Assert.False(FileDialogController.SafeMode);

            FileDialogController.SafeMode = true;
            Assert.True(FileDialogController.SafeMode);
            Assert.Equal("True", ConfigMethods.Read("safe_mode"));
            Assert.Contains("safe_mode", File.ReadAllText(path));

            FileDialogController.SafeMode = false;
            Assert.False(FileDialogController.SafeMode);

            ConfigMethods.Change(("safe_mode", "on"));
            Assert.False(FileDialogController.SafeMode);
        }

        [Fact]
        public void ColourDialogStartsOnTheStoredCustomColour() {
            UseNewConfig();
            Assert.Equal(new[] { 0, 0, 0 }, ConfigMethods.ReadColor());

            Config.WriteInt("CustomColor1", 0x1284F0);
            Assert.Equal(new[] { 0x12, 0x84, 0xF0 }, ConfigMethods.ReadColor());
        }

        [Fact]
        public void HikakuPutsStarredFirstThenOrdersBySignLengthAndNumber() {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try {
                // A leading star comes first; two starred names compare as the others do.
                Assert.Equal(-1, MojiHikaku.Hikaku("*b", "a"));
                Assert.Equal(1, MojiHikaku.Hikaku("a", "*b"));
                Assert.Equal(0, MojiHikaku.Hikaku("*b", "*b"));
                Assert.True(MojiHikaku.Hikaku("*名前10", "*名前2") > 0);

                // Only the full-width （+） is a sign: （-） and ASCII (+) sort as unsigned names.
                int plus = MojiHikaku.Hikaku("x（+）", "x（-）");
                Assert.NotEqual(0, plus);
                Assert.Equal(-Math.Sign(plus), Math.Sign(MojiHikaku.Hikaku("x（-）", "x（+）")));
                Assert.Equal(0, MojiHikaku.Hikaku("x（-）", "x（*）"));
                Assert.Equal(0, MojiHikaku.Hikaku("x(+)", "x(-)"));

                // Numbered names order by their length less one final digit: 2 before 10.
                Assert.True(MojiHikaku.Hikaku("名前2", "名前10") < 0);
                Assert.True(MojiHikaku.Hikaku("名前10", "名前2") > 0);
                // Of the same length, they order by their number.
                Assert.True(MojiHikaku.Hikaku("名前3", "名前2") > 0);
                Assert.True(MojiHikaku.Hikaku("名前12", "名前13") < 0);
            } finally {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
