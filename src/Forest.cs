/*
 * Loads, caches and relates forest and group-tree records. BaseData holds the fields shared by
 * stored records and loads one by id: SelectForId looks in Cache first, otherwise selectRow
 * searches the data tables, builds the object named by the row's type column and fills it with
 * setData. Forest works out its trees, parent forests and child forests by scanning StringData's
 * full tree and forest lists. ForestList keeps forests unique by SortStr. GroupTree reads its
 * nodes, forests and related trees from StringData sheet tables and records each match in its own
 * lists while the results are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Raldelio
{
    /// <summary>
    /// Loaded records are kept in Cache under the decimal text of their id, so id 42 is stored
    /// under "42".
    /// </summary>
    public class BaseData : CacheData
    {

        /// <summary>
        /// Each object's own type code; the Forest and GroupTree constructors set theirs.
        /// </summary>
        protected string _data_type = TYPE_CODE;

        public const string TYPE_CODE = "BASE";

        /// <summary>
        /// DataName swaps this placeholder for DisplayStr with string.Replace, which matches plain
        /// text rather than a regular expression.
        /// </summary>
        protected const string REGEX_STR = "%t";

        /// <summary>
        /// With the base pattern, which is just the placeholder, DataName equals DisplayStr.
        /// </summary>
        protected string regex_displaystr = REGEX_STR;


        public string DataType => _data_type;

        /// <summary>
        /// ここで使われるidはすべて内部で使われるもの
        /// </summary>
        public int Id { get; set; } = -1;

        public string DisplayStr { get; set; }

        /// <summary>
        /// ForestList compares forests only by this value, so two forests with equal SortStr, or
        /// with SortStr null in both, count as one forest.
        /// </summary>
        public string SortStr { get; set; }

        /// <summary>
        /// 表示文字列を regex_displaystr の %t に入れた名前。DisplayStr が無ければ null
        /// </summary>
        public string DataName => DisplayStr == null ? null : regex_displaystr.Replace(REGEX_STR, DisplayStr);

        /// <summary>
        /// 系統木・遷移木でのこのデータの向き。0 は無し、PedigreeName / TransitionName の番号
        /// </summary>
        public int Pedigree { get; set; }
        public int Transition { get; set; }

        public static string[] PedigreeName = { "", TagTypes.PareChil.TagText, TagTypes.ChilPare.TagText };
        public static string[] TransitionName = { "", TagTypes.Transition1.TagText, TagTypes.Transition2.TagText };




        public void DisplayDataType()
        {
            Console.WriteLine("DataType : " + DataType);
        }
        public void DisplayId()
        {
            Console.WriteLine("Id : " + Id);
        }

        public void DisplayDisplayStr()
        {
            Console.WriteLine("DisplayStr : " + DisplayStr);
        }
        public void DisplaySortStr()
        {
            Console.WriteLine("SortStr : " + SortStr);
        }
        public void DisplayData()
        {
            DisplayDataType();
            DisplayId();
            DisplayDisplayStr();
            DisplaySortStr();
        }

        /// <summary>
        /// The parameter is already BaseData, so the result is true for every non-null argument and
        /// false only for null.
        /// </summary>
        public static bool checkDataType(BaseData data)
        {
            return data is BaseData;
        }

        /// <summary>
        /// Only reads Cache and never loads. TryGetValue leaves data null for a missing key.
        /// </summary>
        public static CacheData GetCacheData(string id)
        {
            Cache.TryGetValue(id, out CacheData data);
            return data;
        }

        /// <summary>
        /// id のデータ。キャッシュに無ければ表から読み、保存された種類 (type 列) で作ってキャッシュに入れる。無ければ null
        /// </summary>
        public static BaseData SelectForId(int id)
        {
            // A cached entry that is not BaseData also gives null here, so the record is read
            // again from the tables and its cache entry is replaced.
            var data = GetCacheData(id.ToString()) as BaseData;
            // The lambda assigns the captured data. If no table has the row, or TypeDecoder.Create
            // returns null, data stays null and nothing is cached.
            if (data == null)
                selectRow(id, rr => data = TypeDecoder.Create(rr[Database.COLUMN_TYPE]));
            return data;
        }

        /// <summary>
        /// id の行を探し、make が返すデータに読み込んでキャッシュに入れる
        /// </summary>
        protected static void selectRow(int id, Func<RowReader, BaseData> make)
        {
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                // Tables are tried in DataTables order. The search stops at the first table that
                // holds the id, even when make returns null for that row.
                foreach (var table in Database.DataTables)
                {
                    sc.SelectReadOnlyCollectionDefault(out RowReader rr, table, table.Index(Database.COLUMN_ID) + "=?", "", "", new[] { id });
                    if (rr.Reader())
                    {
                        var data = make(rr);
                        if (data != null)
                        {
                            // setData runs after make, so values a constructor set, such as
                            // GroupTree's empty DisplayStr, are replaced by the row's values.
                            data.setData(rr);
                            Cache[id.ToString()] = data;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 表の一行から値を読み込む
        /// </summary>
        protected virtual void setData(RowReader rr)
        {
            // int.Parse throws FormatException if the id column is not integer text, and then
            // nothing is cached.
            Id = int.Parse(rr[Database.COLUMN_ID]);
            DisplayStr = rr[Database.COLUMN_TEXT];
            SortStr = rr[Database.COLUMN_SORT_STR];
        }

        /// <summary>
        /// Copies only Id, DisplayStr and SortStr. The target keeps its own type code, display
        /// pattern, Pedigree and Transition.
        /// </summary>
        public void WhenCloningCopyTo(BaseData data)
        {
            data.Id = Id;
            data.DisplayStr = DisplayStr;
            data.SortStr = SortStr;
        }
    }

    public class Forest : BaseData
    {
        /// <summary>
        /// new hides BaseData.TYPE_CODE. A constant is resolved from the type named in the code, so
        /// read DataType to get an object's actual code.
        /// </summary>
        public new const string TYPE_CODE = "FOREST";


        public Forest()
        {
            _data_type = TYPE_CODE;
        }

        /// <summary>
        /// Shallow copy of the identifying fields.
        /// </summary>
        public Forest Clone()
        {
            var result = new Forest();
            result.Id = Id;
            result.DisplayStr = DisplayStr;
            result.SortStr = SortStr;

            return result;
        }

        public static Forest CreateForId(string id)
        {
            return StringData.CreateForest(id);
        }

        /// <summary>
        /// Scans every tree on each call and keeps those whose forest list holds a forest with this
        /// SortStr.
        /// </summary>
        public TreeList getTrees()
        {
            var trees = new TreeList();
            foreach (Tree tree in StringData.AllTrees())
            {
                if (tree.Forests.CheckOfExistence(this))
                {
                    trees.Add(tree);
                }
            }
            return trees;
        }
        /// <summary>
        /// Runs getChildForests once for each known forest and keeps those whose children include
        /// this one.
        /// </summary>
        public ForestList getParentForests()
        {
            var forests = new ForestList();
            foreach (Forest forest in StringData.AllForests())
            {
                if (forest.getChildForests().CheckOfExistence(this))
                {
                    forests.Insert(forest);
                }
            }
            return forests;
        }
        public ForestList getChildForests()
        {
            var forests = new ForestList();
            // The exact-type test leaves out trees whose runtime type is a subclass of GroupTree.
            getTrees().Read().Where(tree => tree.GetType() == typeof(GroupTree))
                .Select(tree => ((GroupTree)tree))
                .ToList()
                .ForEach(tree =>
                {
                    // Collects every other forest on this forest's group trees, compared by
                    // SortStr. A forest that appears on several trees is added once.
                    tree.Forests.AverageFilter(this, forest => forests.CheckOfExistenceAndInsert(forest));
                });
            return forests;
        }

        /// <summary>
        /// この林 (林の無い林なら無し)
        /// </summary>
        public IEnumerable<Forest> searchForests()
        {
            // Id stays at its default of -1 until a row is loaded, so a forest that was never
            // loaded yields nothing.
            if (Id >= 0)
                yield return this;
        }

        /// <summary>
        /// この林と、林の表で親になっている林
        /// </summary>
        public IEnumerable<Forest> searchParents()
        {
            yield return this;
            var rows = new SqliteQueryStringLibrary().GetAproxDuplicate(Database.ForestForestTable, Database.COLUMN_FOREST_ID, Id.ToString());
            // The first value of each matching row is used as a forest id. The query runs only
            // when enumeration goes past the first element.
            foreach (var value in rows)
                yield return CreateForId(value[0]);
        }

        /// <summary>
        /// この林の木のノード
        /// </summary>
        public IEnumerable<Node> searchNodes()
        {
            // A node that belongs to two of the trees is yielded once for each of them.
            foreach (var tree in getTrees().Read())
                foreach (var node in tree.GetAll())
                    yield return node;
        }
    }


    /// <summary>
    /// insert, unshiftメソッドは追加したデータと同じ森がリストにあればそのデータは追加できないようにしている。
    /// </summary>
    public class ForestList
    {
        /// <summary>
        /// Adding through Self directly skips the SortStr check that Insert and Unshift apply.
        /// </summary>
        public List<Forest> Self { get; } = new List<Forest>();

        public int Count => Self.Count;

        public Forest First => Self[0];

        public ForestList()
        {
        }


        /// <summary>
        /// Yields straight from Self, so changing the list while this enumeration is open makes
        /// List throw InvalidOperationException.
        /// </summary>
        public IEnumerable<Forest> Read()
        {
            foreach (var forest in Self)
            {
                yield return forest;
            }
            yield break;
        }


        public Forest Index(int num)
        {
            return Self[num];
        }
        public ForestList Clone()
        {
            var forests = new ForestList();
            Read().ToList().ForEach(forest => forests.Insert(forest));
            return forests;
        }

        public void Clear()
        {
            Self.Clear();
        }

        public void Insert(Forest forest)
        {
            if (!CheckOfExistence(forest))
            {
                Self.Add(forest);
            }
        }

        /// <summary>
        /// A duplicate is ignored even though an index is given. The index must be between 0 and
        /// Count, or List.Insert throws.
        /// </summary>
        public void Insert(int index, Forest forest)
        {
            if (!CheckOfExistence(forest))
            {
                Self.Insert(index, forest);
            }
        }

        public void Unshift(Forest forest)
        {
            if (!CheckOfExistence(forest))
            {
                Self.Insert(0, forest);
            }
        }

        public void Remove(Forest forest)
        {
            if (CheckOfExistence(forest))
            {
                // The forest is the same one by SortStr, as CheckOfExistence judges it.
                Self.Remove(Self.Find(f => f.SortStr == forest.SortStr));
            }
        }


        /// <summary>
        /// Linear scan by SortStr. On an empty list a null argument gives false and can be added,
        /// but once the list has an item a null argument throws NullReferenceException.
        /// </summary>
        public bool CheckOfExistence(Forest forest)
        {
            foreach (var f in Self)
            {
                if (f.SortStr == forest.SortStr)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the forest was already present and nothing was added. False means it
        /// has just been appended.
        /// </summary>
        public bool CheckOfExistenceAndInsert(Forest forest)
        {
            bool result = CheckOfExistence(forest);
            if (!result)
            {
                Self.Add(forest);
            }
            return result;
        }

        /// <summary>
        /// forest と同じ林 (SortStr) を除いたそれぞれに action をする
        /// </summary>
        public void AverageFilter(Forest forest, Action<Forest> action)
        {
            // Iterates a snapshot, so action may add to or remove from this list without breaking
            // the loop.
            foreach (var f in Read().ToList())
            {
                if (f.SortStr != forest.SortStr)
                {
                    action(f);
                }
            }
        }
    }

    public class GroupTree : Tree
    {
        public new const string TYPE_CODE = "GROUP_TREE";

        public new const string TREE_REGEXSTR = "[類]%t";


        /// <summary>
        /// These tables are taken from StringData once, when the static fields of GroupTree are
        /// initialized.
        /// </summary>
        public static System.Collections.ObjectModel.ReadOnlyCollection<string> TreeTable = StringData.Depth2SheetList["GROUP_TREE"];


        protected static System.Collections.ObjectModel.ReadOnlyCollection<string> JPNTreeTable = StringData.Depth2SheetList["日本のグループ木"];

        protected static System.Collections.ObjectModel.ReadOnlyCollection<string> ForestTreeTable = StringData.Depth3SheetList["GROUP_FOREST_TREE"];


        protected static System.Collections.ObjectModel.ReadOnlyCollection<string> TreeTreeTable = StringData.Depth3SheetList["GROUP_TREE_TREE"];


        protected static System.Collections.ObjectModel.ReadOnlyCollection<string> TreeNodeTable = StringData.Depth3SheetList["GROUP_TREE_NODE"];



        /// <summary>
        /// Before a row is loaded, DataName is just the "[類]" prefix. Once DisplayStr is "abc",
        /// DataName gives "[類]abc".
        /// </summary>
        public GroupTree()
        {
            _data_type = TYPE_CODE;
            regex_displaystr = TREE_REGEXSTR;
            DisplayStr = "";
        }

        /// <summary>
        /// A given forest is passed in a one-item list, and with no forest the list is empty. The
        /// as cast gives null when StringData.CreateTree returns anything other than a GroupTree.
        /// </summary>
        public static GroupTree CreateForId(string id, Forest forest = null)
        {
            var forests = new ForestList();
            if (forest != null)
            {
                forests.Insert(forest);
            }
            return StringData.CreateTree(id, false, forests) as GroupTree;
        }


        /// <summary>
        /// Nodes.Insert runs only as far as the caller enumerates, so stopping early leaves Nodes
        /// partly filled. searchForests follows the same pattern for Forests.
        /// </summary>
        protected override IEnumerable<Node> searchNodes()
        {
            foreach (var resultString in TreeNodeTable)
            {
                if (isDirectlyList(this, resultString))
                {
                    foreach (var node in StringData.CreateNodes(resultString))
                    {
                        this.Nodes.Insert(node);
                        yield return node;
                    }
                }
            }
        }

        protected override IEnumerable<Forest> searchForests()
        {
            foreach (var resultString in ForestTreeTable)
            {
                if (isDirectlyList(this, resultString))
                {
                    foreach (var forest in StringData.CreateForests(resultString))
                    {
                        this.Forests.Insert(forest);
                        yield return forest;
                    }
                }
            }
        }

        /// <summary>
        /// This tree is a parent when its row lists the given tree. Each match is recorded in
        /// Parents as a side effect of enumeration; Insert decides whether repeats are kept.
        /// </summary>
        protected override IEnumerable<Tree> searchMyTypeParentTrees(Tree tree)
        {
            foreach (var resultString in TreeTreeTable)
            {
                if (isIndirectlyList(tree, this, resultString))
                {
                    foreach (var searchTree in new Tree[] { this })
                    {
                        this.Parents.Insert(searchTree);
                        yield return searchTree;
                    }
                }
            }
        }

        /// <summary>
        /// The argument order to isIndirectlyList is the reverse of the parent search. Here this
        /// tree comes first, and the trees named in the row are created and added to Children.
        /// </summary>
        protected override IEnumerable<Tree> searchMyTypeChildTrees(Tree tree)
        {
            foreach (var resultString in TreeTreeTable)
            {
                if (isIndirectlyList(this, tree, resultString))
                {
                    foreach (var searchTree in StringData.CreateTrees(resultString))
                    {
                        this.Children.Insert(searchTree);
                        yield return searchTree;
                    }
                }
            }
        }


        protected override Tree CreateMyTypeTreeForId(string id, Forest forest)
        {
            return GroupTree.CreateForId(id, forest);
        }



    }

}
