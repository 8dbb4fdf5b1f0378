/*
 * Loads a tree and its related nodes, forests, parent trees and child trees from SQLite tables
 * named in Database, and gathers trees in the TreeList collection defined below. Public get*
 * methods call protected search* iterators, which open a connection per query and yield lazily,
 * then collect the results while skipping entries already present. The search methods are virtual
 * so a subclass such as TransitionTree can read its own tables. getParentTrees and getChildTrees
 * combine a direct lookup with a second step dispatched on each found tree's runtime type, and the
 * two end nodes are loaded from their ids only on first access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Raldelio
{
    public class Tree : BaseData
    {
        public const string TYPE_CODE = "TREE";

        /// <summary>
        /// Subclasses hide these with static new fields, but methods compiled in this class keep
        /// reading these Database tables whatever the runtime type.
        /// </summary>
        protected static ReadOnlyCollection<string> TreeTable = Database.TreeTable;
        protected static ReadOnlyCollection<string> JPNTreeTable = Database.JPNTreeTable;
        protected static ReadOnlyCollection<string> ForestTreeTable = Database.ForestTreeTable;
        protected static ReadOnlyCollection<string> TreeTreeTable = Database.TreeTreeTable;
        protected static ReadOnlyCollection<string> TreeNodeTable = Database.TreeNodeTable;

        /// <summary>
        /// Set by setData when the row carries a forest id, or by setMyForest; otherwise it stays
        /// null.
        /// </summary>
        protected Forest my_forest;
        public Forest MyForest { get => my_forest; }

        public ForestList Forests { get; } = new ForestList();
        public NodeList Nodes { get; } = new NodeList();
        public TreeList Parents { get; } = new TreeList();
        public TreeList Children { get; } = new TreeList();

        /// <summary>
        /// 表に無い、手元で組んだ木。ノードと林は Node_1, Node_2, MyForest から答える
        /// </summary>
        public bool UnstableFlag { get; set; }

        // 木が結ぶ二つのノード
        public string Node_1_Id { get; set; } = "";
        public string Node_2_Id { get; set; } = "";
        private Node node_1;
        private Node node_2;
        /// <summary>
        /// Each end node is loaded from its id on first read and then cached. Changing Node_1_Id
        /// afterwards does not reload it, but assigning null to Node_1 makes the next read load
        /// from the current id. With the default empty id, the first read calls Node.CreateForId
        /// with empty text.
        /// </summary>
        public Node Node_1 { get => node_1 ?? (node_1 = Node.CreateForId(Node_1_Id)); set => node_1 = value; }
        public Node Node_2 { get => node_2 ?? (node_2 = Node.CreateForId(Node_2_Id)); set => node_2 = value; }

        public Tree() 
        {
        }
        /// <summary>
        /// Always builds a plain Tree, even when called on a TransitionTree, and copies only what
        /// BaseData's WhenCloningCopyTo copies. Nothing here sets the clone's node ids, forest or
        /// lists.
        /// </summary>
        public Tree Clone()
        {
            var clone = new Tree();
            base.WhenCloningCopyTo(clone);

            return clone;
        }

        /// <summary>
        /// Looks the id up under TREE; the cast throws if the decoder returns something other than
        /// a Tree.
        /// </summary>
        public static Tree CreateForId(string id, Forest forest = null)
        {
            return (Tree)TypeDecoder.ItemForId(TYPE_CODE, id, forest);
        }

        /// <summary>
        /// id の行が同じ種類の木ならこの木に読み込む
        /// </summary>
        public new void SelectForId(int id)
        {
            // The callback gives selectRow this object only when the row's type code decodes to
            // this object's runtime type, so a TransitionTree loads only transition rows; for any
            // other row it gives null.
            selectRow(id, rr => TypeDecoder.Kind(rr[Database.COLUMN_TYPE]) == GetType() ? this : null);
        }

        protected override void setData(RowReader rr)
        {
            // Base fields are read first, then the two node ids and the forest. An empty forest id
            // leaves my_forest as it was rather than clearing it.
            base.setData(rr);
            Node_1_Id = rr[Database.COLUMN_NODE_1_ID];
            Node_2_Id = rr[Database.COLUMN_NODE_2_ID];
            string forest_id = rr[Database.COLUMN_FOREST_ID];
            if (forest_id != "")
                my_forest = Forest.CreateForId(forest_id);
        }

        /// <summary>
        /// forest が null なら今の林のまま
        /// </summary>
        public void setMyForest(Forest forest)
        {
            if (forest != null)
                my_forest = forest;
        }

        /// <summary>
        /// 木のすべてのノード。それぞれ MyTree をこの木にした複製
        /// </summary>
        public IEnumerable<Node> GetAll()
        {
            // getNodes runs all its queries before the first yield. setMyTree is applied to each
            // clone, not to the node that getNodes returned.
            foreach (Node node in getNodes().Read())
            {
                var clone = node.Clone();
                clone.setMyTree(this);
                yield return clone;
            }
        }

        /// <summary>
        /// シートの行 (元の id, 先の id…) が tree の行か
        /// </summary>
        protected static bool isDirectlyList(Tree tree, string row)
        {
            // For a row whose cells are 12, 30, 31, this is true for the tree with Id 12 and false
            // for trees 30 and 31.
            return StringData.Cells(row)[0] == tree.Id.ToString();
        }
        /// <summary>
        /// parent の行で、先に child があるか
        /// </summary>
        protected static bool isIndirectlyList(Tree child, Tree parent, string row)
        {
            // With the same row, isIndirectlyList(child 31, parent 12) is true, while
            // isIndirectlyList(child 12, parent 12) is false because the first cell is skipped.
            return isDirectlyList(parent, row) && StringData.Cells(row).Skip(1).Contains(child.Id.ToString());
        }

        // ノード
        public NodeList getNodes()
        {
            // Only what each found node's searchParents yields is added, deduplicated by
            // CheckOfExistenceAndInsert; the found node itself goes in only if searchParents
            // yields it.
            NodeList nodelist = new NodeList();
            foreach (Node node in searchNodes())
                foreach (Node nodex in node.searchParents())
                    nodelist.CheckOfExistenceAndInsert(nodex);
            return nodelist;
        }
        protected virtual IEnumerable<Node> searchNodes()
        {
            string[] sqlitejoin = new string[]
            {
                JPNTreeTable[0],
                Database.InnerJoin(TreeNodeTable, TreeTable, Database.COLUMN_TREE_ID, Database.COLUMN_ID),
                Database.InnerJoin(Database.NodeTable, TreeNodeTable, Database.COLUMN_ID, Database.COLUMN_DESTINATION_ID),
                TreeTable.Index(Database.COLUMN_ID)+"=?",
            };
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                SQLiteJoin sj = new SQLiteJoin(sc, sqlitejoin);
                sj.Run(new[] { Id });
                // Unlike the TransitionTree override, no text or tag type is read here; only the
                // destination id reaches Node.CreateForId.
                while (sj.Reader())
                    yield return Node.CreateForId(sj[TreeNodeTable.Index(Database.COLUMN_DESTINATION_ID)]);
                
                // Linked forests are looked up in the transition tree forest table by MyForest's
                // id, as in the TransitionTree version, and a null MyForest binds null.
                sc.SelectReadOnlyCollectionDefault(out RowReader rr, Database.TransitionTreeForestTable,
                    Database.COLUMN_FOREST + "=?", "", "", new[] { MyForest?.Id });

                while (rr.Reader())
                    foreach (var node in Forest.CreateForId(rr[Database.COLUMN_FOREST_ID]).searchNodes())
                        yield return node;
            }
        }
        // 林
        public ForestList getForests()
        {
            ForestList forestlist = new ForestList();
            // Each forest found is replaced by what its searchParents yields, and forests already
            // in the list are skipped.
            foreach (Forest forest in searchForests())
                foreach (Forest fx in forest.searchParents())
                    forestlist.CheckOfExistenceAndInsert(fx);
            return forestlist;
        }

        protected virtual IEnumerable<Forest> searchForests()
        {
            // The old-forest table is joined with LeftOuterJoin, and the checks below test its
            // forest id column for empty text.
            string[] sqlitejoin = new string[]
            {
                JPNTreeTable[0],
                Database.LeftOuterJoin(JPNTreeTable[0], Database.OldForestTable[0], Database.COLUMN_FOREST_ID, Database.COLUMN_FOREST),
                TreeTable.Index(Database.COLUMN_ID) + "=?",
            };
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                SQLiteJoin sj = new SQLiteJoin(sc, sqlitejoin);
                sj.Run(new[] { Id });
                while (sj.Reader())
                {
                    // An empty forest id means the tree has no forest. A single empty forest is
                    // returned and the search stops, so later rows are ignored.
                    if (sj[JPNTreeTable.Index(Database.COLUMN_FOREST_ID)] == "") // 林データが無い場合
                    {
                        yield return Database.emptyForest;
                        yield break;
                    }
                    // An empty parent record in the old forest table marks a forest that branched
                    // partway, so the forest itself is searched as well as the recorded parent.
                    if (sj[Database.OldForestTable.Index(Database.COLUMN_FOREST_ID)] == "") // 途中で分岐した林ならparentの記録がない
                        foreach (var forest in Forest.CreateForId(sj[JPNTreeTable.Index(Database.COLUMN_FOREST_ID)]).searchForests())
                            yield return forest;
                    foreach (var forest in Forest.CreateForId(sj[Database.OldForestTable.Index(Database.COLUMN_FOREST_ID)]).searchForests())
                        yield return forest;
                }
            }
        }
        /// <summary>
        /// Parents come from two places. Forest-tree rows give parent trees directly, while each
        /// tree found through tree-tree rows is asked, through the virtual searchMyTypeParentTrees,
        /// for this tree's parents. The base version yields nothing, so the second path adds trees
        /// only when the found tree overrides it, as TransitionTree does, and the intermediate tree
        /// itself is never added.
        /// </summary>
        public TreeList getParentTrees()
        {
            TreeList treelist = new TreeList();
            foreach (Tree tree in searchParentTrees(ForestTreeTable))
                treelist.CheckOfExistenceAndInsert(tree);
            foreach (Tree tree in searchParentTrees(TreeTreeTable))
                foreach (Tree treex in tree.searchMyTypeParentTrees(this))
                    treelist.CheckOfExistenceAndInsert(treex);
            return treelist;
        }
        /// <summary>
        /// Same two-step shape as getParentTrees, using searchChildTrees and
        /// searchMyTypeChildTrees.
        /// </summary>
        public TreeList getChildTrees()
        {
            TreeList treelist = new TreeList();
            foreach (Tree tree in searchChildTrees(ForestTreeTable))
                treelist.CheckOfExistenceAndInsert(tree);
            foreach (Tree tree in searchChildTrees(TreeTreeTable))
                foreach (Tree treex in tree.searchMyTypeChildTrees(this))
                    treelist.CheckOfExistenceAndInsert(treex);
            return treelist;
        }
        /// <summary>
        /// Default for plain trees: no parents are found through tree-tree links.
        /// </summary>
        protected virtual IEnumerable<Tree> searchMyTypeParentTrees(Tree tree)
        {
            yield break;
        }
        protected virtual IEnumerable<Tree> searchMyTypeChildTrees(Tree tree)
        {
            yield break;
        }
        /// <summary>
        /// Subclasses override this to look ids up under their own type code.
        /// </summary>
        protected virtual Tree CreateMyTypeTreeForId(string id, Forest forest)
        {
            return CreateForId(id, forest);
        }
        protected IEnumerable<Tree> searchParentTrees(ReadOnlyCollection<string> Table)
        {
            string[] columns = new string[]
            {
                Table.Index(Database.COLUMN_REMARKS),
                Table.Index(Database.COLUMN_TREE_ID),
            };
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                sc.SelectReadOnlyCollectionDefault(out RowReader rr, Table, Database.COLUMN_TEXT_ID + "=?", "", "", columns, new[] { Id });
                while (rr.Reader())
                {
                    string remarks = rr[columns[0]];
                    string treeid;
                    // If HasContents reports the text slot in the semicolon-split remarks, the
                    // tree id is read from the remarks at the destination-id slot instead of the
                    // tree id column. Rows are matched on text id equal to this tree's Id, so this
                    // tree is the child in each row.
                    var check = remarks.Split(Database.SEMICOLON);
                    if (check.HasContents(Database.COLUMN_TEXT))
                    {
                        treeid = check[Database.COLUMN_DESTINATION_ID.Int()];
                    }
                    else
                        treeid = rr[columns[1]];

                    // Always Tree.CreateForId with no forest, whichever table was passed.
                    yield return CreateForId(treeid);
                }
            }
        }
        protected IEnumerable<Tree> searchChildTrees(ReadOnlyCollection<string> Table)
        {
            string[] columns = new string[]
            {
                Table.Index(Database.COLUMN_REMARKS),
                Table.Index(Database.COLUMN_TEXT_ID),
                Table.Index(Database.COLUMN_END),
            };
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                // Rows are matched on tree id, so this tree is the parent. The remarks rule is the
                // same as in searchParentTrees, and the end column is read for the check below.
                sc.SelectReadOnlyCollectionDefault(out RowReader rr, Table, Database.COLUMN_TREE_ID+"=?","","",columns, new[] { Id });
                while (rr.Reader())
                {
                    string remarks = rr[columns[0]];
                    string textid;
                    string end = rr[columns[2]];
                    var check = remarks.Split(Database.SEMICOLON);
                    if (check.HasContents(Database.COLUMN_TEXT))
                    {
                        textid = check[Database.COLUMN_DESTINATION_ID.Int()];
                    }
                    else
                        textid = rr[columns[1]];

                    // Rows with a non-empty end value are skipped, so only links that are still
                    // open count as children; a row with no text id names no child.
                    if (end == "" && textid != "")
                        yield return CreateForId(textid);
                }
            }
        }
    }

    /// <summary>
    /// Wraps a List&lt;Tree&gt; exposed through Self, so callers can change it directly as well as
    /// through these methods.
    /// </summary>
    public class TreeList
    {
        public List<Tree> Self { get; } = new List<Tree>();
        public int Count { get => Self.Count; }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when the list is empty.
        /// </summary>
        public Tree First { get => Self[0]; }
        public IEnumerable<Tree> Read()
        {
            // Indexes on each step and rereads Count, so changing the list during enumeration
            // raises no exception, unlike foreach over a List<T>. An insertion before the current
            // position shifts items, so one item can be yielded twice.
            for (int i = 0; i < Count; ++i)
                yield return Self[i];
        }
        public Tree Index(int num)
        {
            return Self[num];
        }
        /// <summary>
        /// Shallow copy: the new list holds the same Tree objects.
        /// </summary>
        public TreeList Clone()
        {
            TreeList list = new TreeList();
            foreach (var item in Self)
                list.Add(item);
            return list;
        }
        public void Clear()
        {
            Self.Clear();
        }
        public void Add(Tree tree)
        {
            Self.Add(tree);
        }
        /// <summary>
        /// Inserts at the front, the same as Unshift.
        /// </summary>
        public void Insert(Tree tree)
        {
            Insert(0,tree);
        }
        public void Insert(int index, Tree tree)
        {
            Self.Insert(index, tree);
        }
        public void Unshift(Tree tree)
        {
            Self.Insert(0,tree);
        }
        public void Remove(Tree tree)
        {
            Self.Remove(tree);
        }
        /// <summary>
        /// Compares Id with == in a linear scan, so a different object with the same Id counts as
        /// present.
        /// </summary>
        public bool CheckOfExistence(Tree tree)
        {
            foreach (var tr in Self)
                if (tr.Id == tree.Id)
                    return true;
            return false;
        }
        /// <summary>
        /// On a duplicate Id the list is left unchanged and false is returned, so the first object
        /// stored for an Id is kept; new trees are appended at the end.
        /// </summary>
        public bool CheckOfExistenceAndInsert(Tree tree)
        {
            if (CheckOfExistence(tree))
                return false;
            Add(tree);
            return true;
        }
        /// <summary>
        /// The type test is on the argument, not on the stored entry: true when an entry with the
        /// same Id exists and the argument is a TransitionTree.
        /// </summary>
        public bool CheckOfExistenceAndType(Tree tree)
        {
            return CheckOfExistence(tree) && tree is TransitionTree;
        }
        /// <summary>
        /// The opposite type test: an entry with the same Id must exist and the argument must not
        /// be a TransitionTree.
        /// </summary>
        public bool CheckOfExistenceAndForest(Tree tree)
        {
            return CheckOfExistence(tree) && !(tree is TransitionTree);
        }
        /// <summary>
        /// id の木。type の種類でなければ null
        /// </summary>
        public static Tree SelectForId(int id, string type)
        {
            // No forest is passed, and the cast throws if the returned item is not a Tree.
            return (Tree)TypeDecoder.ItemForId(type, id.ToString(), null);
        }
    }
}
