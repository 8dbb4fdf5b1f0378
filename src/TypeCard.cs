/*
 * Common renderer for the database-driven card kinds. drawImage fills base and edge colours, then
 * draws name, form, effect text, tags, partition lines and the credit line. It finishes by merging
 * either the trimming image or the under-card overlay. Subclasses override setChunkData to turn
 * the id and node numbers into tags and effect text, and override drawText, drawForm or
 * drawPartitionLine to change the layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using Rectangle = System.Drawing.Rectangle;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace Raldelio {
    // IPPANカード用の切り口
    partial class TypeCard : BaseCard {
        // フィールド
        protected Tag[] tags;
        /// <summary>
        /// tags is assigned only through setTags and is indexed directly by the subclass
        /// setChunkData overrides, so it must be set, with room for the tags, before chunk data is
        /// read.
        /// </summary>
        protected int id;
        protected string effect;
        protected const int EffectMargin = 10;
        protected const int TextAreaY = 652;
        protected const int TextPaddingY1 = 10;
        protected const int TextPaddingY2 = 10;
        protected const int TextPaddingX = 15;
        // 効果の枠を上にずらす量 (枠の上端が TextAreaY に来る)
        protected const int EFFECT_YSHIFT = 10;

        // タグの更新
        public void setTags(Tag[] tags) {
            this.tags = tags;
        }
        // セッター
        public int Id {
            set { id = value; }
        }
        public string Effect {
            get { return effect; }
            set { effect = value; }
        }

        public TypeCard() {
        }

        // チャンクデータ系メソッド
        // チャンクデータを抜き出す
        protected override void setChunkData(byte[] data) {
            // Reads only the first pair; for example, bytes 0,5 set id to 5.
            id = byte2ToInt(data[0], data[1]);
        }

        // 図を描画するメソッド
        protected override void drawImage() {
            // Colours go first because fillBaseRGB clears the card to white; all text and lines go
            // on top.
            fillBaseRGB();
            fillEdgeRGB();
            drawName();
            drawForm();
            drawText();
            drawStrTags();
            drawPartitionLine();
            // The credit line is skipped only for a null user_name; an empty string still draws
            // it.
            if(user_name != null) {
                drawCreatedBy();
            }
            // Trimming takes priority, so the under-card overlay is not applied while TrimmingFlag
            // is set, even if under_check is true.
            if(TrimmingFlag) {
                trimmingImage();
            } else if(under_check) {
                fillUnderCardImage();
            }
        }
        // タグを描画する
        public virtual void drawStrTags() {
            drawStrTags(tags);
        }
        // 空でないタグのうち先頭の2つを描画する
        protected void drawStrTags(Tag[] card_tags) {
            // Null entries are dropped first, so Tag3 can fill the first row when Tag1 and Tag2
            // are null. At most two rows are drawn.
            List<Tag> alltags = new List<Tag>();
            if(card_tags != null)
                alltags.AddRange(card_tags.Where(t => t != null));
            if(alltags.Count > 0) {
                var tags = alltags.ToArray();
                using(Graphics g = Graphics.FromImage(CardImage)) {
                    Font font1;
                    // A tag containing ● uses the Bold face, otherwise Normal. The first row is
                    // sized from the longer of the first two strings, while the second row is
                    // sized from its own length. An empty first string with no second tag gives
                    // tagsFontSize(0), which divides by zero.
                    if(tags[0].DisplayStr.Count(c => c == '●') > 0) {
                        font1 = new Font("源ノ角ゴシック JP Bold", tagsFontSize(Math.Max(tags[0].DisplayStr.Count(), tags.Length == 1 ? 0 : tags[1].DisplayStr.Count())), System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                    } else {
                        font1 = new Font("源ノ角ゴシック JP Normal", tagsFontSize(Math.Max(tags[0].DisplayStr.Count(), tags.Length == 1 ? 0 : tags[1].DisplayStr.Count())), System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                    }
                    RectangleF rect1 = new RectangleF(StatusX1, Tag1Y, StatusX2 - StatusX1, 56);
                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    SolidBrush br1 = new SolidBrush(System.Drawing.Color.FromArgb(tags[0].TagColors[0], tags[0].TagColors[1], tags[0].TagColors[2]));
                    StringFormat strFormat = new StringFormat();
                    strFormat.LineAlignment = StringAlignment.Center;
                    strFormat.Alignment = StringAlignment.Center;
                    SizeF sizeF = g.MeasureString(tags[0].DisplayStr, font1);
                    // A string at least as wide as the 664-px status width is not drawn at all
                    // rather than shrunk.
                    if(sizeF.Width < (StatusX2 - StatusX1)) {
                        g.DrawString(tags[0].DisplayStr, font1, br1, rect1);
                    }
                    if(tags.Length >= 2) {
                        Font font2;
                        if(tags[1].DisplayStr.Count(c => c == '●') > 0) {
                            font2 = new Font("源ノ角ゴシック JP Bold", tagsFontSize(tags[1].DisplayStr.Count()), System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                        } else {
                            font2 = new Font("源ノ角ゴシック JP Normal", tagsFontSize(tags[1].DisplayStr.Count()), System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                        }
                        RectangleF rect2 = new RectangleF(StatusX1, Tag2Y, StatusX2 - StatusX1, 56);
                        SolidBrush br2 = new SolidBrush(System.Drawing.Color.FromArgb(tags[1].TagColors[0], tags[1].TagColors[1], tags[1].TagColors[2]));
                        StringFormat strFormat2 = new StringFormat();
                        strFormat2.LineAlignment = StringAlignment.Center;
                        strFormat2.Alignment = StringAlignment.Center;
                        sizeF = g.MeasureString(tags[1].DisplayStr, font2);
                        if(sizeF.Width < (StatusX2 - StatusX1)) {
                            g.DrawString(tags[1].DisplayStr, font2, br2, rect2);
                        }
                    }
                }
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }

        protected override void fillTextAreaRGB() {
            // Same horizontal span as drawText, but starting at y 662 without the shift, centred,
            // in BaseColor.
            drawMojiColor(effect, GazoX1 + EffectMargin, Tag2Y + 10, GazoX2 - EffectMargin, StatusY2, "源ノ角ゴシック JP Bold", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
        }

        protected virtual void drawText() {
            // Effect text wraps inside x 82..662 and y 652..950, in BaseColor.
            drawTextAreaString(effect, GazoX1 + EffectMargin, Tag2Y + 10 - EFFECT_YSHIFT, GazoX2 - EffectMargin, StatusY2 - 10 - EFFECT_YSHIFT, "源ノ角ゴシック JP Medium", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
        }
    }
}
