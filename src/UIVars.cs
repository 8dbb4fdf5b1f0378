namespace Raldelio {
    // 画面で選ばれている数 (MoCard が描く数を決める)
    static class UIVars {
        // 選んだノードの数
        public static int SelectNode { get; set; }
        // 選んだデータの数
        public static int SelectData { get; set; }
    }
}
