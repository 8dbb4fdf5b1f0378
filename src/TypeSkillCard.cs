/*
 * A TypeCard whose chunk data resolves the card's tags and effect, then appends further tags from
 * PeroNodeToOtherSkill. Drawing adds a CharaCost figure to the form box and moves the effect text
 * up to start at y 556 in LineColor. It also draws a single partition line at TextAreaY instead of
 * the two tag lines.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Media;
using Rectangle = System.Drawing.Rectangle;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace Raldelio {
    class TypeSkillCard : TypeCard {
        // フィールド
        public int CharaCost { get; set; }

        // メソッド
        public TypeSkillCard() : base() {
        }

        // チャンクデータを抜き出す
        protected override void setChunkData(byte[] data) {
            base.setChunkData(data);
            int num = byte2ToInt(data[10], data[11]);
            var vars = CardDataBase.PeroNodeToSkill(id, num);
            // Each non-null tag goes into the first empty slot of tags. Array.FindIndex returns -1
            // when no slot is left, and tags[-1] then throws IndexOutOfRangeException, so tags
            // needs room for all of them. Slots filled by an earlier read stay occupied.
            foreach(var t in vars.Types) {
                if(t != null) {
                    tags[Array.FindIndex(tags, t2 => t2 == null)] = t;
                }
            }
            // Appended after the card's own tags; a null result adds none.
            var other_skill_vars = CardDataBase.PeroNodeToOtherSkill(id);
            if(other_skill_vars != null)
                foreach(var t in other_skill_vars) {
                    if(t != null) {
                        tags[Array.FindIndex(tags, t2 => t2 == null)] = t;
                    }
                }
            effect = vars.Effect;
        }

        // 図を描画するメソッド
        protected override void drawForm() {
            using(Graphics g = Graphics.FromImage(CardImage)) {
                Font font = new Font("源ノ角ゴシック JP Bold", 50, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                // A null form skips the form text but not the cost.
                if(form != null) {
                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    RectangleF rect = new RectangleF(FormX1, FormY1 + 5, FormX2 - FormX1, FormY2 - FormY1 - 5);
                    StringFormat strFormat = new StringFormat();

                    strFormat.LineAlignment = StringAlignment.Near;

                    strFormat.Alignment = StringAlignment.Center;

                    g.DrawString(form, font, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
                }

                if(CharaCost != 0) {
                    // The small 22-px font is used only when the form is null or empty and the
                    // name has at most two characters; otherwise the font is 50 px.
                    if((form == null && name.Length <= 2) || (form != null && form.Length == 0 && name.Length <= 2)) {
                        font = new Font("HGP創英角ﾎﾟｯﾌﾟ体", 22, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                    } else {
                        font = new Font("HGP創英角ﾎﾟｯﾌﾟ体", 50, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                    }
                    // Drawn at a point rather than in a box. x is 564 + 75 + 5 = 644, and y is the
                    // form box's middle (75) minus half the font size, so 75 - 25 = 50 for 50 px.
                    g.DrawString(CharaCost.ToString(), font, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), FormX1 + (FormX2 - FormX1) / 2 + 5, (FormY1 + (FormY2 - FormY1) / 2) - font.Size / 2, StringFormat.GenericTypographic);
                }

            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        protected override void drawText() {
            // Wraps inside x 82..662 and y 556..950, in LineColor rather than BaseColor.
            drawTextAreaString(effect, GazoX1 + EffectMargin, 556, GazoX2 - EffectMargin, StatusY2 - 20, "源ノ角ゴシック JP Medium", 25, LineColor[0], LineColor[1], LineColor[2]);
        }
        protected override void drawPartitionLine() {
            // A 2-px line at 652, covering rows 651 and 652.
            drawHolizontalLineMyColor(TextAreaY, GazoX1, GazoX2, 2);
        }
        protected override void fillTextAreaRGB() {
            // Starts 10 px lower than drawText's box, centred, in BaseColor.
            drawMojiColor(effect, GazoX1 + EffectMargin, 566, GazoX2 - EffectMargin, StatusY2, "源ノ角ゴシック JP Medium", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
        }
    }
}
