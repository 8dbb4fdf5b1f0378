/*
 * Registers the table descriptors for forests, the three tree kinds (group, pedigree, transition)
 * and nodes, plus the link tables between them and the four node-to-node data tables. Each JPN
 * descriptor starts from its base table and adds the Japanese table with id as the join column.
 * Database later hands these same objects out through its properties.
 */
namespace Raldelio {
    public partial class CardDataBase {
        // 林・木・ノードの表。日本語の表 (JPN) は本体の表に id で結合する
        static void setTreeTables() {
            ForestTable = setTableElement("forest");
            JPNForestTable = setTableElement("forest", "jpn_forest", "id");

            GroupTreeTable = setTableElement("group_tree");
            JPNGroupTreeTable = setTableElement("group_tree", "jpn_group_tree", "id");
            PedigreeTreeTable = setTableElement("pedigree_tree");
            JPNPedigreeTreeTable = setTableElement("pedigree_tree", "jpn_pedigree_tree", "id");
            TransitionTreeTable = setTableElement("transition_tree");
            JPNTransitionTreeTable = setTableElement("transition_tree", "jpn_transition_tree", "id");

            NodeTable = setTableElement("node");
            JPNNodeTable = setTableElement("node", "jpn_node", "id");

            // These link forests to forests and to each tree kind. The tree and node link tables
            // below follow the same pattern for each tree kind.
            ForestForestTable = setTableElement("forest_forest");
            ForestGroupTreeTable = setTableElement("forest_group_tree");
            ForestPedigreeTreeTable = setTableElement("forest_pedigree_tree");
            ForestTransitionTreeTable = setTableElement("forest_transition_tree");

            GroupTreeTreeTable = setTableElement("group_tree_tree");
            GroupTreeNodeTable = setTableElement("group_tree_node");
            PedigreeTreeTreeTable = setTableElement("pedigree_tree_tree");
            PedigreeTreeNodeTable = setTableElement("pedigree_tree_node");
            TransitionTreeTreeTable = setTableElement("transition_tree_tree");
            TransitionTreeNodeTable = setTableElement("transition_tree_node");

            NodeNodeGroupTable = setTableElement("node_node_group");
            NodeNodePedigreeTable = setTableElement("node_node_pedigree");
            NodeNodeTransitionTable = setTableElement("node_node_transition");
        }

        // ノードどうしを結ぶデータの表 (α→β は "TedBla-Alpha"、β→α は "TedBla-Beta")
        static void setDataTables() {
            AlphaAlphaTable = setTableElement("alpha_alpha");
            // These two names keep their double quotes because SQL would otherwise read the hyphen
            // as a minus sign. Anything that builds "table.column" from them, such as Index, then
            // yields a quoted identifier followed by the column.
            AlphaBetaTable = setTableElement("\"TedBla-Alpha\"");
            BetaAlphaTable = setTableElement("\"TedBla-Beta\"");
            BetaBetaTable = setTableElement("beta_beta");
        }
    }
}
