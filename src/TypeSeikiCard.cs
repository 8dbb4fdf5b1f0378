/*
 * A TypeCard whose chunk data adds a node number at bytes 10–11. CardDataBase.PeroNodeToSeiki
 * resolves it into up to two tags and the effect text.
 */
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Controls;
using System.Windows;

namespace Raldelio {
    class TypeSeikiCard : TypeCard {
        // コンストラクタ
        public TypeSeikiCard() : base() {
        }

        // チャンクデータを抜き出す
        protected override void setChunkData(byte[] data) {
            base.setChunkData(data);
            int num = byte2ToInt(data[10], data[11]);
            var vars = CardDataBase.PeroNodeToSeiki(id, num);
            // Tag slot 1 is left untouched when Type2 is null.
            tags[0] = vars.Type1;
            if(vars.Type2 != null)
                tags[1] = vars.Type2;
            effect = vars.Effect;
        }
    }
}
