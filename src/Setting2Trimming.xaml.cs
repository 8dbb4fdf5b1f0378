/*
 * Holds the state of the image cropping page: the opened image, the crop size and center, the
 * magnification and counters. Reset restores the defaults without touching the loaded image or
 * file name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Ink;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Raldelio
{
    /// <summary>
    /// Setting2Trimming.xaml の相互作用ロジック
    /// </summary>
    public partial class Setting2Trimming : Page
    {
        public BitmapImage OpenImg;
        public System.Drawing.Bitmap ImgBit;
        public String file_name;

        public int trimming_x;
        public int trimming_y;
        public int center_x;
        public int center_y;
        public int img_height;
        public int img_width;
        public int magnification; //拡大率
        public bool changed_flag;
        public int border_count;
        public int canvas_count;

        
        public void deleteStroke()
        {
            
        }

        public void backStroke()
        {
            
        }

        public void changePenWeight(int weight)
        {
            
        }

        public void upPenWeight()
        {
            
        }

        public void Reset()
        {
            // Default crop box is 288 wide by 405 high.
            trimming_x = 288;
            trimming_y = 405;
            magnification = 155;
            changed_flag = false;
            // The center is half the crop size with integer division: 288/2 gives 144, and 405/2
            // gives 202.
            center_x = 144;
            center_y = 202;
            border_count = 4;
            canvas_count = 4;

        }
    }
}
