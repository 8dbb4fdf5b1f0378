using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Rectangle = System.Drawing.Rectangle;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace Raldelio {
    /// <summary>
    /// Card whose chunk holds an id, up to four tag codes and an effect code, each as a 2-byte
    /// base-255 value.
    /// </summary>
    class MyCard : TypeCard {
        // コンストラクタ
        public MyCard() {
        }
        // プロパティ
        public Tag Tag1 { get; set; }

        public Tag Tag2 { get; set; }

        public Tag Tag3 { get; set; }

        public Tag Tag4 { get; set; }

        /// <summary>
        /// This hides TypeCard.Effect. setChunkData writes the base effect field, while
        /// fillTextAreaRGB reads this property.
        /// </summary>
        public new string Effect { get; set; }

        // 名前と効果を合体した画像を返すメソッド
        public System.Windows.Media.ImageSource returnNameAndTextImageSource() {
            drawName();
            drawText();
            IntPtr ip = CardImage.GetHbitmap();
            System.Windows.Media.ImageSource source;
            try {
                source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            } finally {
                DeleteObject(ip);
            }
            return source;
        }

        // チャンクデータ系メソッド
        // チャンクデータを抜き出す
        protected override void setChunkData(byte[] data) {
            // data must hold at least 12 bytes. A tag code of -1 (FF FF) means no tag is present.
            int num = byte2ToInt(data[0], data[1]);
            id = num;
            num = byte2ToInt(data[2], data[3]);
            if(num != -1)
                Tag1 = CardDataBase.PeroTagToTag(id, num);
            num = byte2ToInt(data[4], data[5]);
            if(num != -1)
                Tag2 = CardDataBase.PeroTagToTag(id, num);
            num = byte2ToInt(data[6], data[7]);
            if(num != -1)
                Tag3 = CardDataBase.PeroTagToTag(id, num);
            num = byte2ToInt(data[8], data[9]);
            if(num != -1)
                Tag4 = CardDataBase.PeroTagToTag(id, num);
            num = byte2ToInt(data[10], data[11]);
            effect = CardDataBase.PeroNodeToEffect(id, num);
        }

        // 図を描画するメソッド
        // タグを描画する
        public override void drawStrTags() {
            List<Tag> alltags = new List<Tag>();
            if(Tag1 != null) alltags.Add(Tag1);
            if(Tag2 != null) alltags.Add(Tag2);
            if(Tag3 != null) alltags.Add(Tag3);
            if(Tag4 != null) alltags.Add(Tag4);
            if(alltags.Count > 0) {
                var tags = alltags.ToArray();
                using(Graphics g = Graphics.FromImage(CardImage)) {
                    Font font1;
                    // A tag name containing '●' switches to the bold font. The first line is sized
                    // for the longer of the first two tags.
                    if(tags[0].TagName.Count(c => (char)c == '●') > 0) {
                        font1 = new Font("源ノ角ゴシック JP Bold", tagsFontSize(Math.Max(tags[0].TagName.Count(), tags.Length == 1 ? 0 : tags[1].TagName.Count())), System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                    } else {
                        font1 = new Font("源ノ角ゴシック JP Normal", tagsFontSize(Math.Max(tags[0].TagName.Count(), tags.Length == 1 ? 0 : tags[1].TagName.Count())), System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                    }
                    RectangleF rect1 = new RectangleF(StatusX1, Tag1Y, StatusX2 - StatusX1, 56);
                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    SolidBrush br1 = new SolidBrush(System.Drawing.Color.FromArgb(tags[0].TagColors[0], tags[0].TagColors[1], tags[0].TagColors[2]));
                    StringFormat strFormat = new StringFormat();
                    strFormat.LineAlignment = StringAlignment.Center;
                    strFormat.Alignment = StringAlignment.Center;
                    SizeF sizeF = g.MeasureString(tags[0].TagName, font1);
                    // A tag whose measured width reaches the status area width is left undrawn
                    // rather than clipped.
                    if(sizeF.Width < (StatusX2 - StatusX1)) {
                        g.DrawString(tags[0].TagName, font1, br1, rect1);
                    }
                    if(tags.Length >= 2) {
                        Font font2;
                        if(tags[1].TagName.Count(c => (char)c == '●') > 0) {
                            font2 = new Font("源ノ角ゴシック JP Bold", tagsFontSize(tags[1].TagName.Count()), System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                        } else {
                            font2 = new Font("源ノ角ゴシック JP Normal", tagsFontSize(tags[1].TagName.Count()), System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                        }
                        RectangleF rect2 = new RectangleF(StatusX1, Tag2Y, StatusX2 - StatusX1, 56);
                        SolidBrush br2 = new SolidBrush(System.Drawing.Color.FromArgb(tags[1].TagColors[0], tags[1].TagColors[1], tags[1].TagColors[2]));
                        StringFormat strFormat2 = new StringFormat();
                        strFormat2.LineAlignment = StringAlignment.Center;
                        strFormat2.Alignment = StringAlignment.Center;
                        sizeF = g.MeasureString(tags[1].TagName, font2);
                        if(sizeF.Width < (StatusX2 - StatusX1)) {
                            g.DrawString(tags[1].TagName, font2, br2, rect2);
                        }
                    }
                }
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        protected override void fillTextAreaRGB() {
            drawMojiColor(Effect, StatusX1 + 10, Tag2Y + 10 - EFFECT_YSHIFT, StatusX2 - 10, StatusY2 - 10 - EFFECT_YSHIFT, "源ノ角ゴシック JP Medium", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
        }
    }
}
