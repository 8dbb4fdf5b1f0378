/*
 * Static table descriptors for the SQLite card database, each a ReadOnlyCollection<string> that
 * MyDataBase.GetAllData and SimpleGetData read with index 0 as the base table. setTables fills
 * them through setTreeTables, setDataTables and setCardTables, and DBPath decides which file every
 * new MyDataBase instance connects to.
 */
using System.Collections.ObjectModel;
using System.Data.SQLite;
using static System.Net.Mime.MediaTypeNames;

namespace Raldelio {
    public partial class CardDataBase : MyDataBase {
        /// <summary>
        /// Every collection stays null until setTables has run, so queries built from these fields
        /// must come after that call.
        /// </summary>
        public static ReadOnlyCollection<string> ForestTable;
        public static ReadOnlyCollection<string> JPNForestTable;

        // treeテーブル
        public static ReadOnlyCollection<string> GroupTreeTable;
        public static ReadOnlyCollection<string> JPNGroupTreeTable;
        public static ReadOnlyCollection<string> PedigreeTreeTable;
        public static ReadOnlyCollection<string> JPNPedigreeTreeTable;
        public static ReadOnlyCollection<string> TransitionTreeTable;
        public static ReadOnlyCollection<string> JPNTransitionTreeTable;

        // nodeテーブル
        public static ReadOnlyCollection<string> NodeTable;
        public static ReadOnlyCollection<string> JPNNodeTable;

        // フォレスト統括テーブル
        public static ReadOnlyCollection<string> ForestForestTable;
        public static ReadOnlyCollection<string> ForestGroupTreeTable;
        public static ReadOnlyCollection<string> ForestPedigreeTreeTable;
        public static ReadOnlyCollection<string> ForestTransitionTreeTable;

        // ツリー統括テーブル
        public static ReadOnlyCollection<string> GroupTreeTreeTable;
        public static ReadOnlyCollection<string> GroupTreeNodeTable;
        public static ReadOnlyCollection<string> PedigreeTreeTreeTable;
        public static ReadOnlyCollection<string> PedigreeTreeNodeTable;
        public static ReadOnlyCollection<string> TransitionTreeTreeTable;
        public static ReadOnlyCollection<string> TransitionTreeNodeTable;

        // ノード統括テーブル
        public static ReadOnlyCollection<string> NodeNodeGroupTable;
        public static ReadOnlyCollection<string> NodeNodePedigreeTable;
        public static ReadOnlyCollection<string> NodeNodeTransitionTable;

        // dataテーブル
        public static ReadOnlyCollection<string> AlphaAlphaTable;
        public static ReadOnlyCollection<string> AlphaBetaTable;
        public static ReadOnlyCollection<string> BetaAlphaTable;
        public static ReadOnlyCollection<string> BetaBetaTable;

        // wazaテーブル
        public static ReadOnlyCollection<string> WazaTable;
        public static ReadOnlyCollection<string> WazaTagTable;
        public static ReadOnlyCollection<string> WazaTableJPN;

        // skillテーブル
        public static ReadOnlyCollection<string> SkillTable;
        public static ReadOnlyCollection<string> SkillTagTable;
        public static ReadOnlyCollection<string> SkillTableJPN;

        // doguテーブル
        public static ReadOnlyCollection<string> DoguTable;
        public static ReadOnlyCollection<string> DoguTableJPN;
        public static ReadOnlyCollection<string> DoguTagTable;

        // seikiテーブル
        public static ReadOnlyCollection<string> SeikiTable;
        public static ReadOnlyCollection<string> SeikiTableJPN;
        public static ReadOnlyCollection<string> SeikiTagTable;

        // sobiテーブル
        public static ReadOnlyCollection<string> SobiTable;
        public static ReadOnlyCollection<string> SobiTableJPN;
        public static ReadOnlyCollection<string> SobiTagTable;

        // kankyoテーブル
        public static ReadOnlyCollection<string> KankyoTable;
        public static ReadOnlyCollection<string> KankyoTableJPN;
        public static ReadOnlyCollection<string> KankyoTagTable;

        // プロパティ
        public static string DBPath { get; set; } = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Raldelio.db");

        /*
         * メソッド
         */
        // コンストラクタ
        public CardDataBase() : base() {
        }

        // 静的メソッド
        public static void setTables() {
            // Static, so it can run before any instance exists; the three steps fill the
            // descriptor fields declared above.
            setTreeTables();
            setDataTables();
            setCardTables();
        }
    }
}
