/*
 * Reads rows as lists of strings. A WHERE is built from alternating column/value pairs and run
 * through SQLiteConnection3 and RowReader. GetAproxDuplicate joins the tests with OR, and
 * GetIdenticalNumber joins them with AND after making a descriptor from a table name. StringList
 * holds one row and can pick values by position, and SQLiteRyoboConnecter hands out raw commands
 * on one connection that CloseDB disposes together.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;

namespace Raldelio
{
    /// <summary>
    /// 表の行を文字列の並び (StringList) で返す
    /// </summary>
    public class SqliteQueryStringLibrary
    {
        /// <summary>
        /// 列と値の組 (列, 値, 列, 値…) のどれかに合う行
        /// </summary>
        public IEnumerable<StringList> GetAproxDuplicate(ReadOnlyCollection<string> table, params string[] columns_values)
        {
            // With no pairs the WHERE is empty and every row comes back.
            return Select(table, " OR ", columns_values);
        }

        /// <summary>
        /// 列と値の組のすべてに合う行
        /// </summary>
        public IEnumerable<StringList> GetIdenticalNumber(string table, params string[] columns_values)
        {
            return Select(MyDataBase.setTableElement(table), " AND ", columns_values);
        }

        IEnumerable<StringList> Select(ReadOnlyCollection<string> table, string join, string[] columns_values)
        {
            // Integer division drops a trailing column that has no value. Example: ("id", "5",
            // "type", "2") gives two pairs.
            var pairs = Enumerable.Range(0, columns_values.Length / 2);
            // For a descriptor named t with AND, this gives "t.id=? AND t.type=?", bound to "5"
            // and "2".
            string where = string.Join(join, pairs.Select(i => table.Index(columns_values[i * 2]) + "=?"));
            // This is an iterator, so the connection opens when enumeration starts and closes when
            // it ends or the enumerator is disposed. Each enumeration runs the query again.
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                // Values are bound as strings. There is no ORDER BY, so rows come in whatever
                // order SQLite returns.
                sc.SelectReadOnlyCollectionDefault(out RowReader rr, table, where, "", "", pairs.Select(i => columns_values[i * 2 + 1]).ToArray());
                while (rr.Reader())
                {
                    var row = new StringList();
                    // Every column of the SELECT * result is copied, including those of joined
                    // tables.
                    for (int i = 0; i < rr.Count; i++)
                        row.Self.Add(rr[i]);
                    yield return row;
                }
            }
        }
    }

    /// <summary>
    /// 一行の値
    /// </summary>
    public class StringList
    {
        public List<string> Self { get; } = new List<string>();

        public string this[int num] => Self[num];

        /// <summary>
        /// nums の位置の値だけを並べ直したもの
        /// </summary>
        public StringList convertToList(params int[] nums)
        {
            // Example: Self {"a", "b", "c"} and nums (2, 0) give {"c", "a"}. Repeats are allowed,
            // and an index outside Self throws ArgumentOutOfRangeException.
            var list = new StringList();
            foreach (var num in nums)
                list.Self.Add(Self[num]);
            return list;
        }
        public StringList convertToList(List<int> nums)
        {
            return convertToList(nums.ToArray());
        }
    }

    /// <summary>
    /// 表ごとの列の名前 (SortTest の比べる列は位置)
    /// </summary>
    public static class ColumnNames
    {
        public static class GroupTreeForTrees
        {
            public const string Node_1_id = Database.COLUMN_NODE_1_ID;
            public const string Node_2_id = Database.COLUMN_NODE_2_ID;
        }
        public static class PedigreeTreeForTrees
        {
            public const string Node_1_id = Database.COLUMN_NODE_1_ID;
            public const string Node_2_id = Database.COLUMN_NODE_2_ID;
        }
        public static class TransitionTreeForTrees
        {
            public const string Node_1_id = Database.COLUMN_NODE_1_ID;
            public const string Node_2_id = Database.COLUMN_NODE_2_ID;
        }
        public static class PedigreeTreeForTreeNode
        {
            public const string Tree_Id = Database.COLUMN_TREE_ID;
        }
        public static class PedigreeTreeForForestTree
        {
            public const string Tree_Id = Database.COLUMN_TREE_ID;
        }
        public static class PedigreeTreeForTreeTree
        {
            public const string Parent_Tree_Id = Database.COLUMN_TREE_ID;
            public const string Child_Tree_Id = Database.COLUMN_TEXT_ID;
        }
        public static class TedBlaTable
        {
            public const string Node_Id = Database.COLUMN_NODE_ID;
        }
        public static class AlphaTable
        {
            public const string Node_Id = "alpha_node_id";
        }
        public static class BetaTable
        {
            public const string Node_Id = "beta_node_id";
        }
        public static class SortTestTable
        {
            public const string Node_Id = Database.COLUMN_NODE_ID;
            public const int Compare_Node_0_Sort = 1;
            public const int Compare_Node_1_Sort = 2;
            public const int Compare_Node_2_Sort = 3;
        }
        public static class PronounceTable
        {
            public const string Node_Id = Database.COLUMN_NODE_ID;
            public const string TYPE_ID = "type_id";
        }
    }

    /// <summary>
    /// ノードとデータの結び付け (type_id がデータの種類、id がデータ)
    /// </summary>
    public static class PronounceTable
    {
        public const string TABLE_NAME = "pronounce";
        public const string TYPE_ID = SkillData.TYPE_CODE;
    }

    public static class Alpha
    {
        /// <summary>
        /// This returns element 0 of the descriptor and reads the field on every access.
        /// </summary>
        public static string TreeTable => CardDataBase.AlphaAlphaTable[0];
    }

    public static class Beta
    {
        public static string TreeTable => CardDataBase.BetaBetaTable[0];
    }

    /// <summary>
    /// SQL 文を直接組み立てるための接続
    /// </summary>
    public class SQLiteRyoboConnecter
    {
        /// <summary>
        /// The connection opens at construction, and only CloseDB closes it, since the class is not
        /// IDisposable.
        /// </summary>
        readonly SQLiteConnection connection = MyDataBase.Connect(Database.SQLITEPATH);
        readonly List<SQLiteCommand> commands = new List<SQLiteCommand>();

        /// <summary>
        /// Each command is tracked so that CloseDB can dispose it before the connection.
        /// </summary>
        public SQLiteCommand GetSqlCommand()
        {
            var command = connection.CreateCommand();
            commands.Add(command);
            return command;
        }

        public void CloseDB()
        {
            commands.ForEach(command => command.Dispose());
            connection.Dispose();
        }
    }
}
