using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;

namespace Raldelio
{
    /// <summary>
    /// 林・木・ノードのテーブルと列の名前。テーブルは CardDataBase の表と同じもの
    /// </summary>
    public static class Database
    {
        /// <summary>
        /// These properties are expression-bodied, so each access reads the CardDataBase field as
        /// it is at that moment.
        /// </summary>
        public static string SQLITEPATH => CardDataBase.DBPath;

        // 木 (種類を決めない木は分類木の表を使う)
        public static ReadOnlyCollection<string> TreeTable => CardDataBase.GroupTreeTable;
        public static ReadOnlyCollection<string> JPNTreeTable => CardDataBase.JPNGroupTreeTable;
        public static ReadOnlyCollection<string> ForestTreeTable => CardDataBase.ForestGroupTreeTable;
        public static ReadOnlyCollection<string> TreeTreeTable => CardDataBase.GroupTreeTreeTable;
        public static ReadOnlyCollection<string> TreeNodeTable => CardDataBase.GroupTreeNodeTable;

        // 遷移木
        public static ReadOnlyCollection<string> TransitionTreeTable => CardDataBase.TransitionTreeTable;
        public static ReadOnlyCollection<string> JPNTransitionTreeTable => CardDataBase.JPNTransitionTreeTable;
        public static ReadOnlyCollection<string> TransitionForestTreeTable => CardDataBase.ForestTransitionTreeTable;
        public static ReadOnlyCollection<string> TransitionTreeTreeTable => CardDataBase.TransitionTreeTreeTable;
        public static ReadOnlyCollection<string> TransitionTreeNodeTable => CardDataBase.TransitionTreeNodeTable;

        // ノード・林
        public static ReadOnlyCollection<string> NodeTable => CardDataBase.NodeTable;
        public static ReadOnlyCollection<string> ForestForestTable => CardDataBase.ForestForestTable;

        // 林から林への遷移と、林の古い記録
        public static readonly ReadOnlyCollection<string> TransitionTreeForestTable = MyDataBase.setTableElement("transition_forest");
        public static readonly ReadOnlyCollection<string> OldForestTable = MyDataBase.setTableElement("old_forest");

        /// <summary>
        /// id から探すデータの表 (日本語の表を結合したもの)
        /// </summary>
        public static IEnumerable<ReadOnlyCollection<string>> DataTables => new[]
        {
            CardDataBase.JPNNodeTable, CardDataBase.JPNForestTable,
            CardDataBase.JPNGroupTreeTable, CardDataBase.JPNPedigreeTreeTable, CardDataBase.JPNTransitionTreeTable,
        };

        // 列
        public const string COLUMN_ID = "id";
        public const string COLUMN_TYPE = "type";
        public const string COLUMN_SORT_STR = "sort_str";
        public const string COLUMN_ALIAS = "alias";
        public const string COLUMN_DESCRIPTION = "description";
        public const string COLUMN_COST = "cost";
        public const string COLUMN_EFFECT = "effect";
        public const string COLUMN_NODE_1_ID = "node_1_id";
        public const string COLUMN_NODE_2_ID = "node_2_id";
        public const string COLUMN_NODE_ID = "node_id";
        public const string COLUMN_TREE_ID = "tree_id";
        public const string COLUMN_TEXT_ID = "text_id";
        public const string COLUMN_DESTINATION_ID = "destination_id";
        public const string COLUMN_JOINT_ID = "joint_id";
        public const string COLUMN_FOREST_ID = "forest_id";
        public const string COLUMN_FOREST = "forest";
        public const string COLUMN_TRANSITION = "transition";
        public const string COLUMN_TEXT = "text";
        public const string COLUMN_ELEMENT = "element";
        public const string COLUMN_REMARKS = "remarks";
        public const string COLUMN_END = "end";

        /// <summary>
        /// 備考 (remarks) はセミコロン区切りで、この順に列の値を持つ。string.Int() が列名をこの位置に直す
        /// </summary>
        public static readonly ReadOnlyCollection<string> REMARKS = MyDataBase.setTableElement(COLUMN_DESTINATION_ID, COLUMN_TEXT);
        public const char SEMICOLON = ';';

        // 木の要素 (element 列)
        public const string ELEMENT_INCLUSION = "0";
        public const string ELEMENT_JOINER = "1";
        public const string ELEMENT_EITHER = "2";

        // つなぎの text_id
        public const string ID_KOU = "KOU";
        public const string ID_SHUU = "SHUU";

