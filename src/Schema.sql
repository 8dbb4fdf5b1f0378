-- The one database of the program: card tables and forest/tree/node tables.
-- Run once when MyDataBase.Connect opens a file that does not exist yet.

-- ==== card tables ====
-- A tag: display_str is the name drawn on a card, r, g, b its colour.
CREATE TABLE tag (tag_id INTEGER PRIMARY KEY, display_str TEXT, sort_str TEXT, hook INTEGER DEFAULT 0, r INTEGER DEFAULT 0, g INTEGER DEFAULT 0, b INTEGER DEFAULT 0);
-- Each kind of card has three tables: <kind> (one row per card id, with its numbers),
-- <kind>_jpn (name and effect) and <kind>_tag (tags, in the order of type), both per card id
-- and num, the code that the card's chunk holds. num is NULL on rows that belong to the card
-- as a whole (a waza card, the other skills of a skill card).
CREATE TABLE waza (waza_id INTEGER PRIMARY KEY, mtype INTEGER, power INTEGER, cost INTEGER, base_power INTEGER);
CREATE TABLE waza_jpn (waza_id INTEGER, num INTEGER, display_str TEXT, sort_str TEXT, effect TEXT);
CREATE TABLE waza_tag (waza_id INTEGER, num INTEGER, type INTEGER DEFAULT 0, tag_id INTEGER);
CREATE TABLE skill (skill_id INTEGER PRIMARY KEY, cost INTEGER);
CREATE TABLE skill_jpn (skill_id INTEGER, num INTEGER, display_str TEXT, sort_str TEXT, effect TEXT);
CREATE TABLE skill_tag (skill_id INTEGER, num INTEGER, type INTEGER DEFAULT 0, tag_id INTEGER);
CREATE TABLE dogu (dogu_id INTEGER PRIMARY KEY);
CREATE TABLE dogu_jpn (dogu_id INTEGER, num INTEGER, display_str TEXT, sort_str TEXT, effect TEXT);
CREATE TABLE dogu_tag (dogu_id INTEGER, num INTEGER, type INTEGER DEFAULT 0, tag_id INTEGER);
CREATE TABLE seiki (seiki_id INTEGER PRIMARY KEY);
CREATE TABLE seiki_jpn (seiki_id INTEGER, num INTEGER, display_str TEXT, sort_str TEXT, effect TEXT);
CREATE TABLE seiki_tag (seiki_id INTEGER, num INTEGER, type INTEGER DEFAULT 0, tag_id INTEGER);
CREATE TABLE sobi (sobi_id INTEGER PRIMARY KEY);
CREATE TABLE sobi_jpn (sobi_id INTEGER, num INTEGER, display_str TEXT, sort_str TEXT, effect TEXT);
CREATE TABLE sobi_tag (sobi_id INTEGER, num INTEGER, type INTEGER DEFAULT 0, tag_id INTEGER);
CREATE TABLE kankyo (kankyo_id INTEGER PRIMARY KEY);
CREATE TABLE kankyo_jpn (kankyo_id INTEGER, num INTEGER, display_str TEXT, sort_str TEXT, effect TEXT);
CREATE TABLE kankyo_tag (kankyo_id INTEGER, num INTEGER, type INTEGER DEFAULT 0, tag_id INTEGER);
-- MyCard: its tag codes and effect code are nums of my_card_tag and my_card_jpn.
CREATE TABLE my_card (my_card_id INTEGER PRIMARY KEY);
CREATE TABLE my_card_jpn (my_card_id INTEGER, num INTEGER, display_str TEXT, sort_str TEXT, effect TEXT);
CREATE TABLE my_card_tag (my_card_id INTEGER, num INTEGER, type INTEGER DEFAULT 0, tag_id INTEGER);

