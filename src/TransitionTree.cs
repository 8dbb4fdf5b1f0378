/*
 * Specialises Tree for transition trees by hiding the type code and table fields with transition
 * versions and overriding the search methods that read them. searchNodes turns each tree-node row
 * into a Node whose TagType is chosen from the row's element value, then adds the nodes of forests
 * linked to MyForest. searchForests, searchMyTypeParentTrees and searchMyTypeChildTrees run joins
 * keyed on this tree's Id. Each search opens its own SQLite connection in a using block and yields
 * lazily, so the query runs only when the caller enumerates, and the connection closes when
 * enumeration ends or the enumerator is disposed. Tree's get* methods reach these overrides
 * through virtual dispatch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Raldelio
{
    public class TransitionTree : Tree
    {
        /// <summary>
        /// These static new members hide Tree's rather than override them. Code written in Tree,
        /// such as searchParentTrees called from getParentTrees, still reads Tree's tables, and
        /// only the methods in this class see the transition tables and this TYPE_CODE.
        /// </summary>
        new public const string TYPE_CODE = "TRANSITION_TREE";
        public const string TREE_REGEXSTR = "[遷]%t";
        /// <summary>
        /// 遷移木の表にある、変化の情報を表す木の種類
        /// </summary>
        public const string CHANGE_INFORMATION_TYPE_CODE = "CHANGE_INFORMATION";

        public static new ReadOnlyCollection<string> TreeTable = Database.TransitionTreeTable;
        protected static new ReadOnlyCollection<string> JPNTreeTable = Database.JPNTransitionTreeTable;
        protected static new ReadOnlyCollection<string> ForestTreeTable = Database.TransitionForestTreeTable;
        protected static new ReadOnlyCollection<string> TreeTreeTable = Database.TransitionTreeTreeTable;
        protected static new ReadOnlyCollection<string> TreeNodeTable = Database.TransitionTreeNodeTable;

        public TransitionTree() { regex_displaystr = TREE_REGEXSTR; }

        /// <summary>
        /// Looks the id up under TRANSITION_TREE. The cast throws InvalidCastException if the
        /// decoder returns an object of another type, and lets null through.
        /// </summary>
        public new static TransitionTree CreateForId(string id, Forest forest = null)
        {
            return (TransitionTree)TypeDecoder.ItemForId(TYPE_CODE, id, forest);
        }

        protected override IEnumerable<Node> searchNodes()
        {
            // The joined rows are filtered on this tree's Id, which is the single bound parameter.
            string[] sqlitejoin = new string[]
            {
                JPNTreeTable[0],
                Database.InnerJoin(TreeNodeTable, TreeTable, Database.COLUMN_TREE_ID, Database.COLUMN_ID),
                Database.InnerJoin(Database.NodeTable, TreeNodeTable, Database.COLUMN_ID, Database.COLUMN_DESTINATION_ID),
                TreeTable.Index(Database.COLUMN_ID) + "=?",
            };
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                SQLiteJoin sj = new SQLiteJoin(sc, sqlitejoin);
                sj.Run(new[] { Id });
                foreach (var row in sj)
                {
                    string remarks = row[TreeNodeTable.Index(Database.COLUMN_REMARKS)];
                    // Remarks are semicolon-separated. When the text slot is present there, it
                    // replaces the row's own text column, so a remark can give the node a
                    // different label from the stored text.
                    string[] remarks_split = remarks.Split(Database.SEMICOLON);
                    string text;
                    if (remarks_split.HasContents(Database.COLUMN_TEXT))
                        text = remarks_split[Database.COLUMN_TEXT.Int()];
                    else
                        text = row[TreeNodeTable.Index(Database.COLUMN_TEXT)];
                    string element = row[TreeNodeTable.Index(Database.COLUMN_ELEMENT)];

                    TagType tagtype;
                    // Elements are compared as integers through Int(): inclusion maps to
                    // Inclusion, either to Inclusion2, and joiner to Transition1 or Transition2 by
                    // the row's text id. Any other element, or a joiner with another text id,
                    // throws ApplicationException. Because this is an iterator, that exception
                    // surfaces during enumeration, after earlier rows have already been yielded.
                    if (element.Int() == Database.ELEMENT_INCLUSION.Int())
                        tagtype = TagTypes.Inclusion;
                    else if (element.Int() == Database.ELEMENT_JOINER.Int())
                    {
                        string text_id = row[TreeNodeTable.Index(Database.COLUMN_TEXT_ID)];

                        if (text_id == Database.ID_KOU)
                            tagtype = TagTypes.Transition1;
                        else if (text_id == Database.ID_SHUU)
                            tagtype = TagTypes.Transition2;
                        else
                            throw new ApplicationException();
                    }
                    else if (element.Int() == Database.ELEMENT_EITHER.Int())
                        tagtype = TagTypes.Inclusion2;
                    else
                        throw new ApplicationException();

                    // The node id comes from the destination id column, and the chosen text and
                    // tag type are passed along with it.
                    yield return Node.CreateForId(
                        row[TreeNodeTable.Index(Database.COLUMN_DESTINATION_ID)],
                        text,
                        tagtype);
                }

                // MyForest may be null, in which case null is bound as the forest parameter.
                sc.SelectReadOnlyCollectionDefault(out RowReader rr, Database.TransitionTreeForestTable,
                    Database.COLUMN_FOREST + "=?", "", "", new[] { MyForest?.Id });

                // Nodes from each linked forest follow the tree's own rows, and no duplicates are
                // removed here; getNodes filters what it collects with CheckOfExistenceAndInsert.
                while (rr.Reader())
                    foreach (var node in Forest.CreateForId(rr[Database.COLUMN_FOREST_ID]).searchNodes())
                        yield return node;
            }
        }
        /// <summary>
        /// 変異は起きないと仮定する
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<Forest> searchForests()
        {
            // Joins literal table names rather than the static fields above, filtered on this
            // tree's Id.
            string[] sqlitejoin = new string[]
            {
                "transition_forest",
                Database.LeftOuterJoin("transition_forest", "old_transition_forest", Database.COLUMN_ID, Database.COLUMN_TRANSITION),
                Database.LeftOuterJoin2("transition_forest", "transition_forest_old", Database.COLUMN_FOREST, Database.COLUMN_ID),
                "transition_forest.id=?"
            };
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                SQLiteJoin sj = new SQLiteJoin(sc, sqlitejoin);
                sj.Run(new[] { Id });
                foreach (var row in sj)
                {
                    if (row[sj.Columns.IndexFromIndex(1,2)] == "") // 途中で分岐したTransitionならparentの記録がない
                        foreach (var forest in Forest.CreateForId(row[sj.Columns.IndexFromIndex(1, 1)]).searchForests())
                            yield return forest;
                    // This loop runs for every row, including rows where the branch above already
                    // searched the forest in column (1, 1), so results from both forests are
                    // yielded.
                    foreach (var forest in Forest.CreateForId(row[sj.Columns.IndexFromIndex(1, 2)]).searchForests())
                        yield return forest;
                }
            }
        }
        /// <summary>
        /// Tree.getParentTrees reaches this as candidate.searchMyTypeParentTrees(original). Here Id
        /// is the candidate found through a tree-tree row, and tree is the tree whose parents are
        /// wanted. Id is bound to the TTT2 text id and tree.Id to the tree table's forest column,
        /// and each match yields the tree id from the first tree-tree alias through
        /// Tree.CreateForId.
        /// </summary>
        protected override IEnumerable<Tree> searchMyTypeParentTrees(Tree tree)
        {
            string[] sqlitejoin = new string[]
            {
                TreeTreeTable[0],
                Database.InnerJoin(TreeTreeTable[0], TreeTable[0], TreeTreeTable.Index(Database.COLUMN_TREE_ID), TreeTable.Index(Database.COLUMN_ID)),
                Database.InnerJoin(TreeTreeTable[0], TreeNodeTable[0], TreeTreeTable.Index(Database.COLUMN_JOINT_ID), TreeNodeTable.Index(Database.COLUMN_ID)),
                Database.InnerJoin(TreeNodeTable[0], TreeTreeTable[0] + " AS TTT2", TreeNodeTable.Index(Database.COLUMN_DESTINATION_ID), TreeTreeTable.Index(Database.COLUMN_TEXT_ID, "TTT2")),
                TreeTreeTable.Index(Database.COLUMN_TEXT_ID, "TTT2") + "=? AND " + TreeTable.Index(Database.COLUMN_FOREST) + "=?",
            };

            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                SQLiteJoin sj = new SQLiteJoin(sc, sqlitejoin);
                sj.Run(new[] { Id, tree.Id });
                foreach (var row in sj)
                    yield return Tree.CreateForId(row[sj.Columns.IndexFromColumn(TreeTreeTable[0], Database.COLUMN_TREE_ID)]);
            }
        }

        /// <summary>
        /// Mirrors searchMyTypeParentTrees for getChildTrees. Id is bound to the TT2 tree id and
        /// tree.Id to the tree-tree forest column, and each match yields that row's text id as a
        /// child.
        /// </summary>
        protected override IEnumerable<Tree> searchMyTypeChildTrees(Tree tree)
        {
            string[] sqlitejoin = new string[]
            {
                TreeTreeTable[0],
                Database.InnerJoin(TreeTreeTable[0], TreeTable[0], TreeTreeTable.Index(Database.COLUMN_TEXT_ID), TreeTable.Index(Database.COLUMN_ID)),
                Database.InnerJoin(TreeTreeTable[0], TreeNodeTable[0], TreeTreeTable.Index(Database.COLUMN_JOINT_ID), TreeNodeTable.Index(Database.COLUMN_ID)),
                Database.InnerJoin(TreeNodeTable[0], TreeTreeTable[0]+" AS TT2", TreeNodeTable.Index(Database.COLUMN_DESTINATION_ID), TreeTreeTable.Index(Database.COLUMN_TREE_ID,"TT2")),
                TreeTreeTable.Index(Database.COLUMN_TREE_ID, "TT2")+"=? AND "+TreeTreeTable.Index(Database.COLUMN_FOREST)+"=?",
            };
            using (var sc = new SQLiteConnection3(Database.SQLITEPATH))
            {
                SQLiteJoin sj = new SQLiteJoin(sc, sqlitejoin);
                sj.Run(new[] { Id, tree.Id });
                foreach (var row in sj)
                    yield return Tree.CreateForId(row[sj.Columns.IndexFromColumn(TreeTreeTable[0], Database.COLUMN_TEXT_ID)]);
            }
        }

        /// <summary>
        /// Inside this class CreateForId resolves to TransitionTree.CreateForId, so ids are looked
        /// up under TRANSITION_TREE rather than TREE.
        /// </summary>
        protected override Tree CreateMyTypeTreeForId(string id, Forest forest)
        {
            return CreateForId(id, forest);
        }
    }
}
