/*
 * Renders a 744x1040 card picture with System.Drawing and hands it to WPF as an ImageSource or
 * saves it as a PNG. Every drawing helper paints into whatever bitmap CardImage refers to at call
 * time. CardBase serves as a scratch layer and CardTrimmingImage holds a user picture; the colour
 * arrays and two overlay byte arrays are shared by all the helpers. Subclasses override drawImage
 * to fix the order of the steps, and returnCardImageSource and saveImage call it before using the
 * bitmap. setChunkData overrides decode a saved card's payload with byte2ToInt. The bitmaps are
 * created in resetOption (or a subclass resetStatus), so one of those must run before any drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Rectangle = System.Drawing.Rectangle;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Pen = System.Drawing.Pen;

namespace Raldelio {
    class BaseCard {
        // 画像関連メンバ
        protected string name;
        protected string form;
        protected string user_name;
        /// <summary>
        /// The bitmap every helper draws into. fillEdgeRGB points it at CardBase for a while and
        /// then restores it. fillFrameRGB points it at CardBase and leaves it there.
        /// </summary>
        protected Bitmap CardImage;
        /// <summary>
        /// Scratch layer, replaced by a new bitmap in fillEdgeRGB, fillFrameRGB and resetImage.
        /// </summary>
        protected Bitmap CardBase;
        /// <summary>
        /// Filled by setTrimming with the scaled user picture, and merged into CardImage by
        /// trimmingImage.
        /// </summary>
        protected Bitmap CardTrimmingImage;

        // オプションメンバ
        protected bool use_trimming;
        protected bool use_frame;
        protected bool under_check;
        protected bool frame_check;
        protected bool text_areacolor;
        protected bool text_color;

        // テキスト画像関連
        protected byte[,,] under_card_array;
        /// <summary>
        /// Both overlay arrays are indexed [y, x, channel], with R, G and B in channels 0..2. They
        /// stay null until setUnderCard or setFrameCard runs. When drawn, pure white entries count
        /// as transparent.
        /// </summary>
        protected byte[,,] frame_card_array;

        // カラーコード関連
        protected int[] BaseColor = { 221, 176, 70 };
        /// <summary>
        /// Unlike the other colours, EdgeColor has no set method in this class; resetOption puts
        /// back these same defaults.
        /// </summary>
        protected int[] EdgeColor = { 2, 134, 193 };
        protected int[] FrameColor = { 2, 134, 193 };
        protected int[] CreatedColor = { 170, 170, 170 };
        protected int[] LineColor = { 0, 0, 0 };

        // 定数
        public const int CARD_WIDTH = 744;
        /// <summary>
        /// Every per-pixel loop and every new bitmap uses 744x1040. Images passed to setUnderCard,
        /// setFrameCard or readCardImage must therefore be at least that large, or GetPixel throws.
        /// </summary>
        public const int CARD_HEIGHT = 1040;

        // フラグ
        protected bool TrimmingFlag;

        // 座標定数
        protected const int NameX1 = 30;
        /// <summary>
        /// Boxes are inclusive corners (X1, Y1)-(X2, Y2) as fillRGB takes them. The name box spans
        /// x 30..544 and y 30..120, and the form box sits to its right at x 564..714 on the same
        /// rows.
        /// </summary>
        protected const int NameX2 = 544;
        protected const int NameY1 = 30;
        protected const int NameY2 = 120;
        protected const int FormX1 = 564;
        protected const int FormX2 = 714;
        protected const int FormY1 = 30;
        protected const int FormY2 = 120;
        protected const int GazoX1 = 72;
        protected const int GazoX2 = 672;
        protected const int GazoY1 = 130;
        protected const int GazoY2 = 530;
        protected const int StatusX1 = 40;
        protected const int StatusX2 = 704;
        protected const int StatusY1 = 540;
        protected const int StatusY2 = 970;
        /// <summary>
        /// Tag1Y and Tag2Y are the top edges of the two 56-pixel tag rows drawn by
        /// TypeCard.drawStrTags (596 + 56 = 652 = Tag2Y), and the y of the partition lines.
        /// </summary>
        protected const int Tag1Y = 596;
        protected const int Tag2Y = 652;
        protected const string version = "000000";
        /// <summary>
        /// Frees the GDI bitmap handle created by GetHbitmap. Each return*ImageSource method calls
        /// it in a finally block, so the handle is released even if the conversion throws.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        // プロパティ
        public string Name {
            get { return name; }
            set { name = value; }
        }
        public string Form {
            get { return form; }
            set { form = value; }
        }
        public string UserName {
            get { return user_name; }
            set { user_name = value; }
        }
        public bool UseTrimming {
            get { return use_trimming; }
            set { use_trimming = value; }
        }
        public bool UseFrame {
            get { return use_frame; }
            set { use_frame = value; }
        }
        public bool UnderCheck {
            get { return under_check; }
            set { under_check = value; }
        }
        public bool FrameCheck {
            get { return frame_check; }
            set { frame_check = value; }
        }
        public bool TextAreaColor {
            get { return text_areacolor; }
            set { text_areacolor = value; }
        }
        public bool TextColor {
            get { return text_color; }
            set { text_color = value; }
        }

        // 色変更系メソッド
        public void setBaseColor(int r, int g, int b) {
            // Values are stored unchecked. Each must lie in 0..255 because the arrays end up in
            // Color.FromArgb, which throws for anything outside that range.
            BaseColor[0] = r;
            BaseColor[1] = g;
            BaseColor[2] = b;
        }
        public void setFrameColor(int r, int g, int b) {
            FrameColor[0] = r;
            FrameColor[1] = g;
            FrameColor[2] = b;
        }
        public void setCreatedColor(int r, int g, int b) {
            CreatedColor[0] = r;
            CreatedColor[1] = g;
            CreatedColor[2] = b;
        }
        public void setLineColor(int r, int g, int b) {
            LineColor[0] = r;
            LineColor[1] = g;
            LineColor[2] = b;
        }
        public void setUnderCard(Bitmap bmp) {
            // Copies the bitmap into RGB bytes once, so fillUnderCardImage can overlay it later
            // without keeping the Bitmap. Alpha is dropped, so a transparent source pixel is
            // stored as its colour channels.
            under_card_array = new byte[BaseCard.CARD_HEIGHT, BaseCard.CARD_WIDTH, 3];

            for(var y = 0; y < BaseCard.CARD_HEIGHT; y++) {
                for(var x = 0; x < BaseCard.CARD_WIDTH; x++) {
                    var col = bmp.GetPixel(x, y);
                    under_card_array[y, x, 0] = col.R;
                    under_card_array[y, x, 1] = col.G;
                    under_card_array[y, x, 2] = col.B;
                }
            }
        }
        public void setFrameCard(Bitmap bmp) {
            // Same copy as setUnderCard, into the array that fillFrameCardImage reads.
            frame_card_array = new byte[BaseCard.CARD_HEIGHT, BaseCard.CARD_WIDTH, 3];

            for(var y = 0; y < BaseCard.CARD_HEIGHT; y++) {
                for(var x = 0; x < BaseCard.CARD_WIDTH; x++) {
                    var col = bmp.GetPixel(x, y);
                    frame_card_array[y, x, 0] = col.R;
                    frame_card_array[y, x, 1] = col.G;
                    frame_card_array[y, x, 2] = col.B;
                }
            }
        }
        public void resetOption() {
            // Restores the colour defaults declared above, clears the flags and texts, and
            // replaces all three bitmaps, discarding anything drawn. under_card_array and
            // frame_card_array are kept.
            BaseColor[0] = 221;
            BaseColor[1] = 176;
            BaseColor[2] = 70;

            EdgeColor[0] = 2;
            EdgeColor[1] = 134;
            EdgeColor[2] = 193;

            FrameColor[0] = 2;
            FrameColor[1] = 134;
            FrameColor[2] = 193;

            CreatedColor[0] = 170;
            CreatedColor[1] = 170;
            CreatedColor[2] = 170;

            LineColor[0] = 0;
            LineColor[1] = 0;
            LineColor[2] = 0;

            use_trimming = false;
            use_frame = false;
            under_check = false;
            frame_check = false;

            name = "";
            form = "";
            user_name = "";

            TrimmingFlag = false;

            text_areacolor = false;
            text_color = false;

            CardImage = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
            CardBase = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
            CardTrimmingImage = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
        }

        // チャンクデータ系メソッド
        // チャンクデータを抜き出す (saveImage で保存したファイルから)
        public byte[] getChunkData(string file_pass) {
            // Reads the file that saveImage wrote for the current name (file_pass/name.png), so
            // name must still match the saved card. Chunk.Read gives the single byte {0} when the
            // file carries no payload.
            return Chunk.Read(file_pass + @"/" + name + ".png");
        }
        // int型を０～255までの２つの数で表現する
        protected byte[] intTo2Byte(int? num) {
            // Base-255 split: 300 becomes {1, 45} because 300/255 = 1 and 300%255 = 45, and
            // byte2ToInt rebuilds it as 1*255 + 45. Null maps to {0xFF, 0xFF}, which byte2ToInt
            // reads back as -1.
            if(num == null)
                return new byte[] { 0xFF, 0xFF };
            byte[] data = new byte[2];
            data[0] = (byte)(num / 255);
            data[1] = (byte)(num % 255);
            return data;
        }
        // ０～255までの２つの数をint型で表現する
        protected int byte2ToInt(byte num1, byte num2) {
            // FFFFであったら-1を返す
            if(num1 == 255 && num2 == 255)
                return -1;
            // Any other pair rebuilds the value written by intTo2Byte; for example (2, 10) gives
            // 2*255 + 10 = 520.
            return num1 * 255 + num2;
        }
        // チャンクデータから情報を取得する
        protected virtual void setChunkData(byte[] data) {

        }
        public void readChunkData(byte[] data) {
            // Public entry point that dispatches to the subclass override, so the byte layout
            // depends on the card type. MoCard reads three attack/defence groups, while TypeCard
            // and its subclasses start with the id.
            setChunkData(data);
        }

        // 画像保存
        public void saveImage(string file_pass) {
            // Renders first so the saved PNG reflects the current fields. The path matches the one
            // getChunkData reads back.
            drawImage();
            CardImage.Save(file_pass + @"/" + name + ".png");
        }
        // 画像削除
        public void resetImage() {
            // Only CardBase is replaced; CardImage keeps its bitmap and is painted white.
            CardBase = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
            using(Graphics g = Graphics.FromImage(CardImage)) {
                g.Clear(System.Drawing.Color.White);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        public virtual void resetStatus() {

        }

        // 表示の更新
        public System.Windows.Media.ImageSource returnCardImageSource() {
            // Renders through the subclass drawImage, then converts the GDI+ bitmap into a WPF
            // ImageSource via an HBITMAP. The handle is no longer needed once the source is built,
            // so it is deleted straight away.
            drawImage();
            IntPtr ip = CardImage.GetHbitmap();
            System.Windows.Media.ImageSource source;
            try {
                source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            } finally {
                DeleteObject(ip);
            }
            return source;
        }

        // 図を描画するメソッド
        protected virtual void drawImage() {

        }
        /// <summary>
        /// The base colours with the edge layer laid over them.
        /// </summary>
        public System.Windows.Media.ImageSource returnBaseImageSource() {
            // Does not call drawImage, so the preview shows only these two layers on a freshly
            // whitened card.
            fillBaseRGB();
            fillEdgeRGB();
            IntPtr ip = CardImage.GetHbitmap();
            System.Windows.Media.ImageSource source;
            try {
                source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            } finally {
                DeleteObject(ip);
            }
            return source;
        }
        public System.Windows.Media.ImageSource returnFrameImageSource() {
            // fillFrameRGB leaves CardImage pointing at the new CardBase, so the preview is the
            // whole card in FrameColor, and later drawing also lands on that layer.
            fillFrameRGB();
            IntPtr ip = CardImage.GetHbitmap();
            System.Windows.Media.ImageSource source;
            try {
                source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            } finally {
                DeleteObject(ip);
            }
            return source;
        }
        public System.Windows.Media.ImageSource returnCreatedImageSource() {
            // Paints the credit line over whatever CardImage already holds without clearing it, so
            // repeated calls draw the text again at the same spot.
            drawCreatedBy();
            IntPtr ip = CardImage.GetHbitmap();
            System.Windows.Media.ImageSource source;
            try {
                source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            } finally {
                DeleteObject(ip);
            }
            return source;
        }
        protected void fillBaseRGB() {
            // Starts from a white card so that nothing drawn earlier shows through.
            using(Graphics g = Graphics.FromImage(CardImage)) {
                g.Clear(System.Drawing.Color.White);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
            // Base colour goes into the picture, name, form and status boxes. fillEdgeRGB later
            // covers the last three solidly in EdgeColor, so after both passes only the picture
            // box keeps the base colour.
            fillRGB(GazoX1, GazoY1, GazoX2, GazoY2, BaseColor[0], BaseColor[1], BaseColor[2]);
            fillRGB(NameX1, NameY1, NameX2, NameY2, BaseColor[0], BaseColor[1], BaseColor[2]);
            fillRGB(FormX1, FormY1, FormX2, FormY2, BaseColor[0], BaseColor[1], BaseColor[2]);
            fillRGB(StatusX1, StatusY1, StatusX2, StatusY2, BaseColor[0], BaseColor[1], BaseColor[2]);
        }
        protected void fillEdgeRGB() {
            // Draws on a fresh white bitmap (CardBase). Filling the whole card in the edge colour and
            // then whitening the inner area from 3 to width-4 leaves a 3-pixel border. The layer is
            // then laid over CardImage with its white pixels left transparent.
            var image = CardImage;
            // A fresh layer on every call, so nothing from a previous edge pass remains.
            CardBase = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
            // fillRGB always draws into CardImage, so CardImage is pointed at the new layer until
            // the caller's bitmap is restored below.
            CardImage = CardBase;
            using(Graphics g = Graphics.FromImage(CardBase)) {
                g.Clear(System.Drawing.Color.White);
            }
            CardBase.UnlockBits(CardBase.LockBits(new Rectangle(0, 0, CardBase.Width, CardBase.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
            fillRGB(0, 0, CARD_WIDTH - 1, CARD_HEIGHT - 1, EdgeColor[0], EdgeColor[1], EdgeColor[2]);
            fillRGB(3, 3, CARD_WIDTH - 4, CARD_HEIGHT - 4, 255, 255, 255);
            // Fills the boxes solidly in EdgeColor on this layer; after compositing they replace
            // the base colour beneath.
            fillRGB(NameX1, NameY1, NameX2, NameY2, EdgeColor[0], EdgeColor[1], EdgeColor[2]);
            fillRGB(FormX1, FormY1, FormX2, FormY2, EdgeColor[0], EdgeColor[1], EdgeColor[2]);
            fillRGB(StatusX1, StatusY1, StatusX2, StatusY2, EdgeColor[0], EdgeColor[1], EdgeColor[2]);

            // Restores the caller's bitmap before compositing, so from here on CardImage refers to
            // the real card again.
            CardImage = image;
            using(Graphics g = Graphics.FromImage(CardImage)) {
                ImageAttributes attributes = new ImageAttributes();
                // Pure white becomes transparent, covering the cleared background and the whitened
                // inner area, so only the border and boxes land on CardImage. An EdgeColor of
                // exactly 255,255,255 would vanish as well.
                attributes.SetColorKey(System.Drawing.Color.White, System.Drawing.Color.White);
                g.DrawImage(CardBase, new Rectangle(0, 0, CARD_WIDTH, CARD_HEIGHT), 0, 0, CARD_WIDTH, CARD_HEIGHT, GraphicsUnit.Pixel, attributes);
            }
        }
        protected void fillFrameRGB() {
            // The previous CardBase is dropped and CardImage now refers to the new layer, which
            // stays in place after this method returns.
            CardBase = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
            CardImage = CardBase;
            using(Graphics g = Graphics.FromImage(CardBase)) {
                g.Clear(System.Drawing.Color.White);
            }
            CardBase.UnlockBits(CardBase.LockBits(new Rectangle(0, 0, CardBase.Width, CardBase.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
            fillRGB(0, 0, CARD_WIDTH - 1, CARD_HEIGHT - 1, FrameColor[0], FrameColor[1], FrameColor[2]);
        }
        protected virtual void fillTextAreaRGB() {

        }
        protected void drawName() {
            using(Graphics g = Graphics.FromImage(CardImage)) {
                Font font1 = new Font("源ノ角ゴシック JP Bold", 36, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);

                // The box starts 20 px below NameY1 and is bottom-aligned (Far), so the name sits
                // on the lower edge of y 50..120.
                RectangleF rect = new RectangleF(NameX1, NameY1 + 20, NameX2 - NameX1, NameY2 - NameY1 - 20);
                Font font3 = new Font("源ノ角ゴシック JP Bold", 42, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                Font font4 = new Font("源ノ角ゴシック JP Bold", 48, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                Font font5 = new Font("源ノ角ゴシック JP Bold", 56, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                StringFormat strFormat = new StringFormat();

                strFormat.LineAlignment = StringAlignment.Far;

                strFormat.Alignment = StringAlignment.Center;

                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // Shorter names get larger type: up to 6 characters use 56 px, 7–8 use 48, 9–11
                // use 42, and anything longer uses 36. A 10-character name therefore gets 42 px.
                // name must not be null; resetOption and resetStatus set it to an empty string.
                if(name.Length <= 6) {
                    g.DrawString(name, font5, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
                } else if(name.Length <= 8) {
                    g.DrawString(name, font4, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
                } else if(name.Length <= 11) {
                    g.DrawString(name, font3, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
                } else {
                    g.DrawString(name, font1, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
                }
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        protected virtual void drawForm() {
            // Form text is 50 px, centred horizontally and top-aligned in x 564..714, y 30..120.
            // TypeSkillCard overrides this to add a cost figure.
            using(Graphics g = Graphics.FromImage(CardImage)) {
                Font font = new Font("源ノ角ゴシック JP Bold", 50, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                RectangleF rect = new RectangleF(FormX1, FormY1, FormX2 - FormX1, FormY2 - FormY1);
                StringFormat strFormat = new StringFormat();

                strFormat.LineAlignment = StringAlignment.Near;

                strFormat.Alignment = StringAlignment.Center;

                g.DrawString(form, font, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        public void drawCreatedBy() {
            using(Graphics g = Graphics.FromImage(CardImage)) {
                Font font = new Font("源ノ角ゴシック JP Bold", 20, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // The credit line is drawn in CreatedColor, right- and bottom-aligned in a 30-px
                // strip at x 50..699 and y 935..965, just above StatusY2. A null user_name
                // concatenates as an empty string.
                RectangleF rect = new RectangleF(StatusX1 + 10, StatusY2 - 35, StatusX2 - StatusX1 - 15, 30);
                StringFormat strFormat = new StringFormat();

                strFormat.LineAlignment = StringAlignment.Far;

                strFormat.Alignment = StringAlignment.Far;

                g.DrawString(user_name + " | 冥鳥遊戯補助ロボ Raldelio", font, new SolidBrush(System.Drawing.Color.FromArgb(CreatedColor[0], CreatedColor[1], CreatedColor[2])), rect, strFormat);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        public void setTrimming(Bitmap image) {
            // A null image leaves CardTrimmingImage unchanged.
            if(image != null) {
                using Bitmap bmp = new Bitmap(CARD_WIDTH, CARD_HEIGHT);
                using Graphics g = Graphics.FromImage(bmp);

                double ratio;
                // Scales to fit while keeping the aspect ratio: an image wider than the card's
                // 744/1040 ≈ 0.715 fits to 744 px wide, and a taller one fits to 1040 px high. For
                // example, 1488x1040 gives ratio 0.5 and is drawn at 744x520 in the top-left
                // corner.
                if(image.Width / (double)image.Height >= (double)CARD_WIDTH / CARD_HEIGHT) {
                    ratio = (double)CARD_WIDTH / image.Width;
                    g.DrawImage(image, new System.Drawing.RectangleF(0, 0, (float)(image.Width * ratio), (float)(image.Height * ratio)));
                } else {
                    ratio = (double)CARD_HEIGHT / image.Height;
                    g.DrawImage(image, new System.Drawing.RectangleF(0, 0, (float)(image.Width * ratio), (float)(image.Height * ratio)));
                }
                // Only the drawn region is copied, so pixels of CardTrimmingImage outside it keep
                // their earlier contents.
                for(int y = 0; y < (int)(image.Height * ratio); y++) {
                    for(int x = 0; x < (int)(image.Width * ratio); x++) {
                        // Rows are walked from the top, where the scaled image was drawn.
                        CardTrimmingImage.SetPixel(x, y, bmp.GetPixel(x, y));
                    }
                }
            }
        }
        protected void fillUnderCardImage() {
            // Pure white overlay pixels are skipped so they act as transparent, and every other
            // pixel replaces the card pixel. under_card_array must have been filled by
            // setUnderCard first.
            for(var y = 0; y < BaseCard.CARD_HEIGHT; y++) {
                for(var x = 0; x < BaseCard.CARD_WIDTH; x++) {
                    if(under_card_array[y, x, 0] != 255 || under_card_array[y, x, 1] != 255 || under_card_array[y, x, 2] != 255) {
                        CardImage.SetPixel(x, y, System.Drawing.Color.FromArgb(under_card_array[y, x, 0], under_card_array[y, x, 1], under_card_array[y, x, 2]));
                    }
                }
            }
        }

        protected void fillFrameCardImage() {
            // Same rule as fillUnderCardImage, applied to the frame overlay that setFrameCard
            // stored.
            for(var y = 0; y < BaseCard.CARD_HEIGHT; y++) {
                for(var x = 0; x < BaseCard.CARD_WIDTH; x++) {
                    if(frame_card_array[y, x, 0] != 255 || frame_card_array[y, x, 1] != 255 || frame_card_array[y, x, 2] != 255) {
                        CardImage.SetPixel(x, y, System.Drawing.Color.FromArgb(frame_card_array[y, x, 0], frame_card_array[y, x, 1], frame_card_array[y, x, 2]));
                    }
                }
            }
        }
        protected void fillImage(byte[,,] array, int x, int y, int x2, int y2) {
            // Same white-is-transparent copy, limited to the inclusive box (x, y)-(x2, y2). x2
            // must stay below 744 and y2 below 1040.
            for(var i = y; i < y2 + 1; i++) {
                for(var j = x; j < x2 + 1; j++) {
                    if(array[i, j, 0] != 255 || array[i, j, 1] != 255 || array[i, j, 2] != 255) {
                        CardImage.SetPixel(j, i, System.Drawing.Color.FromArgb(array[i, j, 0], array[i, j, 1], array[i, j, 2]));
                    }
                }
            }
        }
        protected void trimmingImage() {
            // Works in three passes: snapshot CardImage into bytes, merge CardTrimmingImage over
            // the snapshot, then write back every non-white result.
            byte[,,] array = new byte[BaseCard.CARD_HEIGHT, BaseCard.CARD_WIDTH, 3];

            for(var y = 0; y < BaseCard.CARD_HEIGHT; y++) {
                for(var x = 0; x < BaseCard.CARD_WIDTH; x++) {
                    var col = CardImage.GetPixel(x, y);
                    array[y, x, 0] = col.R;
                    array[y, x, 1] = col.G;
                    array[y, x, 2] = col.B;
                }
            }

            for(var y = 0; y < BaseCard.CARD_HEIGHT; y++) {
                for(var x = 0; x < BaseCard.CARD_WIDTH; x++) {
                    var col = CardTrimmingImage.GetPixel(x, y);
                    // Inside x 3..740 and y 3..1035, white trimming pixels are ignored so the card
                    // shows through. Outside that area (three columns on each side, the top three
                    // rows and the bottom four rows), any trimming pixel that isn't fully
                    // transparent is taken into the array.
                    if(x >= 3 && x <= CARD_WIDTH - 4 && y >= 3 && y <= CARD_HEIGHT - 5) {
                        if(col.R != 255 || col.G != 255 || col.B != 255) {
                            array[y, x, 0] = col.R;
                            array[y, x, 1] = col.G;
                            array[y, x, 2] = col.B;
                        }
                    } else {
                        if(col.A != 0) {
                            array[y, x, 0] = col.R;
                            array[y, x, 1] = col.G;
                            array[y, x, 2] = col.B;
                        }
                    }
                }
            }
            // Pure white entries are not written back, so CardImage keeps its own pixel there. As
            // a result, a white trimming pixel never replaces a card pixel.
            for(var y = 0; y < BaseCard.CARD_HEIGHT; y++) {
                for(var x = 0; x < BaseCard.CARD_WIDTH; x++) {
                    if(array[y, x, 0] != 255 || array[y, x, 1] != 255 || array[y, x, 2] != 255) {
                        CardImage.SetPixel(x, y, System.Drawing.Color.FromArgb(array[y, x, 0], array[y, x, 1], array[y, x, 2]));
                    }
                }
            }
        }
        /// <summary>
        /// Centres the line on y. For width 3 at y=775, it fills rows 774 to 776 (fillRGB is
        /// inclusive, so the end is one less than the start plus the width).
        /// </summary>
        protected void drawHolizontalLine(int y, int x1, int x2, int line_width, int r, int g, int b) {
            // With an even width the extra row falls above y: width 2 at y=886 fills rows 885 and
            // 886.
            fillRGB(x1, y - line_width / 2, x2, line_width + y - line_width / 2 - 1, r, g, b);
        }
        protected void drawHolizontalLineMyColor(int y, int x1, int x2, int line_width) {
            drawHolizontalLine(y, x1, x2, line_width, LineColor[0], LineColor[1], LineColor[2]);
        }
        protected void drawVerticalLine(int x, int y1, int y2, int line_width, int r, int g, int b) {
            // Centres across x the same way: width 2 at x=372 fills columns 371 and 372.
            fillRGB(x - line_width / 2, y1, line_width + x - line_width / 2 - 1, y2, r, g, b);
        }
        protected void drawVerticalLineMyColor(int x, int y1, int y2, int line_width) {
            drawVerticalLine(x, y1, y2, line_width, LineColor[0], LineColor[1], LineColor[2]);
        }
        protected void fillRGB(int x1, int y1, int x2, int y2, int r, int g, int b) {
            // Corners are inclusive, hence the +1, so (3, 3)-(740, 1036) paints a 738x1034
            // rectangle. The fill is always fully opaque.
            using(Graphics g2 = Graphics.FromImage(CardImage)) {
                g2.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, r, g, b)), new RectangleF(x1, y1, x2 - x1 + 1, y2 - y1 + 1));
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        /// <summary>
        /// The layout rectangle runs from (x1, y1) to (x2, y2); callers that pass 0 for x2 or y2
        /// get no width or height limit there, so the text is placed from that point. A null font
        /// name becomes the default font and size 0 becomes 20.
        /// </summary>
        protected void drawMojiCenter(string str, int x1, int y1, int x2, int y2, string font_name, int font_size) {
            using(Graphics g = Graphics.FromImage(CardImage)) {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // Negative spans are clamped to 0, and DrawString treats a 0 span as unbounded.
                RectangleF rect = new RectangleF(x1, y1, Math.Max(x2 - x1, 0), Math.Max(y2 - y1, 0));
                StringFormat strFormat = new StringFormat();

                strFormat.LineAlignment = StringAlignment.Near;

                strFormat.Alignment = StringAlignment.Center;

                if(font_name == null)
                    font_name = "源ノ角ゴシック JP Bold";
                if(font_size == 0)
                    font_size = 20;

                Font font = new Font(font_name, font_size, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);

                g.DrawString(str, font, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        protected void drawFuchiMojiCenter(string str, int x1, int y1, int x2, int y2, string font_name, int font_size) {
            // Outlined text: the glyphs are filled in BaseColor, then the same glyph outline is
            // stroked with a 2-px LineColor pen. The null-font and zero-size defaults match
            // drawMojiCenter.
            using(Graphics g = Graphics.FromImage(CardImage)) {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                RectangleF rect = new RectangleF(x1, y1, Math.Max(x2 - x1, 0), Math.Max(y2 - y1, 0));
                StringFormat strFormat = new StringFormat();

                strFormat.LineAlignment = StringAlignment.Near;

                strFormat.Alignment = StringAlignment.Center;

                if(font_name == null)
                    font_name = "源ノ角ゴシック JP Bold";
                if(font_size == 0)
                    font_size = 20;

                Font font = new Font(font_name, font_size, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                g.DrawString(str, font, new SolidBrush(System.Drawing.Color.FromArgb(BaseColor[0], BaseColor[1], BaseColor[2])), rect, strFormat);
                Pen p = new Pen(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2]), 2f);
                GraphicsPath gp = new GraphicsPath();
                // The path takes the font's pixel size and is outlined in the line colour over the
                // filled text.
                gp.AddString(str, font.FontFamily, (int)font.Style, font.Size, rect, strFormat);
                g.DrawPath(p, gp);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        protected void drawMojiLeft(string str, int x1, int y1, int x2, int y2, string font_name, int font_size) {
            // Left-aligned and vertically centred in the box, unlike drawMojiCenter's centred,
            // top-aligned text.
            using(Graphics g = Graphics.FromImage(CardImage)) {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                RectangleF rect = new RectangleF(x1, y1, Math.Max(x2 - x1, 0), Math.Max(y2 - y1, 0));
                StringFormat strFormat = new StringFormat();

                strFormat.LineAlignment = StringAlignment.Center;

                strFormat.Alignment = StringAlignment.Near;

                if(font_name == null)
                    font_name = "源ノ角ゴシック JP Bold";
                if(font_size == 0)
                    font_size = 20;

                Font font = new Font(font_name, font_size, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);

                g.DrawString(str, font, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }

        protected void drawFuchiMojiLeft(string str, int x1, int y1, int x2, int y2, string font_name, int font_size) {
            // Reverses drawFuchiMojiCenter's order: a 5-px BaseColor stroke goes down first as a
            // halo, and the LineColor fill is drawn over it. Only the part of the stroke outside
            // the glyphs stays visible.
            using(Graphics g = Graphics.FromImage(CardImage)) {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                RectangleF rect = new RectangleF(x1, y1, Math.Max(x2 - x1, 0), Math.Max(y2 - y1, 0));
                StringFormat strFormat = new StringFormat();

                strFormat.LineAlignment = StringAlignment.Center;

                strFormat.Alignment = StringAlignment.Near;

                if(font_name == null)
                    font_name = "源ノ角ゴシック JP Bold";
                if(font_size == 0)
                    font_size = 20;

                Font font = new Font(font_name, font_size, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                Pen p = new Pen(System.Drawing.Color.FromArgb(BaseColor[0], BaseColor[1], BaseColor[2]), 5f);
                GraphicsPath gp = new GraphicsPath();
                gp.AddString(str, font.FontFamily, (int)font.Style, font.Size, rect, strFormat);
                g.DrawPath(p, gp);
                g.DrawString(str, font, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
                
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        protected void drawMojiColor(string str, int x1, int y1, int x2, int y2, string font_name, int font_size, int r, int g, int b) {
            // Same layout and defaults as drawMojiCenter, with an explicit colour instead of
            // LineColor.
            using(Graphics g2 = Graphics.FromImage(CardImage)) {
                g2.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                RectangleF rect = new RectangleF(x1, y1, Math.Max(x2 - x1, 0), Math.Max(y2 - y1, 0));
                StringFormat strFormat = new StringFormat();

                strFormat.LineAlignment = StringAlignment.Near;

                strFormat.Alignment = StringAlignment.Center;

                if(font_name == null)
                    font_name = "源ノ角ゴシック JP Bold";
                if(font_size == 0)
                    font_size = 20;

                Font font = new Font(font_name, font_size, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);

                g2.DrawString(str, font, new SolidBrush(System.Drawing.Color.FromArgb(r, g, b)), rect, strFormat);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        // 文字列を(x1, y1)-(x2, y2)の中に折り返して描画する
        protected void drawTextAreaString(string str, int x1, int y1, int x2, int y2, string font_name, int font_size, int r, int g, int b) {
            // No StringFormat is passed, so text starts top-left and wraps inside the box. The box
            // is not clamped, and font_name gets no default here, unlike in the drawMoji helpers.
            using(Graphics g2 = Graphics.FromImage(CardImage)) {
                g2.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                RectangleF rect = new RectangleF(x1, y1, x2 - x1, y2 - y1);

                Font font = new Font(font_name, font_size, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);

                g2.DrawString(str, font, new SolidBrush(System.Drawing.Color.FromArgb(r, g, b)), rect);
            }
            CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
        }
        public string spaceCalculation(int num, int keta) {
            // Left-pads with spaces to keta characters, so (7, 3) gives "  7". A number already
            // keta characters long or longer comes back unchanged; for example, (1234, 3) stays
            // "1234".
            string str = num.ToString();
            for(int i = 0; i < keta - num.ToString().Length; i++) {
                str = " " + str;
            }
            return str;
        }
        protected int tagsFontSize(int str_num) {
            // Integer formula: 30 * ONE_KANJI_WIDTH / 26, divided by the character count rounded
            // up to pairs. 9 and 10 characters therefore both divide by 5, and a count of 0 throws
            // DivideByZeroException.
            return 30 * CardDataBase.ONE_KANJI_WIDTH / 26 / (str_num / 2 + str_num % 2);
        }
        protected virtual void drawPartitionLine() {
            // Draws 1-px LineColor lines at the tops of the two tag rows. MoCard overrides this
            // with an empty body, and TypeSkillCard draws a single line at TextAreaY instead.
            drawHolizontalLineMyColor(Tag1Y, GazoX1, GazoX2, 1);
            drawHolizontalLineMyColor(Tag2Y, GazoX1, GazoX2, 1);
        }
        /// <summary>
        /// The file must be at least 744x1040. The bitmap is disposed once copied, which frees the file.
        /// </summary>
        public void readCardImage(string file_path) {
            using Bitmap bitmap = (Bitmap)Bitmap.FromFile(file_path);
            // Copies pixel by pixel into the existing CardImage, so CardImage must already exist.
            // Source pixels beyond 744x1040 are ignored.
            for(int y = 0; y < BaseCard.CARD_HEIGHT; y++) {
                for(int x = 0; x < BaseCard.CARD_WIDTH; x++) {
                    System.Drawing.Color col = bitmap.GetPixel(x, y);
                    CardImage.SetPixel(x, y, col);
                }
            }
        }

    }
}
