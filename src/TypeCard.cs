using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;

namespace Raldelio {
    // IPPANカード用の切り口
    partial class TypeCard : BaseCard {
        // フィールド
        protected Tag[] tags;
        /// <summary>
        /// Set from the chunk and used as the key for every database lookup in the subclasses.
        /// </summary>
        protected int id;
        protected string effect;
        protected const int EffectMargin = 10;
        protected const int TextAreaY = 652;
        protected const int TextPaddingY1 = 10;
        protected const int TextPaddingY2 = 10;
        protected const int TextPaddingX = 15;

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
            int num = byte2ToInt(data[0], data[1]);
            id = num;
        }

        // 図を描画するメソッド
        protected override void drawImage() {
            fillBaseRGB();
            fillEdgeRGB();
            drawName();
            drawForm();
            drawText();
            drawStrTags();
            drawPartitionLine();
            if(user_name != null) {
                drawCreatedBy();
            }
            if(TrimmingFlag) {
                trimmingImage();
            } else if(under_check) {
                fillUnderCardImage();
            }
        }
        // タグを描画する
        public virtual void drawStrTags() {

        }

        protected override void fillTextAreaRGB() {
            drawMojiColor(effect, GazoX1 + EffectMargin, Tag2Y + 10, GazoX2 - EffectMargin, StatusY2, "源ノ角ゴシック JP Bold", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
        }

        protected virtual void drawText() {
            drawTextAreaString(effect, GazoX1 + EffectMargin, Tag2Y + 10 - EFFECT_YSHIFT, GazoX2 - EffectMargin, StatusY2 - 10 - EFFECT_YSHIFT, "源ノ角ゴシック JP Medium", 25, BaseColor[0], BaseColor[1], BaseColor[2]);
        }
    }
}
