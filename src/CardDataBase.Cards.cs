/*
 * Reads card data for chunk codes from SQLite. Each public PeroNode or PeroTag method picks a tag
 * table and a Japanese text table that setCardTables assigned, then passes them with a card id and
 * an optional num to readTags or readEffect. Both go through readRows, which opens its own
 * CardDataBase, scans the rows for that id, keeps those whose num matches, maps each row through a
 * callback and closes the connection before returning. So a call such as PeroNodeToSeiki makes two
 * separate round trips, one for the tags and one for the effect text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;

namespace Raldelio {
    public partial class CardDataBase {
        // 漢字一文字の大きさ(ピクセル)。664 px の段に25文字が並ぶ
        public const int ONE_KANJI_WIDTH = 26;
        /// <summary>
        /// The width above fits 25 characters in 25 × 26 = 650 px of the 664 px row, leaving 14 px.
        /// </summary>
        public const int ONE_KANJI_HEIGHT = 30;

        // MyCardテーブル
        public static ReadOnlyCollection<string> MyCardTagTable;
        /// <summary>
        /// Assigned in setCardTables. PeroTagToTag and PeroNodeToEffect read from them.
        /// </summary>
        public static ReadOnlyCollection<string> MyCardTableJPN;

        // カードテーブルの設定
        // 最後の組はカードの id の列で、SimpleGetData はそれで行を選ぶ
        private static void setCardTables() {
            // Each card kind gets a base table, a tag table and a Japanese text table, in that
            // order. my_card gets only the last two.
            WazaTable = setTableElement("waza");
            WazaTagTable = setTableElement("waza_tag", "tag", "tag_id", "waza", "waza_id");
            WazaTableJPN = setTableElement("waza_jpn", "waza", "waza_id");

            SkillTable = setTableElement("skill");
            SkillTagTable = setTableElement("skill_tag", "tag", "tag_id", "skill", "skill_id");
            SkillTableJPN = setTableElement("skill_jpn", "skill", "skill_id");

            DoguTable = setTableElement("dogu");
            DoguTagTable = setTableElement("dogu_tag", "tag", "tag_id", "dogu", "dogu_id");
            DoguTableJPN = setTableElement("dogu_jpn", "dogu", "dogu_id");

            SeikiTable = setTableElement("seiki");
            SeikiTagTable = setTableElement("seiki_tag", "tag", "tag_id", "seiki", "seiki_id");
            SeikiTableJPN = setTableElement("seiki_jpn", "seiki", "seiki_id");

            SobiTable = setTableElement("sobi");
            SobiTagTable = setTableElement("sobi_tag", "tag", "tag_id", "sobi", "sobi_id");
            SobiTableJPN = setTableElement("sobi_jpn", "sobi", "sobi_id");

            KankyoTable = setTableElement("kankyo");
            KankyoTagTable = setTableElement("kankyo_tag", "tag", "tag_id", "kankyo", "kankyo_id");
            KankyoTableJPN = setTableElement("kankyo_jpn", "kankyo", "kankyo_id");

            MyCardTagTable = setTableElement("my_card_tag", "tag", "tag_id", "my_card", "my_card_id");
            MyCardTableJPN = setTableElement("my_card_jpn", "my_card", "my_card_id");
        }

        // チャンクのコードからデータを取り出す (無ければ null)
        public static Tag PeroTagToTag(int id, int num) {
            // Only the tag with the lowest type is returned, and further tags for the same id and
            // num are dropped.
            return readTags(MyCardTagTable, id, num).FirstOrDefault();
        }
        public static string PeroNodeToEffect(int id, int num) {
            return readEffect(MyCardTableJPN, id, num);
        }
        /// <summary>
        /// Dogu, kankyo, seiki and sobi all go through readTypes, which keeps at most two tags.
        /// </summary>
        public static (Tag Type1, Tag Type2, string Effect) PeroNodeToDogu(int id, int num) {
            return readTypes(DoguTagTable, DoguTableJPN, id, num);
        }
        public static (Tag Type1, Tag Type2, string Effect) PeroNodeToKankyo(int id, int num) {
            return readTypes(KankyoTagTable, KankyoTableJPN, id, num);
        }
        public static (Tag Type1, Tag Type2, string Effect) PeroNodeToSeiki(int id, int num) {
            return readTypes(SeikiTagTable, SeikiTableJPN, id, num);
        }
        public static (Tag Type1, Tag Type2, string Effect) PeroNodeToSobi(int id, int num) {
            return readTypes(SobiTagTable, SobiTableJPN, id, num);
        }
        /// <summary>
        /// Unlike readTypes, every matching tag is returned here, not just two.
        /// </summary>
        public static (Tag[] Types, string Effect) PeroNodeToSkill(int id, int num) {
            return (readTags(SkillTagTable, id, num), readEffect(SkillTableJPN, id, num));
        }
        // カード全体の(num の無い)スキルのタグ
        public static Tag[] PeroNodeToOtherSkill(int id) {
            var tags = readTags(SkillTagTable, id, null);
            // An empty result becomes null, so callers test for null rather than Length.
            return tags.Length > 0 ? tags : null;
        }
        public static (Tag Type, int BasePower) PeroNodeToWaza(int id) {
            // num is null, so only rows whose num column is NULL count. With no such row the tag
            // is default and BasePower is 0.
            return (readTags(WazaTagTable, id, null).FirstOrDefault(), readRows(WazaTableJPN, id, null, reader => Convert.ToInt32(reader["base_power"])).FirstOrDefault());
        }

        private static (Tag Type1, Tag Type2, string Effect) readTypes(ReadOnlyCollection<string> tag_table, ReadOnlyCollection<string> jpn_table, int id, int num) {
            var types = readTags(tag_table, id, num);
            // The tags are already sorted by type, so Type1 has the lowest type and Type2 the
            // next. With one tag Type2 is default, and a third or later tag is ignored.
            return (types.ElementAtOrDefault(0), types.ElementAtOrDefault(1), readEffect(jpn_table, id, num));
        }
        private static string readEffect(ReadOnlyCollection<string> table, int id, int? num) {
            // Only the first matching row's effect is used. A missing row, or a value that is not
            // a string, gives null.
            return readRows(table, id, num, reader => reader["effect"] as string).FirstOrDefault();
        }
        // タグ表の行を type の順にタグにする
        private static Tag[] readTags(ReadOnlyCollection<string> table, int id, int? num) {
            // Sorting by type after reading makes the result independent of row order, and OrderBy
            // is stable, so equal types keep their read order. Hook is true for any nonzero value,
            // and TagColors holds r, g, b in that order.
            return readRows(table, id, num, reader => (type: Convert.ToInt32(reader["type"]), tag: new Tag {
                Id = Convert.ToInt32(reader["tag_id"]),
                DisplayStr = reader["display_str"] as string,
                SortStr = reader["sort_str"] as string,
                Hook = Convert.ToInt32(reader["hook"]) != 0,
                TagColors = new[] { Convert.ToInt32(reader["r"]), Convert.ToInt32(reader["g"]), Convert.ToInt32(reader["b"]) },
            })).OrderBy(t => t.type).Select(t => t.tag).ToArray();
        }
        // カードの id の行のうち num の合う行(num が null なら num の無い行)を読み、接続を閉じる
        private static List<T> readRows<T>(ReadOnlyCollection<string> table, int id, int? num, Func<SQLiteDataReader, T> read) {
            // Each call opens a fresh CardDataBase. The finally block closes it even when read
            // throws.
            var db = new CardDataBase();
            var rows = new List<T>();
            try {
                // The index of the descriptor's last element is passed as the column to match, and
                // the id is matched as text.
                foreach(var reader in db.SimpleGetData(table, table.Count - 1, id.ToString())) {
                    // Example: num = 2 keeps rows with num 2 and skips NULL rows, while num = null
                    // keeps only NULL rows, because comparing a number with a null int? is false.
                    if(reader["num"] is DBNull ? num == null : Convert.ToInt32(reader["num"]) == num)
                        rows.Add(read(reader));
                }
            } finally {
                db.Close();
            }
            // Each row has already been mapped by read before the connection closed, so the list
            // does not depend on the reader.
            return rows;
        }
    }
}