        /// <summary>
        /// 林の無い木の林
        /// </summary>
        public static readonly Forest emptyForest = new Forest { DisplayStr = "", SortStr = "" };

        /// <summary>
        /// a (表) を結合する。a.colA = b.colB
        /// </summary>
        public static string InnerJoin(ReadOnlyCollection<string> a, ReadOnlyCollection<string> b, string colA, string colB)
        {
            // Example: with descriptors whose element 0 is "node" and "jpn_node", and both columns
            // "id", this gives " INNER JOIN node ON node.id=jpn_node.id".
            return " INNER JOIN " + a[0] + " ON " + a.Index(colA) + "=" + b.Index(colB);
        }
        /// <summary>
        /// b を結合する。列は "表.列" で渡す
        /// </summary>
        public static string InnerJoin(string a, string b, string colA, string colB)
        {
            // Example: ("node", "jpn_node", "node.id", "jpn_node.id") gives " INNER JOIN jpn_node
            // ON node.id=jpn_node.id", the form SQLiteJoin expects between its first and last
            // parts.
            return " INNER JOIN " + b + " ON " + colA + "=" + colB;
        }
        /// <summary>
        /// b を外部結合する。a.colA = b.colB
        /// </summary>
        public static string LeftOuterJoin(string a, string b, string colA, string colB)
        {
            // Example: ("node", "jpn_node", "id", "id") gives " LEFT OUTER JOIN jpn_node ON
            // node.id=jpn_node.id".
            return " LEFT OUTER JOIN " + b + " ON " + a + "." + colA + "=" + b + "." + colB;
        }
        /// <summary>
        /// a をもう一度 b という名前で外部結合する。a.colA = b.colB
        /// </summary>
        public static string LeftOuterJoin2(string a, string b, string colA, string colB)
        {
            // Example: ("node", "n2", "id", "id") gives " LEFT OUTER JOIN node AS n2 ON
            // node.id=n2.id". JoinColumns then files the second copy's columns under n2.
            return " LEFT OUTER JOIN " + a + " AS " + b + " ON " + a + "." + colA + "=" + b + "." + colB;
        }
    }

    public static class DatabaseExtensions
    {
        /// <summary>
        /// "表.列"。alias があれば "alias.列"
        /// </summary>
        public static string Index(this ReadOnlyCollection<string> table, string column, string alias = null)
        {
            // Example: on a descriptor for node, Index("id") gives "node.id" and Index("id", "n2")
            // gives "n2.id".
            return (alias ?? table[0]) + "." + column;
        }

        /// <summary>
        /// 数字ならその値、列名なら備考 (Database.REMARKS) での位置、どちらでもなければ -1
        /// </summary>
        public static int Int(this string str)
        {
            // Example: "3" gives 3 and "-1" gives -1. A REMARKS column name gives its index there,
            // and anything else gives -1.
            return int.TryParse(str, out int num) ? num : Database.REMARKS.IndexOf(str);
        }

        /// <summary>
        /// 区切った備考の column の位置に値があるか
        /// </summary>
        public static bool HasContents(this string[] values, string column)
        {
            // Example: "a;;b".Split(';') is {"a", "", "b"}. Column "1" is empty, so the result is
            // false, "2" gives true, and "5" or an unknown name fails the range check.
            int num = column.Int();
            return num >= 0 && num < values.Length && values[num] != "";
        }

        /// <summary>
        /// This holds the ids already handed out. It is static, so every sequence and caller shares
        /// it until a pass reaches the end and clears it.
        /// </summary>
        static readonly HashSet<int> processed = new HashSet<int>();
        /// <summary>
        /// 呼ぶたびにまだ渡していない木を一つ返す。すべて渡したら null を返し、最初からやり直す
        /// </summary>
        public static Tree GetByMyAllProcessSingle(this IEnumerable<Tree> trees)
        {
            // Each call enumerates from the start, so a full pass over n trees visits roughly n²/2
            // elements. Nulls are skipped, and trees sharing an Id are returned once.
            foreach (var tree in trees)
            {
                if (tree != null && processed.Add(tree.Id))
                    return tree;
            }
            // A loop that stops early leaves its ids in the set, and the next call skips them,
            // even on another sequence.
            processed.Clear();
            return null;
        }
    }

