/*
 * A TypeCard whose chunk data adds a node number at bytes 10–11. CardDataBase.PeroNodeToKankyo
 * resolves it into up to two tags and the effect text.
 */
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Resources;
using System.Windows;
using System.Windows.Controls;


namespace Raldelio {
    class TypeKankyoCard : TypeCard {
        // コンストラクタ
        public TypeKankyoCard() : base() {
        }

        // チャンクデータ系メソッド
        // チャンクデータを抜き出す
        protected override void setChunkData(byte[] data) {
            // The base call sets id first, and the lookup below needs it.
            base.setChunkData(data);
            int num = byte2ToInt(data[10], data[11]);
            var kankyoVars = CardDataBase.PeroNodeToKankyo(id, num);
            tags[0] = kankyoVars.Type1;
            if(kankyoVars.Type2 != null)
                tags[1] = kankyoVars.Type2;
            effect = kankyoVars.Effect;
        }
    }
}
