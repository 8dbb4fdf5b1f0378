/*
 * Supplies code-behind for the card creation setting pages. Most of the pages add nothing here.
 * Several pages expose ResetAndReturn or Reset so that a shared page instance can be reused.
 * Setting2Status.Reset restores the default point budget and the combo box selections, and refills
 * the bound number list. It works through the static MainWindow.setting2_status, so MainWindow's
 * constructor must have created that page first. The small structs each wrap a single int behind a
 * Value property so it can be bound.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using static Raldelio.MainWindow;

namespace Raldelio
{
    /// <summary>
    /// CreateSetting0.xaml の相互作用ロジック
    /// </summary>
    public partial class CreateSetting0 : Page
    {
    }

    /// <summary>
    /// CardCreateSetting1.xaml の相互作用ロジック
    /// </summary>
    public partial class CreateSetting1 : Page
    {

        /// <summary>
        /// Returns the same instance, so a caller can pass the result straight to Navigate and
        /// reuse the page.
        /// </summary>
        public CreateSetting1 ResetAndReturn()
        {
            return this;
        }

    }
    /// <summary>
    /// CardCreateSetting2.xaml の相互作用ロジック
    /// </summary>
    public partial class CreateSetting2 : Page
    {
        /// <summary>
        /// Returns this instance whatever flag is, and flag defaults to false.
        /// </summary>
        public CreateSetting2 ResetAndReturn(bool flag = false)
        {
            return this;
        }




    }

    /// <summary>
    /// Setting1Inline1.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting1Inline1 : Page
    {
    }

    /// <summary>
    /// Setting1Inline2.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting1Inline2 : Page
    {
    }

    /// <summary>
    /// Setting1Inline3.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting1Inline3 : Page
    {
    }

    /// <summary>
    /// Setting1Inline4.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting1Inline4 : Page
    {
    }

    /// <summary>
    /// Holds one int behind Value, and the readonly getter lets the property be read on readonly
    /// copies without a defensive copy.
    /// </summary>
    public struct ColorValue
    {
        /// <summary>
        /// Starts at 0 until Value is set, because the struct has no constructor.
        /// </summary>
        private int c_value;

        public int Value { readonly get { return this.c_value; } set { this.c_value = value; } }
    }

    /// <summary>
    /// Setting2Base.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting2Base : Page
    {
        /// <summary>
        /// Public and never assigned in this class, so it stays null until some other code sets it.
        /// </summary>
        public List<SelectColor> colors;

        
        public void ResetImage1()
        {
            
        }

        public void ResetImage2()
        {
            
        }

    }

    public struct RGBValue
    {
        private int c_value;

        public int Value { readonly get { return this.c_value; } set { this.c_value = value; } }
    }

    /// <summary>
    /// Setting2CreateBy.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting2CreatedBy : Page
    {
        public Setting2CreatedBy()
        {
            // Loads the XAML, which must run before Reset because Reset uses the named
            // CreatedByInput and CheckFlag controls.
            InitializeComponent();
        }

        public void Reset()
        {
            // Sets both fields to empty strings rather than null, so later reads of Text get ""
            // after a reset.
            this.CreatedByInput.Text = "";
            this.CheckFlag.Text = "";
        }
    }

    /// <summary>
    /// Setting2Image.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting2Image : Page
    {
        public void Reset()
        {
        }
    }

    /// <summary>
    /// Setting2Name.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting2Name : Page
    {
    }

    /// <summary>
    /// Setting2Status.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting2Status : Page
    {
        /// <summary>
        /// Point budget. After Reset, maximum is 100, remaining equals maximum (100), total is 0,
        /// skill is 20 and combo is 1.
        /// </summary>
        public int maximum_point;
        public int skill_point;
        public int total_point;
        public int remaining_point;
        public int combo_point;

        /// <summary>
        /// Five slots each, which matches the five numbers that Reset adds to DisplayPoints.
        /// </summary>
        public int[] attack_num;
        public int[] difence_num;

        public int[] attack_point;
        public int[] difence_point;

        /// <summary>
        /// Get-only and created once, so Reset clears and refills this same collection instead of
        /// replacing it, and bindings to it stay attached.
        /// </summary>
        public ObservableCollection<BindingNumber> DisplayPoints { get; } = new ObservableCollection<BindingNumber>();

        public Setting2Status()
        {
            InitializeComponent();
        }

        
        public void SettingFormCombo()
        {
            
        }


        public void settingCardForm()
        {
            
        }

        public void Reset()
        {
            maximum_point = 100;
            skill_point = 20;
            total_point = 0;
            // Runs after maximum_point is set, so remaining starts at 100.
            remaining_point = maximum_point;
            combo_point = 1;
            // Builds new arrays on each Reset, so any reference to the old arrays held elsewhere
            // keeps the old values.
            attack_num = new int[] { 1, 1, 0, 0, 0 };
            attack_point = new int[] { 1, 2, 0, 0, 0 };
            difence_num = new int[] { 1, 1, 0, 0, 0 };
            difence_point = new int[] { 1, 2, 0, 0, 0 };
            
                // Selects the first ComboBoxItem whose Tag is 3 and skips entries that are not
                // ComboBoxItem. The (int) cast unboxes, so a Tag holding a string or null throws
                // instead of being skipped.
                foreach(var a in setting2_status.AttackC.Items)
                {
                    if (a is ComboBoxItem item)
                    {
                        if ((int)item.Tag == 3)
                        {
                            setting2_status.AttackC.SelectedItem = item;
                            break;
                        }
                    }
                }
                foreach (var a in setting2_status.DifenceC.Items)
                {
                    if (a is ComboBoxItem item)
                    {
                        if ((int)item.Tag == 3)
                        {
                            setting2_status.DifenceC.SelectedItem = item;
                            break;
                        }
                    }
                }

            // Clears before refilling, because setCollection only appends; without the clear, each
            // reset would add another 1..5.
            setting2_status.DisplayPoints.Clear();
            setting2_status.setCollection(setting2_status.DisplayPoints, 5);
            setting2_status.setComboIndex();
            setting2_status.setPointContent();
            // setComboIndex already set index 0 on both boxes; the boxes end on their first item,
            // replacing the Tag-3 choice made above.
            setting2_status.AttackC.SelectedIndex = 0;
            setting2_status.DifenceC.SelectedIndex = 0;

        }

        /// <summary>
        /// Selects the SkillPowC item whose Tag, read as text, parses to combo_point. For example,
        /// after Reset combo_point is 1, so the item tagged 1 is selected. There is no break, so
        /// the last match wins. A null or non-numeric Tag throws.
        /// </summary>
        public void setComboIndex()
        {
            var items = this.SkillPowC.Items;
            foreach (var item in items)
            {
                if (item is ComboBoxItem c_item)
                {
                    if (int.Parse(c_item.Tag.ToString()) == combo_point)
                    {
                        this.SkillPowC.SelectedItem = c_item;
                    }
                }
            }
            this.AttackC.SelectedIndex = 0;
            this.DifenceC.SelectedIndex = 0;
        }

        public void calculationADPoint()
        {
        }

        public void calculationRemainingPoint()
        {
            
        }

        public void setPointContent()
        {
            
        }

        /// <summary>
        /// Appends items valued 1 through num, so num 5 adds 1,2,3,4,5 and num 0 or less adds
        /// nothing. It does not clear the collection first.
        /// </summary>
        public void setCollection(ObservableCollection<BindingNumber> collection, int num)
        {
            // 1 から num までの番号を加える
            for (int i = 1; i <= num; i++)
            {
                collection.Add(new BindingNumber { Value = i });
            }
        }



        public void pointCalculation()
        {

        }
    }

    /// <summary>
    /// Because this is a struct, each item in DisplayPoints is its own copy, and changing a copy's
    /// Value does not change the item stored in the collection.
    /// </summary>
    public struct BindingNumber
    {
        private int c_value;

        public int Value { readonly get { return this.c_value; } set { this.c_value = value; } }
    }

    /// <summary>
    /// Setting2Text.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting2Text : Page
    {
        public void Reset()
        {
        }
    }

}