    /// <summary>
    /// CardDataBase.DBPath のデータベースへの接続。閉じるときに作ったコマンドと読み手も閉じる
    /// </summary>
    public class SQLiteConnection3 : IDisposable
    {
        public SQLiteConnection Connection { get; }
        /// <summary>
        /// Commands and readers are kept in creation order, so Dispose can close each reader before
        /// its command.
        /// </summary>
        readonly List<IDisposable> used = new List<IDisposable>();

        public SQLiteConnection3(string path)
        {
            Connection = MyDataBase.Connect(path);
        }

        /// <summary>
        /// sql の ? に values を入れて読む
        /// </summary>
        public SQLiteDataReader Execute(string sql, IEnumerable values)
        {
            var command = new SQLiteCommand(sql, Connection);
            used.Add(command);
            // Values bind in order as unnamed parameters, one per ?. A null is sent as SQL NULL.
            foreach (var value in values)
                command.Parameters.Add(new SQLiteParameter { Value = value ?? DBNull.Value });
            var reader = command.ExecuteReader();
            // The reader stays open until this object is disposed.
            used.Add(reader);
            return reader;
        }

        /// <summary>
        /// table (先頭が表名、続いて結合する表と列の組) の行を where (? に values) で選ぶ。列を渡さなければすべての列
        /// </summary>
        public void SelectReadOnlyCollectionDefault<T>(out RowReader rr, ReadOnlyCollection<string> table, string where, string groupby, string orderby, T[] values)
        {
            SelectReadOnlyCollectionDefault(out rr, table, where, groupby, orderby, null, values);
        }
        public void SelectReadOnlyCollectionDefault<T>(out RowReader rr, ReadOnlyCollection<string> table, string where, string groupby, string orderby, string[] columns, T[] values)
        {
            // Example: descriptor {"node", "jpn_node", "id"}, no columns, where "node.id=?" and
            // empty groupby and orderby give "SELECT * FROM node LEFT OUTER JOIN jpn_node ON
            // node.id=jpn_node.id WHERE node.id=?".
            string sql = "SELECT " + (columns == null ? "*" : string.Join(",", columns)) + " FROM " + table[0];
            // Elements after 0 are read in pairs, so the count must be odd. An even count reads
            // past the end and throws ArgumentOutOfRangeException.
            for (int i = 1; i < table.Count; i += 2)
                sql += Database.LeftOuterJoin(table[0], table[i], table[i + 1], table[i + 1]);
            // Pass "" to leave a clause out. The text goes into the SQL as is, and only the ?
            // values are parameters.
            if (where != "")
                sql += " WHERE " + where;
            if (groupby != "")
                sql += " GROUP BY " + groupby;
            if (orderby != "")
                sql += " ORDER BY " + orderby;
            rr = new RowReader(Execute(sql, values), columns);
        }

        public void Dispose()
        {
            // Reverse order disposes each reader before the command that produced it, and the
            // connection goes last.
            for (int i = used.Count - 1; i >= 0; i--)
                used[i].Dispose();
            Connection.Dispose();
        }
    }

    /// <summary>
    /// 選んだ行を一行ずつ読む。値は文字列 (NULL は "")
    /// </summary>
    public class RowReader
    {
        readonly SQLiteDataReader reader;
        readonly string[] columns;

        public RowReader(SQLiteDataReader reader, string[] columns)
        {
            this.reader = reader;
            this.columns = columns;
        }

        public bool Reader()
        {
            return reader.Read();
        }

        public int Count => reader.FieldCount;

        /// <summary>
        /// NULL and an empty string both read as "".
        /// </summary>
        public string this[int i] => reader.IsDBNull(i) ? "" : reader.GetValue(i).ToString();

        /// <summary>
        /// 選んだ列ならその位置、そうでなければ列名 ("表." は除く) で読む
        /// </summary>
        public string this[string column]
        {
            get
            {
                // Example: with columns {"node.id", "jpn_node.text"}, this["jpn_node.text"] reads
                // position 1, and the match must be exact. With no columns, this["node.id"] drops
                // the prefix and looks up "id" by name.
                int i = columns == null ? -1 : Array.IndexOf(columns, column);
                return this[i >= 0 ? i : reader.GetOrdinal(column.Substring(column.IndexOf('.') + 1))];
            }
        }
    }

    /// <summary>
    /// 結合した表を読む。parts は 表, 結合..., 条件 (? に Run の値)
    /// </summary>
    public class SQLiteJoin : IEnumerable<SQLiteJoin.Row>
    {
        readonly SQLiteConnection3 connection;
        readonly string[] parts;
        /// <summary>
        /// This is null until Run, so Reader, the indexers and enumeration all need Run called
        /// first.
        /// </summary>
        SQLiteDataReader reader;

