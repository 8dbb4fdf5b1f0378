/*
 * Builds forests, trees and nodes from tab-separated rows read out of the SQLite card tables, and
 * maps stored type codes to data classes. Sheet turns a link table into a list of rows, one per
 * source id, that SheetRows rebuilds on every read. Cells splits such a row, and the Create
 * methods skip its first cell and turn each remaining id into an item through
 * TypeDecoder.ItemForId or the classes' CreateForId. Ids feeds AllTrees and AllForests with whole
 * id columns, and every query opens its own connection and closes it before the results are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Raldelio
{
    /// <summary>
    /// 林・木・ノードを文字列の表 (シート) から作る
    /// </summary>
    public static class StringData
    {
        /// <summary>
        /// 名前の付いた表 (CardDataBase の表そのもの)
        /// </summary>
        public static Dictionary<string, ReadOnlyCollection<string>> Depth2SheetList => new Dictionary<string, ReadOnlyCollection<string>>
        {
            { "GROUP_TREE", CardDataBase.GroupTreeTable },
            { "日本のグループ木", CardDataBase.JPNGroupTreeTable },
        };

        /// <summary>
        /// 結び付けの表を、元の id ごとに「元の id タブ 先の id タブ 先の id…」の一行にしたもの (木から木は閉じていないものだけ)。
        /// 読むたびに表から読み直す
        /// </summary>
        public static Dictionary<string, ReadOnlyCollection<string>> Depth3SheetList => new Dictionary<string, ReadOnlyCollection<string>>
        {
            { "GROUP_FOREST_TREE", Sheet(CardDataBase.ForestGroupTreeTable, Database.COLUMN_TREE_ID, Database.COLUMN_FOREST_ID) },
            { "GROUP_TREE_TREE", Sheet(CardDataBase.GroupTreeTreeTable, Database.COLUMN_TREE_ID, Database.COLUMN_TEXT_ID,
                "IFNULL(" + CardDataBase.GroupTreeTreeTable.Index(Database.COLUMN_END) + ",'')=''") },
            { "GROUP_TREE_NODE", Sheet(CardDataBase.GroupTreeNodeTable, Database.COLUMN_TREE_ID, Database.COLUMN_DESTINATION_ID) },
        };

        /// <summary>
        /// 白い画面かどうか (Title がテーマを変えるときに渡す)
        /// </summary>
        public static bool WhiteLayout { get; private set; }

        /// <summary>
        /// WhiteLayout's setter is private, so this is the only way other classes change it.
        /// </summary>
        public static void ChangeLayout(bool white)
        {
            WhiteLayout = white;
        }

        /// <summary>
        /// シートの一行を区切る
        /// </summary>
        public static string[] Cells(string row)
        {
            // No trimming or quote handling: "5\t7\t9" gives three cells, and an empty row gives
            // one empty cell.
            return row.Split('\t');
        }

        public static Tree CreateTree(string id, bool flag, ForestList forests)
        {
            // ItemForId parses id as an int and returns null when the item is missing or is not a
            // tree; the list's First, or null for an empty list, is handed on as the tree's
            // forest.
            var tree = (Tree)TypeDecoder.ItemForId(Tree.TYPE_CODE, id, forests.Count > 0 ? forests.First : null);
            if (tree != null)
            {
                // The flag and forests are set only on a found tree; a null result goes straight
                // back to the caller.
                tree.UnstableFlag = flag;
                foreach (var forest in forests.Read())
                    tree.Forests.Insert(forest);
            }
            return tree;
        }

        // 行の先の id からそれぞれ作る
        public static IEnumerable<Tree> CreateTrees(string row)
        {
            // Skip(1) drops the source id that Sheet puts first; the Select is lazy, so each
            // CreateForId runs only when the result is enumerated.
            return Cells(row).Skip(1).Select(id => Tree.CreateForId(id));
        }

        public static IEnumerable<Node> CreateNodes(string row)
        {
            return Cells(row).Skip(1).Select(id => Node.CreateForId(id));
        }

        /// <summary>
        /// id が空なら林の無いことを表す Database.emptyForest
        /// </summary>
        public static Forest CreateForest(string id)
        {
            if (id == "")
                return Database.emptyForest;
            // Returns null when the id names an item that is not a Forest; a non-numeric id makes
            // int.Parse in ItemForId throw.
            return (Forest)TypeDecoder.ItemForId(Forest.TYPE_CODE, id, null);
        }

        public static IEnumerable<Forest> CreateForests(string row)
        {
            // An empty cell becomes Database.emptyForest instead of a lookup.
            return Cells(row).Skip(1).Select(CreateForest);
        }

        /// <summary>
        /// すべての木。Forests にその木の林を入れて返す
        /// </summary>
        public static IEnumerable<Tree> AllTrees()
        {
            // Trees come out table by table in this order, and each table's ids are read in full
            // before its first tree is built.
            foreach (var table in new[] { CardDataBase.GroupTreeTable, CardDataBase.PedigreeTreeTable, CardDataBase.TransitionTreeTable })
            {
                foreach (var id in Ids(table))
                {
                    var tree = Tree.CreateForId(id);
                    foreach (var forest in tree.getForests().Read())
                        tree.Forests.Insert(forest);
                    // Lazy: nothing is read until enumeration, and stopping early leaves the
                    // remaining tables unread.
                    yield return tree;
                }
            }
        }

        public static IEnumerable<Forest> AllForests()
        {
            return Ids(CardDataBase.ForestTable).Select(CreateForest);
        }

        static List<string> Ids(ReadOnlyCollection<string> table)
        {
            var ids = new List<string>();
            // The connection is disposed before the ids are returned, so callers that build items
            // from them hold no open connection.
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                sc.SelectReadOnlyCollectionDefault(out RowReader rr, table, "", "", table.Index(Database.COLUMN_ID), new[] { table.Index(Database.COLUMN_ID) }, new string[0]);
                while (rr.Reader())
                    ids.Add(rr[0]);
            }
            return ids;
        }

        // where で閉じた行などを除く
        static ReadOnlyCollection<string> Sheet(ReadOnlyCollection<string> table, string key, string value, string where = "")
        {
            // The query sits in a lambda, so it runs each time the list is read instead of once
            // here.
            return new ReadOnlyCollection<string>(new SheetRows(() =>
            {
                var rows = new List<string>();
                using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
                {
                    // group_concat with char(9) joins one key's values with tabs, so key 5 with
                    // values 7 and 9 becomes "5\t7\t9", the layout Cells and the Create methods
                    // expect; for GROUP_TREE_TREE the where keeps only rows whose end column is
                    // null or empty.
                    sc.SelectReadOnlyCollectionDefault(out RowReader rr, table, where, key, key, new[] { key, "group_concat(" + value + ", char(9))" }, new string[0]);
                    while (rr.Reader())
                        rows.Add(rr[0] + "\t" + rr[1]);
                }
                return rows;
            }));
        }

        /// <summary>
        /// 読むたびに作り直す行の並び
        /// </summary>
        class SheetRows : IList<string>
        {
            /// <summary>
            /// Every member calls read, so Count and each index access run a query of their own;
            /// enumerating reads once and then walks that one list.
            /// </summary>
            readonly Func<List<string>> read;

            public SheetRows(Func<List<string>> read)
            {
                this.read = read;
            }

            public string this[int index] { get => read()[index]; set => throw new NotSupportedException(); }
            public int Count => read().Count;
            public bool IsReadOnly => true;
            public bool Contains(string item) => read().Contains(item);
            public void CopyTo(string[] array, int arrayIndex) => read().CopyTo(array, arrayIndex);
            public int IndexOf(string item) => read().IndexOf(item);
            public IEnumerator<string> GetEnumerator() => read().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            /// <summary>
            /// Every mutator throws NotSupportedException, matching IsReadOnly.
            /// </summary>
            public void Add(string item) => throw new NotSupportedException();
            public void Clear() => throw new NotSupportedException();
            public void Insert(int index, string item) => throw new NotSupportedException();
            public bool Remove(string item) => throw new NotSupportedException();
            public void RemoveAt(int index) => throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 保存された種類 (type 列) からデータを作る
    /// </summary>
    public static class TypeDecoder
    {
        /// <summary>
        /// Two codes map to TransitionTree, so both decode to the same class.
        /// </summary>
        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            { Node.TYPE_CODE, typeof(Node) },
            { SkillData.TYPE_CODE, typeof(SkillData) },
            { Forest.TYPE_CODE, typeof(Forest) },
            { Tree.TYPE_CODE, typeof(Tree) },
            { GroupTree.TYPE_CODE, typeof(GroupTree) },
            { PedigreeTree.TYPE_CODE, typeof(PedigreeTree) },
            { TransitionTree.TYPE_CODE, typeof(TransitionTree) },
            { TransitionTree.CHANGE_INFORMATION_TYPE_CODE, typeof(TransitionTree) },
        };

        /// <summary>
        /// 種類のクラス。知らない種類なら null
        /// </summary>
        public static Type Kind(string type)
        {
            return kinds.TryGetValue(type, out Type kind) ? kind : null;
        }

        public static BaseData Create(string type)
        {
            var kind = Kind(type);
            // Activator.CreateInstance needs a public parameterless constructor on each mapped
            // class.
            return kind == null ? null : (BaseData)Activator.CreateInstance(kind);
        }

        /// <summary>
        /// id のデータ (キャッシュか表から)。type の種類 (Tree.TYPE_CODE ならどの木でも) でなければ null。木には forest を付ける
        /// </summary>
        public static BaseData ItemForId(string type, string id, Forest forest)
        {
            // int.Parse throws on an empty or non-numeric id; a null from SelectForId makes this
            // return null.
            var item = BaseData.SelectForId(int.Parse(id));
            // kinds[type] throws KeyNotFoundException for a type not in kinds, unlike Kind;
            // IsInstanceOfType also accepts classes derived from the mapped one.
            if (item == null || !kinds[type].IsInstanceOfType(item))
                return null;
            // Only trees get the forest; other items come back unchanged.
            if (item is Tree tree)
                tree.setMyForest(forest);
            return item;
        }
    }

    /// <summary>
    /// 読み込んだデータを id ごとに持っておくキャッシュ。BaseData はすべてここに入る
    /// </summary>
    public class CacheData
    {
        /// <summary>
        /// One static dictionary, keyed by string, shared by CacheData and every class derived from
        /// it.
        /// </summary>
        protected static readonly Dictionary<string, CacheData> Cache = new Dictionary<string, CacheData>();
    }
}
