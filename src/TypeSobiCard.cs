using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Controls;
using System.Windows;
using System.Resources;

namespace Raldelio {
    class TypeSobiCard : TypeCard {
        // コンストラクタ
        public TypeSobiCard() : base() {
        }

        // チャンクデータを抜き出す
        protected override void setChunkData(byte[] data) {
            // id comes from the base call and is required before the PeroNodeToSobi lookup.
            base.setChunkData(data);
            int num = byte2ToInt(data[10], data[11]);
            var sobiVars = CardDataBase.PeroNodeToSobi(id, num);
            // Requires tags set beforehand. The optional second type is written only when present.
            tags[0] = sobiVars.Type1;
            if(sobiVars.Type2 != null)
                tags[1] = sobiVars.Type2;
            effect = sobiVars.Effect;
        }
    }
}
