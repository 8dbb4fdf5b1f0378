/*
 * Checks how the program's node, tree and forest classes read their rows. Each test inserts rows
 * through the helpers below into the one temporary database that TestDatabase sets up. It then
 * builds objects with the CreateForId factories and compares the ids, names, tags and classes they
 * give back. Rows are never deleted and every test shares the database, so each test keeps to its
 * own id block, and one test's rows stay out of another's queries. The helpers fix the column
 * order of every table, so a change to a table's layout must be matched here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Raldelio.Tests {
    /// <summary>
    /// Forests, trees and nodes read from rows this test inserts. All tests share one database,
    /// so each test uses its own block of ids (the test number times 100).
    /// </summary>
    public class TreeTests {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test, but Use does
        /// its work only once per run because it returns early after ready is set.
        /// </summary>
        public TreeTests() {
            // Before any tree class is touched: their static tables are the table collections.
            TestDatabase.Use();
        }

        static void Insert(string table, params object[] values) {
            // A C# null becomes DBNull.Value so that the column is stored as SQL NULL. The
            // nullable ids of the other helpers rely on this.
            TestDatabase.Execute("INSERT INTO \"" + table + "\" VALUES(" + string.Join(",", values.Select((v, i) => "@p" + i)) + ")",
                values.Select(v => v ?? DBNull.Value).ToArray());
        }
        /// <summary>
        /// A node needs both a node row and a jpn_node row, and its name comes from the latter.
        /// Every node made here is named "n" + id and sorted by "s" + id, which later assertions
        /// compare against. The two trailing nulls fill the columns that SKILL rows use for cost
        /// and effect.
        /// </summary>
        static void AddNode(int id, string type = "NODE") {
            Insert("node", type, id, "", "", "s" + id, null, null);
            Insert("jpn_node", id, "n" + id);
        }
        /// <summary>
        /// The stored type string decides which class Tree.CreateForId builds. node_1 and node_2
        /// are the tree's two end nodes, and forest_id is read back as MyForest. The sort text "t"
        /// + id is what the clone check compares.
        /// </summary>
        static void AddTree(string table, string type, int id, int? node_1, int? node_2, int? forest_id = null, int? forest = null) {
            Insert(table, type, id, node_1, node_2, forest_id, forest, "t" + id);
            Insert("jpn_" + table, id, "木" + id);
        }
        /// <summary>
        /// The display text comes from jpn_forest, so forest 1020 shows 林1020.
        /// </summary>
        static void AddForest(int id) {
            Insert("forest", "FOREST", id, "f" + id);
            Insert("jpn_forest", id, "林" + id);
        }
        // tree_node: type, destination_id, id, tree_id, element, text, text_id, remarks
        static void AddTreeNode(string table, string type, int node, int tree, string element = "0", string text = "", string text_id = "", string remarks = "", int? id = null) {
            // The values follow the column list above, not the parameter order. The optional id,
            // null by default, fills the id column, and the transition case of tree 941 sets it to
            // 943 to tie a node row to a tree_tree row.
            Insert(table, type, node, id, tree, element, text, text_id, remarks);
        }

        /// <summary>
        /// These keep list order, so an assertion on them checks order as well as membership. Where
        /// order is not the point, the result goes through Sorted first.
        /// </summary>
        static int[] Ids(TreeList trees) => trees.Self.Select(t => t.Id).ToArray();
        static int[] Ids(NodeList nodes) => nodes.Self.Select(n => n.Id).ToArray();
        static int[] Ids(ForestList forests) => forests.Self.Select(f => f.Id).ToArray();
        static int[] Sorted(IEnumerable<int> ids) => ids.OrderBy(i => i).ToArray();

        /// <summary>
        /// A NODE row yields a Node whose name comes from jpn_node and whose alias, description and
        /// sort come from the node columns. A SKILL row read through SkillData takes cost 3 and
        /// effect 効果 from the last two columns. SkillData.CreateForId must return null for ids -1
        /// and 0.
        /// </summary>
        [Fact]
        public void Node_and_skill_are_built_from_their_stored_type() {
            Insert("node", "NODE", 101, "別", "説明", "s101", null, null);
            Insert("jpn_node", 101, "火");
            Insert("node", "SKILL", 102, "", "", "s102", 3, "効果");
            Insert("jpn_node", 102, "技");

            var node = Node.CreateForId("101");
            Assert.Equal("火", node.NodeName);
            Assert.Equal("別", node.Alias);
            Assert.Equal("説明", node.Description);
            Assert.Equal("s101", node.Sort);
            // Assert.Same requires the identical object for a repeated id, not an equal copy.
            Assert.Same(node, Node.CreateForId("101"));

            var skill = SkillData.CreateForId("102");
            Assert.Equal(3, skill.Cost);
            Assert.Equal("効果", skill.Effect);
            Assert.Equal("技", skill.DataName);
            Assert.Null(SkillData.CreateForId("-1"));
            Assert.Null(SkillData.CreateForId("0"));
        }

        /// <summary>
        /// The stored type string picks the subclass: GROUP_TREE gives GroupTree and Pedigree_TREE
        /// gives PedigreeTree. Tree.CreateForId and PedigreeTree.CreateForId share one object per
        /// id. TransitionTree.CreateForId gives null for 210, which has only a group_tree row.
        /// </summary>
        [Fact]
        public void Tree_kinds_are_built_from_their_stored_type_and_cloned() {
            AddNode(201); AddNode(202);
            AddForest(220);
            AddTree("group_tree", "GROUP_TREE", 210, 201, 202);
            AddTree("pedigree_tree", "Pedigree_TREE", 211, 201, 202);
            AddTree("transition_tree", "TRANSITION_TREE", 212, 201, 202, 220);

            Assert.IsType<GroupTree>(Tree.CreateForId("210"));
            Assert.IsType<PedigreeTree>(Tree.CreateForId("211"));
            Assert.Same(Tree.CreateForId("211"), PedigreeTree.CreateForId("211"));
            var transition = TransitionTree.CreateForId("212");
            // forest_id 220 becomes MyForest. Node_2_Id stays the text "202", while Node_2 is the
            // built node named n202.
            Assert.Equal(220, transition.MyForest.Id);
            Assert.Equal("202", transition.Node_2_Id);
            Assert.Equal("n202", transition.Node_2.NodeName);
            Assert.Null(TransitionTree.CreateForId("210"));

            var forest = Forest.CreateForId("220");
            // Passing a forest makes it MyForest and adds it to the tree's Forests list. The group
            // tree's DataName is 木210 from jpn_group_tree, prefixed with [類].
            var group = GroupTree.CreateForId("210", forest);
            Assert.Same(forest, group.MyForest);
            Assert.True(group.Forests.CheckOfExistence(forest));
            Assert.Equal("[類]木210", group.DataName);
            Assert.Equal(Forest.TYPE_CODE, forest.DataType);
            Assert.Equal(GroupTree.TYPE_CODE, group.DataType);

            // Clone gives a plain Tree rather than a GroupTree, yet keeps the id and sort text.
            // Code that checks the subclass of a clone will not find the group kind.
            var clone = group.Clone();
            Assert.Equal(typeof(Tree), clone.GetType());
            Assert.Equal(210, clone.Id);
            Assert.Equal("t210", clone.SortStr);
        }

        /// <summary>
        /// Node 301 is node_1 of trees 310, 311 and 313 and node_2 of tree 312. Among the
        /// transition rows, only the CHANGE_INFORMATION tree 312 comes back, and it is built as a
        /// TransitionTree. getTrees returns 312, 311, 310, the reverse of the order in which the
        /// kinds are gathered. getForests gives 320 from the group tree and then 321 from the
        /// pedigree tree.
        /// </summary>
        [Fact]
        public void Node_finds_its_trees_of_each_kind_and_their_forests() {
            AddNode(301); AddNode(302); AddNode(303);
            AddForest(320); AddForest(321);
            AddTree("group_tree", "GROUP_TREE", 310, 301, 302, 320);
            AddTree("pedigree_tree", "Pedigree_TREE", 311, 301, 302, 321);
            AddTree("transition_tree", "CHANGE_INFORMATION", 312, 302, 301);
            AddTree("transition_tree", "TRANSITION_TREE", 313, 301, 302);

            var node = Node.CreateForId("301");
            Assert.Equal(new[] { 310 }, Ids(node.getGroupTrees()));
            Assert.Equal(new[] { 311 }, Ids(node.getPedigreeTrees()));
            // Only the change information trees of the transition table.
            Assert.Equal(new[] { 312 }, Ids(node.getTransitionTrees()));
            Assert.IsType<TransitionTree>(node.getTransitionTrees().First);
            // Each tree is inserted at the front.
            Assert.Equal(new[] { 312, 311, 310 }, Ids(node.getTrees()));
            Assert.Equal(new[] { 320, 321 }, Ids(node.getForests()));

            // Node 303 has only its node and jpn_node rows, so it has no tree.
            Assert.True(node.checkHaveAnyTree());
            Assert.False(Node.CreateForId("303").checkHaveAnyTree());
        }

        /// <summary>
        /// Each kind has a tree from 401 to 402, with node rows for both nodes. The node_1 side,
        /// 401, gets both nodes from getParentNodesFor..., and the node_2 side, 402, gets both from
        /// getChildNodesFor.... The opposite direction is expected to be empty in the checked
        /// cases.
        /// </summary>
        [Fact]
        public void Parent_and_child_nodes_for_each_tree_kind() {
            AddNode(401); AddNode(402);
            AddTree("group_tree", "GROUP_TREE", 410, 401, 402);
            AddTreeNode("group_tree_node", "GROUP_TREE", 401, 410);
            AddTreeNode("group_tree_node", "GROUP_TREE", 402, 410);
            AddTree("pedigree_tree", "Pedigree_TREE", 411, 401, 402);
            AddTreeNode("pedigree_tree_node", "Pedigree_TREE", 401, 411);
            AddTreeNode("pedigree_tree_node", "Pedigree_TREE", 402, 411);
            AddTree("transition_tree", "TRANSITION_TREE", 412, 401, 402);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 401, 412);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 402, 412);

            var parent = Node.CreateForId("401");
            var child = Node.CreateForId("402");
            var both = new[] { 401, 402 };
            Assert.Equal(both, Sorted(Ids(parent.getParentNodesForGroupTree())));
            Assert.Empty(Ids(parent.getChildNodesForGroupTree()));
            Assert.Equal(both, Sorted(Ids(child.getChildNodesForGroupTree())));
            Assert.Empty(Ids(child.getParentNodesForGroupTree()));
            Assert.Equal(both, Sorted(Ids(parent.getParentNodesForPedigreeTree())));
            Assert.Equal(both, Sorted(Ids(child.getChildNodesForPedigreeTree())));
            Assert.Empty(Ids(child.getParentNodesForPedigreeTree()));
            Assert.Equal(both, Sorted(Ids(parent.getParentNodesForTransitionTree())));
            Assert.Equal(both, Sorted(Ids(child.getChildNodesForTransitionTree())));
            Assert.Empty(Ids(parent.getChildNodesForTransitionTree()));
        }

        /// <summary>
        /// The element code, and for a joiner its text_id, picks the tag. ELEMENT_INCLUSION gives
        /// Inclusion, ELEMENT_JOINER with ID_KOU gives Transition1, and ELEMENT_EITHER gives
        /// Inclusion2. A non-empty text column replaces the node's name inside this tree, as 503
        /// shows with 別名.
        /// </summary>
        [Fact]
        public void Transition_tree_nodes_carry_the_tag_of_their_element() {
            for(int id = 501; id <= 504; id++)
                AddNode(id);
            AddTree("transition_tree", "TRANSITION_TREE", 510, 501, 504);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 501, 510, Database.ELEMENT_INCLUSION);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 502, 510, Database.ELEMENT_JOINER, text_id: Database.ID_KOU);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 503, 510, Database.ELEMENT_EITHER, "別名");
            // The remarks' text slot overrides the joined text.
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 504, 510, Database.ELEMENT_INCLUSION, "元", remarks: ";上書き");

            var nodes = TransitionTree.CreateForId("510").getNodes().Self.ToDictionary(n => n.Id);
            Assert.Equal(new[] { 501, 502, 503, 504 }, Sorted(nodes.Keys));
            Assert.Equal(TagTypes.Inclusion.TagText, nodes[501].MyTagType.TagText);
            Assert.Equal("n501", nodes[501].NodeName);
            Assert.Equal(TagTypes.Transition1.TagText, nodes[502].MyTagType.TagText);
            Assert.Equal(TagTypes.Inclusion2.TagText, nodes[503].MyTagType.TagText);
            Assert.Equal("別名", nodes[503].NodeName);
            // The remarks ";上書き" hold an empty part before the semicolon and 上書き after it. The
            // name becomes 上書き even though the text column holds 元.
            Assert.Equal("上書き", nodes[504].NodeName);
            // The tree's text does not change the node itself.
            Assert.Equal("n503", Node.CreateForId("503").NodeName);
        }

        /// <summary>
        /// Tree 610 has a node row with element "9", and tree 611 has a joiner whose text_id is
        /// "X". The exception is expected from getNodes rather than from CreateForId, so building
        /// either tree must still succeed.
        /// </summary>
        [Fact]
        public void Transition_tree_nodes_throw_on_an_unknown_element_or_joiner() {
            AddNode(601);
            AddTree("transition_tree", "TRANSITION_TREE", 610, 601, 601);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 601, 610, "9");
            AddTree("transition_tree", "TRANSITION_TREE", 611, 601, 601);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 601, 611, Database.ELEMENT_JOINER, text_id: "X");

            Assert.Throws<ApplicationException>(() => TransitionTree.CreateForId("610").getNodes());
            Assert.Throws<ApplicationException>(() => TransitionTree.CreateForId("611").getNodes());
        }

        /// <summary>
        /// GroupTree 710 returns its node rows in stored order. PedigreeTree 711 gives its node_2,
        /// 704, before its node_1, 703. The transition tree 713 gives its own row 703, followed by
        /// 701 and 702, the nodes of group tree 710, which forest 721 holds. The plain tree 712
        /// gives that same 701 and 702.
        /// </summary>
        [Fact]
        public void Group_pedigree_and_plain_tree_nodes() {
            for(int id = 701; id <= 704; id++)
                AddNode(id);
            AddForest(720); AddForest(721);
            AddTree("group_tree", "GROUP_TREE", 710, 701, 702);
            AddTreeNode("group_tree_node", "GROUP_TREE", 701, 710);
            AddTreeNode("group_tree_node", "GROUP_TREE", 702, 710);
            // This row places tree 710 in forest 721.
            Insert("forest_group_tree", 721, 710, null, "", null);
            AddTree("pedigree_tree", "Pedigree_TREE", 711, 703, 704);
            AddTreeNode("pedigree_tree_node", "Pedigree_TREE", 704, 711);
            AddTreeNode("pedigree_tree_node", "GROUP_TREE", 701, 711);
            // A plain tree and a transition tree in forest 720, whose forest moves on to forest 721.
            AddTree("group_tree", "TREE", 712, null, null, 720);
            AddTreeNode("group_tree_node", "TREE", 701, 712);
            Insert("transition_forest", 799, 720, 721);
            AddTree("transition_tree", "TRANSITION_TREE", 713, null, null, 720);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 703, 713);

            Assert.Equal(new[] { 701, 702 }, Ids(GroupTree.CreateForId("710").getNodes()));
            // The parent (703) comes from the pedigree tree; the row of another kind is dropped.
            Assert.Equal(new[] { 704, 703 }, Ids(PedigreeTree.CreateForId("711").getNodes()));
            var plain = Tree.CreateForId("712");
            Assert.Equal(typeof(Tree), plain.GetType());
            Assert.Equal(new[] { 701, 702 }, Ids(plain.getNodes()));
            Assert.Equal(new[] { 703, 701, 702 }, Ids(TransitionTree.CreateForId("713").getNodes()));
        }

        /// <summary>
        /// Group tree 810 lies in forest 820, and the forest_forest row makes 825 the parent of
        /// 820. Transition trees 812 and 813 have transition_forest rows with both ids empty, so
        /// their forests come from old_transition_forest. For 812 that table holds 822 and 823, and
        /// only 823 is returned; for 813 only 824 is set. Plain tree 816 in forest 822 returns 823
        /// through old_forest, and 815 returns its own forest 821.
        /// </summary>
        [Fact]
        public void Forests_of_each_tree_kind() {
            for(int id = 820; id <= 825; id++)
                AddForest(id);
            Insert("forest_forest", 825, 820);
            AddTree("group_tree", "GROUP_TREE", 810, null, null);
            Insert("forest_group_tree", 820, 810, null, "", null);
            AddTree("pedigree_tree", "Pedigree_TREE", 811, null, null);
            Insert("forest_pedigree_tree", 821, 811, null, "", null);
            AddTree("transition_tree", "TRANSITION_TREE", 812, null, null);
            Insert("transition_forest", 812, null, null);
            Insert("old_transition_forest", 812, 822, 823);
            AddTree("transition_tree", "TRANSITION_TREE", 813, null, null);
            Insert("transition_forest", 813, null, null);
            Insert("old_transition_forest", 813, 824, null);
            AddTree("group_tree", "TREE", 814, null, null);
            AddTree("group_tree", "TREE", 815, null, null, 821);
            AddTree("group_tree", "TREE", 816, null, null, 822);
            Insert("old_forest", 822, 823);

            // The parent forest of 820 follows it.
            Assert.Equal(new[] { 820, 825 }, Ids(GroupTree.CreateForId("810").getForests()));
            Assert.Equal(new[] { 821 }, Ids(PedigreeTree.CreateForId("811").getForests()));
            // The recorded parent, or the forest itself when it branched partway.
            Assert.Equal(new[] { 823 }, Ids(TransitionTree.CreateForId("812").getForests()));
            Assert.Equal(new[] { 824 }, Ids(TransitionTree.CreateForId("813").getForests()));
            Assert.Equal(new[] { 823 }, Ids(Tree.CreateForId("816").getForests()));
            Assert.Equal(new[] { 821 }, Ids(Tree.CreateForId("815").getForests()));
            // A tree with no forest has the empty forest.
            Assert.Same(Database.emptyForest, Tree.CreateForId("814").getForests().First);
        }

        [Fact]
        public void Parent_and_child_trees() {
            for(int id = 910; id <= 916; id++)
                AddTree("group_tree", "GROUP_TREE", id, null, null);
            AddForest(920);
            // A group_tree_tree row lists the parent first and the child second, so 911 is a
            // parent of 910.
            Insert("group_tree_tree", 911, 910, null, null, "", null);
            // This forest row sets 912 as a parent of 910 within forest 920.
            Insert("forest_group_tree", 920, 912, 910, "", null);
            Insert("group_tree_tree", 911, 913, null, null, "", "終");
            // The remarks name the parent in place of the tree_id column.
            Insert("forest_group_tree", 920, 912, 914, "911;x", null);

            // The forest table first.
            Assert.Equal(new[] { 912, 911 }, Ids(Tree.CreateForId("910").getParentTrees()));
            // A row with an end is closed.
            Assert.Equal(new[] { 910 }, Ids(Tree.CreateForId("911").getChildTrees()));
            Assert.Equal(new[] { 911 }, Ids(Tree.CreateForId("914").getParentTrees()));
            // A forest row with no text id only says which forest holds the tree.
            Insert("forest_group_tree", 920, 915, null, "", null);
            Insert("forest_group_tree", 920, 916, null, "", null);
            Insert("group_tree_tree", 915, 916, null, null, "", null);
            Assert.Equal(new[] { 916 }, Ids(Tree.CreateForId("915").getChildTrees()));
            Assert.Empty(Ids(Tree.CreateForId("916").getChildTrees()));

            // A pedigree tree linked in the tree table gives the parents and children of the
            // pedigree table.
            for(int id = 930; id <= 934; id++)
                AddTree("pedigree_tree", "Pedigree_TREE", id, null, null);
            Insert("group_tree_tree", 930, 931, null, null, "", null);
            Insert("pedigree_tree_tree", 932, 931, null, null, "", null);
            Insert("group_tree_tree", 931, 934, null, null, "", null);
            Insert("pedigree_tree_tree", 931, 933, null, null, "", null);
            // For 931, the group_tree_tree rows 930 over 931 and 931 over 934 are passed over. The
            // answers come only from pedigree_tree_tree: parent 932 and child 933.
            Assert.Equal(new[] { 932 }, Ids(PedigreeTree.CreateForId("931").getParentTrees()));
            Assert.Equal(new[] { 933 }, Ids(PedigreeTree.CreateForId("931").getChildTrees()));

            // A transition tree gives the trees whose joint leads back to it, within the child's forest.
            AddTree("transition_tree", "TRANSITION_TREE", 940, null, null);
            // Tree 941 stores 942 in its forest column. The transition_tree_tree row ties 941 to
            // 940 through 943, which is the id of 941's node row pointing at 940. With 940 over
            // 942 in the group table, 942 gets 941 as its parent.
            AddTree("transition_tree", "TRANSITION_TREE", 941, null, null, null, 942);
            AddTree("group_tree", "GROUP_TREE", 942, null, null);
            Insert("group_tree_tree", 940, 942, null, null, "", null);
            Insert("transition_tree_tree", 941, 940, 943, null, "", null);
            AddTreeNode("transition_tree_node", "TRANSITION_TREE", 940, 941, id: 943);
            Assert.Equal(new[] { 941 }, Ids(Tree.CreateForId("942").getParentTrees()));
        }

        /// <summary>
        /// Trees 1010 and 1011 both sit in forest 1020, and each sits in one other forest. No
        /// forest_forest rows are inserted, yet 1020 gets 1021 and 1022 as children and 1021 gets
        /// 1020 as parent. These links therefore come from the shared trees alone.
        /// </summary>
        [Fact]
        public void Forest_trees_and_parent_and_child_forests() {
            AddForest(1020); AddForest(1021); AddForest(1022);
            AddTree("group_tree", "GROUP_TREE", 1010, null, null);
            AddTree("group_tree", "GROUP_TREE", 1011, null, null);
            Insert("forest_group_tree", 1020, 1010, null, "", null);
            Insert("forest_group_tree", 1021, 1010, null, "", null);
            Insert("forest_group_tree", 1020, 1011, null, "", null);
            Insert("forest_group_tree", 1022, 1011, null, "", null);

            var forest = Forest.CreateForId("1020");
            Assert.Equal("林1020", forest.DisplayStr);
            Assert.Equal(new[] { 1010, 1011 }, Sorted(Ids(forest.getTrees())));
            Assert.Equal(new[] { 1021, 1022 }, Ids(forest.getChildForests()));
            Assert.Equal(new[] { 1020 }, Ids(Forest.CreateForId("1021").getParentForests()));
        }

        /// <summary>
        /// With the flag true, the tree takes its nodes from its node_1 and node_2 and its forest
        /// from the list passed in. No pedigree_tree_node rows exist for 1110, which the stable
        /// case shows.
        /// </summary>
        [Fact]
        public void Unstable_pedigree_tree_answers_from_its_own_nodes_and_forest() {
            AddNode(1101); AddNode(1102);
            AddForest(1120);
            AddTree("pedigree_tree", "Pedigree_TREE", 1110, 1101, 1102);
            var forests = new ForestList();
            forests.Insert(Forest.CreateForId("1120"));

            var tree = StringData.CreateTree("1110", true, forests);
            Assert.True(tree.UnstableFlag);
            Assert.Equal(new[] { 1101, 1102 }, Ids(tree.getNodes()));
            Assert.Equal(new[] { 1120 }, Ids(tree.getForests()));
            // Stable again, it reads its (empty) node rows.
            Assert.Equal(0, StringData.CreateTree("1110", false, forests).getNodes().Count);
        }

        /// <summary>
        /// The SortTest rows link 1201 to 1202 and 1203, and 1202 to 1204, and the zeros add no
        /// node. getAlphaBeta follows these links from 1201 and collects 1201 through 1204, but not
        /// 1205, which no row names.
        /// </summary>
        [Fact]
        public void AlphaBeta_walks_the_same_line_nodes() {
            for(int id = 1201; id <= 1205; id++)
                AddNode(id);
            Insert("SortTest", 1201, 1202, 1203, 0);
            Insert("SortTest", 1202, 1204, 0, 0);

            var ids = Node.CreateForId("1201").getAlphaBeta().Self.Select(n => n.NodeId);
            Assert.Equal(new[] { 1201, 1202, 1203, 1204 }, Sorted(ids));

            // Created inside a tree, the node keeps its name.
            AddTree("group_tree", "GROUP_TREE", 1210, 1201, 1205);
            var tree = Tree.CreateForId("1210");
            var node = Node.CreateForId("1201", tree);
            Assert.Same(tree, node.MyTree);
            Assert.Equal("n1201", node.NodeName);
        }

        /// <summary>
        /// Trees 1310 (1301 to 1302) and 1311 (1302 to 1303) form a chain. Going up from c gives
        /// 1302 and 1301, followed by 1302, 1303 from tree 1311 and 1301, 1302 from tree 1310. The
        /// exact sequences, repeats included, are what any change to the walks must keep.
        /// </summary>
        [Fact]
        public void Touch_parent_and_child_trees() {
            AddNode(1301); AddNode(1302); AddNode(1303);
            AddTree("group_tree", "GROUP_TREE", 1310, 1301, 1302);
            AddTreeNode("group_tree_node", "GROUP_TREE", 1301, 1310);
            AddTreeNode("group_tree_node", "GROUP_TREE", 1302, 1310);
            AddTree("group_tree", "GROUP_TREE", 1311, 1302, 1303);
            AddTreeNode("group_tree_node", "GROUP_TREE", 1302, 1311);
            AddTreeNode("group_tree_node", "GROUP_TREE", 1303, 1311);
            var a = Node.CreateForId("1301");
            var c = Node.CreateForId("1303");

            // Up from c to a (where it stops), then every node of each tree passed, sorted.
            Assert.Equal(new[] { 1302, 1301, 1302, 1303, 1301, 1302 }, c.touchParentTree(a, GroupTree.TreeTable).Select(n => n.Id));
            // No parent: the node itself.
            Assert.Equal(new[] { 1301 }, a.touchParentTree(c, GroupTree.TreeTable).Select(n => n.Id));
            // Going down from a meets 1302 and 1303, followed by 1301, 1302 from tree 1310 and
            // then 1302, 1303 from tree 1311.
            Assert.Equal(new[] { 1302, 1303, 1301, 1302, 1302, 1303 }, a.touchChildTree(c, GroupTree.TreeTable).Select(n => n.Id));

            // A pedigree tree gives the other node of the pair.
            AddTree("pedigree_tree", "Pedigree_TREE", 1312, 1301, 1302);
            var b = Node.CreateForId("1302");
            // In the pedigree table only tree 1312 links these nodes, so each list holds the other
            // node of 1312 followed by the starting node.
            Assert.Equal(new[] { 1302, 1301 }, a.touchChildTree(c, PedigreeTree.TreeTable).Select(n => n.Id));
            Assert.Equal(new[] { 1301, 1302 }, b.touchParentTree(c, PedigreeTree.TreeTable).Select(n => n.Id));
        }

        /// <summary>
        /// pronounce rows of type PronounceTable.TYPE_ID link 1401 to the skill nodes 1402 and
        /// 1403, and the OTHER row is left out. The skills come back in row order, so Index(1) is
        /// 1403 with cost 2.
        /// </summary>
        [Fact]
        public void Skill_datas_of_a_node() {
            AddNode(1401);
            Insert("node", "SKILL", 1402, "", "", "s1402", 1, "");
            Insert("node", "SKILL", 1403, "", "", "s1403", 2, "");
            Insert("pronounce", 1401, 1402, PronounceTable.TYPE_ID);
            Insert("pronounce", 1401, 1403, PronounceTable.TYPE_ID);
            Insert("pronounce", 1401, 1401, "OTHER");

            var skills = Node.CreateForId("1401").getSkillDatas();
            Assert.Equal(new[] { 1402, 1403 }, skills.Self.Select(s => s.Id));
            Assert.Equal(2, skills.Index(1).Cost);
        }

        /// <summary>
        /// ForestList.Insert drops forest 2 because forest 1 already has sort text a, and it adds
        /// forest 3 at the end. Removing a new object with id 2 and sort a takes out forest 1, so
        /// matching is not by reference or by id. TreeList and NodeList reject a second object with
        /// an id they already hold, and Add and Insert append after it.
        /// </summary>
        [Fact]
        public void Lists_keep_their_rules() {
            var forests = new ForestList();
            forests.Insert(new Forest { Id = 1, SortStr = "a" });
            forests.Insert(new Forest { Id = 2, SortStr = "a" });
            forests.Insert(new Forest { Id = 3, SortStr = "b" });
            Assert.Equal(new[] { 1, 3 }, Ids(forests));
            forests.Remove(new Forest { Id = 2, SortStr = "a" });
            Assert.Equal(new[] { 3 }, Ids(forests));

            var trees = new TreeList();
            Assert.True(trees.CheckOfExistenceAndInsert(new Tree { Id = 5 }));
            Assert.False(trees.CheckOfExistenceAndInsert(new Tree { Id = 5 }));
            trees.Add(new Tree { Id = 4 });
            Assert.Equal(new[] { 5, 4 }, Ids(trees));

            var nodes = new NodeList();
            Assert.True(nodes.CheckOfExistenceAndInsert(new Node { Id = 9 }));
            Assert.False(nodes.CheckOfExistenceAndInsert(new Node { Id = 9 }));
            nodes.Insert(new Node { Id = 7 });
            Assert.Equal(new[] { 9, 7 }, Ids(nodes));
        }
    }
}
