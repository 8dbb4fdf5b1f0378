/*
 * A card type with three attack and three defence values plus tag and node references, drawn with
 * its own layout instead of TypeCard's. drawImage applies the frame overlay, then draws name,
 * form, the status grid, the pre-evolution line, the tag lines and the stats. It applies the frame
 * overlay again when use_frame is set, and draws the credit line last. Chunk payloads fill attack
 * and difence through byte2ToInt, and -1 marks an empty value that is left undrawn.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Rectangle = System.Drawing.Rectangle;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace Raldelio {
    partial class MoCard : BaseCard {
        // 静的メンバ
        public static readonly string LEVEL1 = "__";
        public static readonly string LEVEL2 = "????";
        public static readonly string LEVEL3 = "???";

        // メンバ
        public int[] attack;
        /// <summary>
        /// Both arrays hold three entries. -1 means no value and is left blank; attack[0] below 0
        /// hides the whole stats block.
        /// </summary>
        public int[] difence;
        public bool card_status;

        // プロパティ
        public string BeforeName {
            get; set;
        }
        public int MType { get; set; }
        public int MaximumPoint => 128;
        /// <summary>
        /// For example, MType 10 leaves 128 - 40 = 88.
        /// </summary>
        public int SkillPoint => MaximumPoint - MType * 4;
        public Tag SuperTag1 { get; set; }

        public Tag SuperTag2 { get; set; }

        public Tag SubTag1 { get; set; }

        public Tag SubTag2 { get; set; }

        public Node SuperNode1 { get; set; }

        public Node SuperNode2 { get; set; }

        public BaseData SubNode1 { get; set; }

        public BaseData SubNode2 { get; set; }

        public SkillData Skill { get; set; }

        public TagType TagType1 { get; set; }

        public TagType TagType2 { get; set; }

        public void setAttack(int num, int index) {
            // index must be 0..2, since both arrays are fixed at three entries.
            attack[index] = num;
        }
        public void setDifence(int num, int index) {
            difence[index] = num;
        }

        public bool CardStatus { 
            get {
                return card_status;
            } 
            set {
                card_status = value;
            } 
        }

        // メソッド
        public MoCard() : base() {
            // Starts every stat at -1 (empty). No bitmaps are created here, so resetStatus or
            // resetOption must run before drawing.
            attack = new int[] { -1, -1, -1 };
            difence = new int[] { -1, -1, -1 };
        }
        // 特定の情報のみリセットするメソッド
        public override void resetStatus() {
            // Clears stats, the flag and the texts and creates new bitmaps. Colours, options, tags
            // and nodes are kept, unlike with BaseCard.resetOption.
            for(int i = 0; i < attack.Length; i++) {
                attack[i] = -1;
            }
            for(int i = 0; i < difence.Length; i++) {
                difence[i] = -1;
            }
            TrimmingFlag = false;

            name = "";
            form = "";
            user_name = "";

            CardImage = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
            CardBase = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
            CardTrimmingImage = new Bitmap(CARD_WIDTH, CARD_HEIGHT, PixelFormat.Format32bppPArgb);
        }
        // チャンクデータ系メソッド
        // チャンクデータを抜き出す
        protected override void setChunkData(byte[] data) {
            // The payload is three 4-byte groups, attack then defence for each slot, each value a
            // base-255 pair. For example, bytes 0,100,1,0 give attack[0]=100 and difence[0]=255.
            // At least 12 bytes are required, so the {0} that Chunk.Read returns for a file
            // without payload throws IndexOutOfRangeException.
            for(int i = 0; i < 3; i++) {
                int num = byte2ToInt(data[i * 4], data[i * 4 + 1]);
                attack[i] = num;
                num = byte2ToInt(data[i * 4 + 2], data[i * 4 + 3]);
                difence[i] = num;
            }
        }

        // 図を描画するメソッド
        protected override void drawImage() {
            // The frame overlay is applied unconditionally, so frame_card_array must already be
            // set. With use_frame it is applied again after the stats and covers them wherever the
            // overlay isn't white.
            fillFrameCardImage();
            drawName();
            drawForm();
            drawStatus();
            drawBeforeEvolution();
            drawTags();
            drawAttackAndDefence();
            if(use_frame) fillFrameCardImage();
            drawCreatedBy();
        }
        public void drawTags() {
            // Two-pixel BaseColor lines at the tag rows; width 2 at 596 fills rows 595 and 596.
            drawHolizontalLine(Tag1Y, GazoX1, GazoX2, 2, BaseColor[0], BaseColor[1], BaseColor[2]);
            drawHolizontalLine(Tag2Y, GazoX1, GazoX2, 2, BaseColor[0], BaseColor[1], BaseColor[2]);
        }

        public int superTagsFontSize(int str_num) {
            // Same formula as tagsFontSize, then multiplied by (GazoX2 - GazoX1) = 600 and divided
            // by 672. Because of integer division, the result is rounded down at each step.
            return 30 * CardDataBase.ONE_KANJI_WIDTH / 26 / (str_num / 2 + str_num % 2) * (GazoX2 - GazoX1) / 672;
        }
        protected override void fillTextAreaRGB() {
            // SuperNode1 is always drawn, so it must be set. SuperNode2 is read only when
            // UIVars.SelectNode is at least 2. SubNode1 must not be null because its DataName is
            // read.
            drawMojiColor(SuperNode1.NodeName, StatusX1, StatusY1 + 15, StatusX2, StatusY1 + 48, "源ノ角ゴシック JP Bold", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
            if(UIVars.SelectNode >= 2)
                drawMojiColor(SuperNode2.NodeName, StatusX1, StatusY1 + 50, StatusX2, StatusY1 + 83, "源ノ角ゴシック JP Bold", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
            if(SubNode1.DataName != null) {
                // SubNode1's name takes the left half (40..372) of the row. Passing 0 leaves the
                // box unbounded in that direction. The PedigreeName and TransitionName labels sit
                // one ONE_KANJI_HEIGHT higher, 80 px left (x 292) and right (x 452) of the status
                // centre at 372.
                drawMojiColor(SubNode1.DataName, StatusX1, StatusY2 - 10 - CardDataBase.ONE_KANJI_HEIGHT * 2, StatusX1 + (StatusX2 - StatusX1) / 2, 0, "源ノ角ゴシック JP Bold", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor(BaseData.PedigreeName[SubNode1.Pedigree], StatusX1 + (StatusX2 - StatusX1) / 2 - 80, StatusY2 - CardDataBase.ONE_KANJI_HEIGHT * 3 - 10, 0, 0, "源ノ角ゴシック JP Light", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor(BaseData.TransitionName[SubNode1.Transition], StatusX1 + (StatusX2 - StatusX1) / 2 + 80, StatusY2 - CardDataBase.ONE_KANJI_HEIGHT * 3 - 10, 0, 0, "源ノ角ゴシック JP Light", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
            }
            if(UIVars.SelectData >= 2 && SubNode2.DataName != null) {
                // Drawn only when UIVars.SelectData is at least 2 and the name is present; the
                // name takes the right half (372..704) of the same row.
                drawMojiColor(SubNode2.DataName, StatusX1 + (StatusX2 - StatusX1) / 2, StatusY2 - 10 - CardDataBase.ONE_KANJI_HEIGHT * 2, StatusX2, 0, "源ノ角ゴシック JP Bold", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor(BaseData.PedigreeName[SubNode2.Pedigree], StatusX2 - (StatusX2 - StatusX1) / 2 - 80, StatusY2 - CardDataBase.ONE_KANJI_HEIGHT * 3 - 10, 0, 0, "源ノ角ゴシック JP Light", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor(BaseData.TransitionName[SubNode2.Transition], StatusX2 - (StatusX2 - StatusX1) / 2 + 80, StatusY2 - CardDataBase.ONE_KANJI_HEIGHT * 3 - 10, 0, 0, "源ノ角ゴシック JP Light", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
            }
        }

        public void drawAttackAndDefence() {
            // attack[0] below 0 skips the whole block, defence included.
            if(attack[0] >= 0) {
                drawMojiColor("????", 126, 770, 0, 0, "源ノ角ゴシック JP Bold", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor("???", 140, 820, 0, 0, "源ノ角ゴシック JP Bold", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor("???", 140, 870, 0, 0, "源ノ角ゴシック JP Bold", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor("???", 140, 920, 0, 0, "源ノ角ゴシック JP Bold", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                // Values below 1000 are padded to three places, prefixed with a space and drawn 26
                // px further right. For example, 75 becomes "  75" at x 166, while values of 1000
                // and above use four places at x 140.
                if(attack[0] < 1000) {
                    drawMojiColor(" " + spaceCalculation(attack[0], 3), 166, 820, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                } else {
                    drawMojiColor(spaceCalculation(attack[0], 4), 140, 820, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                }
                // attack[1] and attack[2] stay blank when they are -1.
                if(attack[1] >= 1000) {
                    drawMojiColor(spaceCalculation(attack[1], 4), 140, 870, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                } else if(attack[1] >= 0) {
                    drawMojiColor(" " + spaceCalculation(attack[1], 3), 166, 870, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                }
                if(attack[2] >= 1000) {
                    drawMojiColor(spaceCalculation(attack[2], 4), 140, 920, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                } else if(attack[2] >= 0) {
                    drawMojiColor(" " + spaceCalculation(attack[2], 3), 166, 920, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                }
                ////////
                drawMojiColor("????", 590, 770, 0, 0, "源ノ角ゴシック JP Bold", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor("???", 604, 820, 0, 0, "源ノ角ゴシック JP Bold", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor("???", 604, 870, 0, 0, "源ノ角ゴシック JP Bold", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                drawMojiColor("???", 604, 920, 0, 0, "源ノ角ゴシック JP Bold", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                // Defence mirrors attack in the right column: four-digit values at x 604, shorter
                // ones padded at x 630, and -1 left blank.
                if(difence[0] >= 1000) {
                    drawMojiColor(spaceCalculation(difence[0], 4), 604, 820, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                } else if(difence[0] >= 0) {
                    drawMojiColor(" " + spaceCalculation(difence[0], 3), 630, 820, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                }
                if(difence[1] >= 1000) {
                    drawMojiColor(spaceCalculation(difence[1], 4), 604, 870, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                } else if(difence[1] >= 0) {
                    drawMojiColor(" " + spaceCalculation(difence[1], 3), 630, 870, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                }
                if(difence[2] >= 1000) {
                    drawMojiColor(spaceCalculation(difence[2], 4), 604, 920, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                } else if(difence[2] >= 0) {
                    drawMojiColor(" " + spaceCalculation(difence[2], 3), 630, 920, 0, 0, "Consolas", 50, BaseColor[0], BaseColor[1], BaseColor[2]);
                }
            }

        }
        public void drawStatus() {//208～480
            // The form-area label is outlined only when both card_status and use_frame are set;
            // otherwise it is drawn plain.
            if(card_status && use_frame) {
                drawFuchiMojiCenter("登場時", FormX1, 203, FormX1 + (FormX2 - FormX1) / 2, 325, null, 0);
            } else {
                drawMojiCenter("登場時", FormX1, 203, FormX1 + (FormX2 - FormX1) / 2, 325, null, 0);
            }
            // Header cells on row 770, each centred in a 172-px box: MType with the 型 suffix,
            // SuperNode1, and SuperNode2 when SelectNode is at least 2.
            drawMojiCenter(MType + "型", 101, 770, 273, 0, "源ノ角ゴシック JP Normal", 30);
            drawMojiCenter(SuperNode1.NodeName, 290, 770, 462, 0, "源ノ角ゴシック JP Normal", 30);
            if(UIVars.SelectNode >= 2)
                drawMojiCenter(SuperNode2.NodeName, 466, 770, 638, 0, "源ノ角ゴシック JP Normal", 30);


            // Three-pixel rules at 775, 836, 887 and 937 under the left (68..332) and right
            // (576..676) stat columns.
            drawHolizontalLineMyColor(775, 68, 332, 3);
            drawHolizontalLineMyColor(775, 576, 676, 3);
            drawHolizontalLineMyColor(836, 68, 332, 3);
            drawHolizontalLineMyColor(836, 576, 676, 3);
            drawHolizontalLineMyColor(887, 68, 332, 3);
            drawHolizontalLineMyColor(887, 576, 676, 3);
            drawHolizontalLineMyColor(937, 68, 332, 3);
            drawHolizontalLineMyColor(937, 576, 676, 3);

            // The middle column gets a 2-px horizontal rule at 886 and two vertical rules at x 372
            // and 396, spanning y 752..946.
            drawHolizontalLineMyColor(886, 334, 574, 2);
            drawVerticalLineMyColor(372, 752, 946, 2);
            drawVerticalLineMyColor(396, 752, 946, 2);

            // A thin rule 75 px below StatusY1, at y 615.
            drawHolizontalLineMyColor(75 + StatusY1, GazoX1, GazoX2, 1);

            // Tiny 4-px signature text, right-aligned in the box (307, 741)-(495, 951).
            using(Graphics g = Graphics.FromImage(CardImage)) {
                Font font_man = new Font("Otakumoji F18", 4, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                RectangleF rect_man = new RectangleF(307, 741, 188, 210);
                StringFormat strFormat_man = new StringFormat();

                strFormat_man.LineAlignment = StringAlignment.Near;
                strFormat_man.Alignment = StringAlignment.Far;

                g.DrawString("raldelio", font_man, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect_man, strFormat_man);
            }
        }
        public void drawBeforeEvolution() {
            // Nothing is drawn while BeforeName is null. Otherwise the text is left-aligned and
            // vertically centred in the 50-px strip y 480..530 at the bottom of the picture box,
            // starting at x 232.
            if(BeforeName != null) {
                using(Graphics g = Graphics.FromImage(CardImage)) {
                    Font font = new Font("源ノ角ゴシック JP Bold", 30, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    RectangleF rect = new RectangleF(GazoX1 + 160, GazoY2 - 50, GazoX2 - (GazoX1 + 160), 50);
                    StringFormat strFormat = new StringFormat();

                    strFormat.LineAlignment = StringAlignment.Center;

                    strFormat.Alignment = StringAlignment.Near;

                    g.DrawString("知=?→彡 " + BeforeName + " FROM", font, new SolidBrush(System.Drawing.Color.FromArgb(LineColor[0], LineColor[1], LineColor[2])), rect, strFormat);
                }
                CardImage.UnlockBits(CardImage.LockBits(new Rectangle(0, 0, CardImage.Width, CardImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb));
            }

        }
        /// <summary>
        /// The empty override draws no partition lines. MoCard's drawImage does not call this
        /// method either; drawTags covers those rows.
        /// </summary>
        protected override void drawPartitionLine() {

        }
    }
}
