using System.Windows;
using System.Windows.Controls;

namespace Raldelio {
    /// <summary>
    /// 名騎賞専用カードデータクラス
    /// </summary>
    public class PrintCardData {
        /*
         * プロパティ
         */

        /// <summary>
        /// 名前（必須）
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// パス（必須）
        /// </summary>
        public string Pass { get; set; }

        /// <summary>
        /// 印刷枚数（必須）
        /// </summary>
        public int Num { get; set; }
    }
}
