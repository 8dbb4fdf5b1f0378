/*
 * A TypeCard whose chunk data adds a node number at bytes 10–11. CardDataBase.PeroNodeToDogu
 * resolves that number into up to two tags and the effect text.
 */
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Controls;
using System.Windows;

namespace Raldelio {
    class TypeDoguCard : TypeCard {
        // メソッド
        public TypeDoguCard() : base() {
        }

        protected override void setChunkData(byte[] data) {
            base.setChunkData(data);
            int num = byte2ToInt(data[10], data[11]);
            var doguVars = CardDataBase.PeroNodeToDogu(id, num);
            // Tag slot 1 keeps its earlier value when Type2 is null.
            tags[0] = doguVars.Type1;
            if(doguVars.Type2 != null)
                tags[1] = doguVars.Type2;
            effect = doguVars.Effect;
        }
    }
}
