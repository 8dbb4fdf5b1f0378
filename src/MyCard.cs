/*
 * A TypeCard variant with up to four tags and an effect text, both resolved from the database when
 * chunk data is read. Its tag drawing passes Tag1..Tag4 to TypeCard.drawStrTags, which shows the
 * first two that are not null.
 */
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
    class MyCard : TypeCard {
        // コンストラクタ
        public MyCard() {
        }
        // プロパティ
        public Tag Tag1 { get; set; }

        public Tag Tag2 { get; set; }

        public Tag Tag3 { get; set; }

        public Tag Tag4 { get; set; }

        // 名前と効果を合体した画像を返すメソッド
        public System.Windows.Media.ImageSource returnNameAndTextImageSource() {
            // Draws only the name and the effect over what CardImage already holds, then converts
            // the result the same way returnCardImageSource does.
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
            // The layout is the id, four tag numbers and an effect number, each a base-255 pair,
            // 12 bytes in all. A 0xFF,0xFF tag pair leaves that tag unchanged rather than clearing
            // it.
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
            // The effect is looked up even when its number decoded to -1.
            effect = CardDataBase.PeroNodeToEffect(id, num);
        }

        // 図を描画するメソッド
        // タグを描画する
        public override void drawStrTags() {
            drawStrTags(new[] { Tag1, Tag2, Tag3, Tag4 });
        }
        protected override void fillTextAreaRGB() {
            // Uses the same shifted box as TypeCard.drawText, but with a centred, top-aligned
            // layout in BaseColor.
            drawMojiColor(Effect, StatusX1 + 10, Tag2Y + 10 - EFFECT_YSHIFT, StatusX2 - 10, StatusY2 - 10 - EFFECT_YSHIFT, "源ノ角ゴシック JP Medium", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
        }
    }
}
