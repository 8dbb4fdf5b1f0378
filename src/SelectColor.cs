namespace Raldelio {
    /// <summary>
    /// 名騎賞設定ダイアログのカラー選択コンボボックスに渡すデータクラス
    /// </summary>
    public class SelectColor {
        /*
         * フィールド
         */
        public string _rgb;

        /*
         * プロパティ
         */

        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 色の名前
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 各色の16進数
        /// </summary>
        public string RGB16 {
            // The stored value appears twice, once bare and once after ", #", so the display text
            // carries both the plain and the '#'-prefixed hex form.
            get => _rgb + ", #" + _rgb;
            set => _rgb = value;
        }
    }
}