        public JoinColumns Columns { get; }

        public SQLiteJoin(SQLiteConnection3 connection, string[] parts)
        {
            this.connection = connection;
            this.parts = parts;
            // The column layout is read here, before Run, so every table named in parts must
            // already exist.
            Columns = new JoinColumns(connection, parts);
        }

        public void Run<T>(params T[] values)
        {
            // Example: parts {"node", " LEFT OUTER JOIN jpn_node ON node.id=jpn_node.id",
            // "node.id=?"} gives "SELECT * FROM node LEFT OUTER JOIN jpn_node ON
            // node.id=jpn_node.id WHERE node.id=?". The last part is always the condition, so even
            // a query without joins needs two parts.
            string sql = "SELECT * FROM " + parts[0] + string.Concat(parts.Skip(1).Take(parts.Length - 2)) + " WHERE " + parts[parts.Length - 1];
            reader = connection.Execute(sql, values);
        }

        public bool Reader()
        {
            return reader.Read();
        }

        public string this[int i] => reader.IsDBNull(i) ? "" : reader.GetValue(i).ToString();

        public string this[string column] => this[Columns.IndexFromColumn(column)];

        public IEnumerator<Row> GetEnumerator()
        {
            // Enumeration advances the reader Run opened, so rows can be walked once per Run. Each
            // row's values are copied into its Row, which stays usable afterwards.
            while (Reader())
                yield return new Row(Columns, Enumerable.Range(0, reader.FieldCount).Select(i => this[i]).ToArray());
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public class Row
        {
            readonly JoinColumns columns;
            readonly string[] values;

            public Row(JoinColumns columns, string[] values)
            {
                this.columns = columns;
                this.values = values;
            }

            public string this[int i] => values[i];
            public string this[string column] => values[columns.IndexFromColumn(column)];
        }

        /// <summary>
        /// 結合した表の列の並び (表の順に、表ごとの列の順)
        /// </summary>
        public class JoinColumns
        {
            // 表の名前 (別名), 列名
            readonly List<KeyValuePair<string, string>> columns = new List<KeyValuePair<string, string>>();
            readonly List<int> tableStarts = new List<int>();

            public JoinColumns(SQLiteConnection3 connection, string[] parts)
            {
                // Tables come first from the FROM part, which may list several separated by
                // commas, then from each join clause.
                var tables = parts[0].Split(',').Select(t => t.Trim()).ToList();
                foreach (var join in parts.Skip(1).Take(parts.Length - 2))
                {
                    // Example: " LEFT OUTER JOIN node AS n2 ON node.id=n2.id" yields "node AS n2".
                    // The text between "JOIN " and " ON " is taken, so each middle part needs
                    // both.
                    int start = join.IndexOf("JOIN ") + 5;
                    tables.Add(join.Substring(start, join.IndexOf(" ON ") - start));
                }
                foreach (var table in tables)
                {
                    var name = table.Split(new[] { " AS " }, StringSplitOptions.None);
                    tableStarts.Add(columns.Count);
                    using (var command = new SQLiteCommand("PRAGMA table_info(\"" + name[0].Trim() + "\")", connection.Connection))
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            columns.Add(new KeyValuePair<string, string>(name[name.Length - 1].Trim(), reader["name"].ToString()));
                }
            }

            /// <summary>
            /// table 番目の表の column 番目の列
            /// </summary>
            public int IndexFromIndex(int table, int column)
            {
                // Example: node with 4 columns followed by jpn_node with 3 gives tableStarts {0,
                // 4}, so IndexFromIndex(1, 2) is 6.
                return tableStarts[table] + column;
            }

            public int IndexFromColumn(string table, string column)
            {
                // Both the table key and the column must match exactly. The result is -1 when
                // there is no match, and the first match wins if a key repeats.
                return columns.FindIndex(c => c.Key == table && c.Value == column);
            }

            /// <summary>
            /// "表.列"
            /// </summary>
            public int IndexFromColumn(string column)
            {
                // The name is split at the first dot, so "n2.id" gives table "n2" and column "id".
                int dot = column.IndexOf('.');
                return IndexFromColumn(column.Substring(0, dot), column.Substring(dot + 1));
            }
        }
    }
}
