/*
 * A TypeCard whose chunk data yields MType, Power and Cost after the id. The database supplies the
 * tag and BasePower, and form becomes MType padded to three places with a 型 suffix. drawText
 * replaces the effect text with a grid of rules, a small signature, and labelled Power and cost
 * numbers in black. fillTextAreaRGB adds two labels at fixed points.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace Raldelio {
    partial class TypeWazaCard : TypeCard {
        // 定数
        protected const int num_space = 50;

        protected const int ad_y = 770;
        protected const int ad_num0_y = 820;
        protected const int ad_num1_y = 870;
        protected const int ad_num2_y = 920;

        protected const int attack_x = 140;
        protected const int defence_x = 604;

        protected const int cost_y_plus = 50;

        /// <summary>
        /// Numbers sit below these rules: Power 8 px below iryoku_y, and each cost cost_y_plus (50)
        /// px below its rule.
        /// </summary>
        protected const int iryoku_y = 732;
        protected const int iryoku_x = 240;
        protected const int cost_y_0 = 702;
        protected const int cost_y_1 = 782;
        protected const int cost_x = 190;

        protected const int basepower_x = 522;

        // フィールド
        public int MType { get; set; }
        public int Power { get; set; }
        public int Cost { get; set; }
        public int BasePower { get; set; }
        public int CharaCost { get; set; }

        // メソッド
        public TypeWazaCard() : base() {
        }

        // チャンクデータを抜き出す
        protected override void setChunkData(byte[] data) {
            base.setChunkData(data);
            var vars = CardDataBase.PeroNodeToWaza(id);
            // tags must already have a slot 0.
            tags[0] = vars.Type;
            // Bytes 10..15 hold three base-255 pairs: MType, Power and Cost. For example, 0,12
            // gives MType 12 and form " 12型".
            MType = byte2ToInt(data[10], data[11]);
            Power = byte2ToInt(data[12], data[13]);
            Cost = byte2ToInt(data[14], data[15]);
            BasePower = vars.BasePower;
            form = spaceCalculation(MType, 3) + "型";
        }

        // 図を描画するメソッド
        protected override void drawText() {
            // The rule at iryoku_y is drawn twice: across the picture width, and again from
            // StatusX1 (40) to the centre at 372.
            drawHolizontalLineMyColor(iryoku_y, GazoX1, GazoX2, 1);
            drawHolizontalLineMyColor(iryoku_y, StatusX1, GazoX1 + (GazoX2 - GazoX1) / 2, 1);
            drawHolizontalLineMyColor(cost_y_0, GazoX1, GazoX2, 1);
            drawHolizontalLineMyColor(cost_y_1, StatusX1, GazoX2, 1);
            drawHolizontalLineMyColor(GazoY2 - 60, GazoX1, GazoX2, 1);

            using(Graphics g = Graphics.FromImage(CardImage)) {
                Font font_man = new Font("Otakumoji F18", 4, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                RectangleF rect_man = new RectangleF(307, iryoku_y - 22, 188, 140);
                StringFormat strFormat_man = new StringFormat();

                strFormat_man.LineAlignment = StringAlignment.Near;
                strFormat_man.Alignment = StringAlignment.Far;

                g.DrawString("raldelio", font_man, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect_man, strFormat_man);
            }

            drawMojiCenter("知力", iryoku_x, cost_y_0, 0, 0, "メイリオ", 30);
            // Power below 1000 is padded to three places at x 240; four-digit values start at x
            // 214.
            if(Power < 1000) {
                drawMojiColor(spaceCalculation(Power, 3), iryoku_x, iryoku_y + 8, 0, 0, "Consolas", 50, 0, 0, 0);
            } else {
                drawMojiColor(spaceCalculation(Power, 4), iryoku_x - 30 + 4, iryoku_y + 8, 0, 0, "Consolas", 50, 0, 0, 0);
            }

            drawMojiCenter("コスト", cost_x, cost_y_0, 0, 0, "メイリオ", 30);
            // Cost is padded to two places at x 105, at y 752.
            drawMojiColor(spaceCalculation(Cost, 2), StatusX1 + 80 - 15, cost_y_0 + cost_y_plus, 0, 0, "Consolas", 50, 0, 0, 0);
            // A non-zero CharaCost adds a second label and its number, followed by "-", on the
            // lower row at y 832; zero shows "--" there instead.
            if(CharaCost != 0) {
                drawMojiCenter("コスト", GazoX1 + 75, cost_y_1, 0, 0, "メイリオ", 30);
                drawMojiColor(spaceCalculation(CharaCost, 2) + "-", StatusX1 + 80 - 15, cost_y_1 + cost_y_plus, 0, 0, "Consolas", 50, 0, 0, 0);
            } else {
                drawMojiColor("--", StatusX1 + 80 - 15, cost_y_1 + cost_y_plus, 0, 0, "Consolas", 50, 0, 0, 0);
            }
        }
        protected override void drawPartitionLine() {
            // Same two 1-px lines as the base version.
            drawHolizontalLineMyColor(Tag1Y, GazoX1, GazoX2, 1);
            drawHolizontalLineMyColor(Tag2Y, GazoX1, GazoX2, 1);
        }
        protected override void fillTextAreaRGB() {
            // Both labels are laid out from fixed points, with 0 leaving the box unbounded.
            drawMojiColor("攻撃", 576, 754, 0, 0, "源ノ角ゴシック JP Medium", 35, BaseColor[0], BaseColor[1], BaseColor[2]);
            drawMojiColor("防御", 36, 754, 0, 0, "源ノ角ゴシック JP Medium", 35, BaseColor[0], BaseColor[1], BaseColor[2]);
        }
    }
}