-- ==== forest / tree / node tables ====
-- Forests, trees, nodes (and skills) share one id space: type names the kind the id is built
-- as (FOREST, TREE, GROUP_TREE, Pedigree_TREE, TRANSITION_TREE, CHANGE_INFORMATION, NODE, SKILL).
-- jpn_<table> holds the Japanese text of each id.
CREATE TABLE forest (type TEXT, id INTEGER PRIMARY KEY, sort_str TEXT);
CREATE TABLE jpn_forest (id INTEGER PRIMARY KEY, text TEXT);
CREATE TABLE node (type TEXT, id INTEGER PRIMARY KEY, alias TEXT, description TEXT, sort_str TEXT, cost INTEGER, effect TEXT);
CREATE TABLE jpn_node (id INTEGER PRIMARY KEY, text TEXT);
-- A tree joins node_1 (parent side) and node_2 (child side); forest_id is its own forest,
-- forest the tree a transition belongs to.
CREATE TABLE group_tree (type TEXT, id INTEGER PRIMARY KEY, node_1_id INTEGER, node_2_id INTEGER, forest_id INTEGER, forest INTEGER, sort_str TEXT);
CREATE TABLE jpn_group_tree (id INTEGER PRIMARY KEY, text TEXT);
CREATE TABLE pedigree_tree (type TEXT, id INTEGER PRIMARY KEY, node_1_id INTEGER, node_2_id INTEGER, forest_id INTEGER, forest INTEGER, sort_str TEXT);
CREATE TABLE jpn_pedigree_tree (id INTEGER PRIMARY KEY, text TEXT);
CREATE TABLE transition_tree (type TEXT, id INTEGER PRIMARY KEY, node_1_id INTEGER, node_2_id INTEGER, forest_id INTEGER, forest INTEGER, sort_str TEXT);
CREATE TABLE jpn_transition_tree (id INTEGER PRIMARY KEY, text TEXT);
-- Nodes of a tree: type is the tree's kind, element how the node is held (0 inclusion,
-- 1 joiner, 2 either), text its text in the tree, text_id KOU/SHUU for a joiner. remarks:
-- "destination_id;text", overriding the columns when set.
CREATE TABLE group_tree_node (type TEXT, destination_id INTEGER, id INTEGER, tree_id INTEGER, element TEXT, text TEXT, text_id TEXT, remarks TEXT);
CREATE TABLE pedigree_tree_node (type TEXT, destination_id INTEGER, id INTEGER, tree_id INTEGER, element TEXT, text TEXT, text_id TEXT, remarks TEXT);
CREATE TABLE transition_tree_node (type TEXT, destination_id INTEGER, id INTEGER, tree_id INTEGER, element TEXT, text TEXT, text_id TEXT, remarks TEXT);
-- Tree to tree (tree_id parent, text_id child, through the tree node joint_id); a row with
-- an end is closed.
CREATE TABLE group_tree_tree (tree_id INTEGER, text_id INTEGER, joint_id INTEGER, forest INTEGER, remarks TEXT, "end" TEXT);
CREATE TABLE pedigree_tree_tree (tree_id INTEGER, text_id INTEGER, joint_id INTEGER, forest INTEGER, remarks TEXT, "end" TEXT);
CREATE TABLE transition_tree_tree (tree_id INTEGER, text_id INTEGER, joint_id INTEGER, forest INTEGER, remarks TEXT, "end" TEXT);
-- Forest to tree: tree tree_id of forest forest_id, with the child tree text_id.
CREATE TABLE forest_group_tree (forest_id INTEGER, tree_id INTEGER, text_id INTEGER, remarks TEXT, "end" TEXT);
CREATE TABLE forest_pedigree_tree (forest_id INTEGER, tree_id INTEGER, text_id INTEGER, remarks TEXT, "end" TEXT);
CREATE TABLE forest_transition_tree (forest_id INTEGER, tree_id INTEGER, text_id INTEGER, remarks TEXT, "end" TEXT);
-- Forest to forest: forest is the parent of forest_id.
CREATE TABLE forest_forest (forest INTEGER, forest_id INTEGER);
-- The recorded parent (forest_id) of a forest; none when it branched partway.
CREATE TABLE old_forest (forest INTEGER, forest_id INTEGER);
-- A transition (id, a transition tree) from forest forest to forest_id, and its old record.
CREATE TABLE transition_forest (id INTEGER, forest INTEGER, forest_id INTEGER);
CREATE TABLE old_transition_forest (transition INTEGER, forest INTEGER, forest_id INTEGER);
-- Node to node, per tree kind (tree_id parent, text_id child).
CREATE TABLE node_node_group (tree_id INTEGER, text_id INTEGER);
CREATE TABLE node_node_pedigree (tree_id INTEGER, text_id INTEGER);
CREATE TABLE node_node_transition (tree_id INTEGER, text_id INTEGER);
-- Data between nodes: node_id to the linked alpha / beta node.
CREATE TABLE alpha_alpha (node_id INTEGER, alpha_node_id INTEGER);
CREATE TABLE "TedBla-Alpha" (node_id INTEGER, beta_node_id INTEGER);
CREATE TABLE "TedBla-Beta" (node_id INTEGER, alpha_node_id INTEGER);
CREATE TABLE beta_beta (node_id INTEGER, beta_node_id INTEGER);
CREATE TABLE "TedBla-Image" (node_id INTEGER, beta_node_id INTEGER);
-- Nodes on the same line as node_id (0: none).
CREATE TABLE SortTest (node_id INTEGER, compare_node_0_sort INTEGER DEFAULT 0, compare_node_1_sort INTEGER DEFAULT 0, compare_node_2_sort INTEGER DEFAULT 0);
-- Data (id) of a node, by the data's type (SKILL).
CREATE TABLE pronounce (node_id INTEGER, id INTEGER, type_id TEXT);
