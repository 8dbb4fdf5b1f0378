/*
 * Pedigree variant of Tree: it sets its display pattern, points at the pedigree tables from
 * CardDataBase and overrides the base lookups for nodes, forests and neighbouring trees. Each
 * override queries one of those tables by tree id and builds its results through CreateForId. When
 * UnstableFlag is set, the overrides skip the database and return the objects the tree already
 * holds.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Numerics;

namespace Raldelio
{
	public class PedigreeTree : Tree
	{
		#region メンバ定数 ---------------レンダ---------------
		public const string TYPE_CODE = "Pedigree_TREE";

		public const string TREE_REGEXSTR = "[系]%t";
		#endregion
	
		#region メンバ変数 ---------------レント---------------
		/// <summary>
		/// Table descriptors passed to the query library; TreeTable is public because Node searches
		/// it.
		/// </summary>
		public static System.Collections.ObjectModel.ReadOnlyCollection<string> TreeTable = CardDataBase.PedigreeTreeTable;
		protected static System.Collections.ObjectModel.ReadOnlyCollection<string> JPNTreeTable = CardDataBase.JPNPedigreeTreeTable;
		protected static System.Collections.ObjectModel.ReadOnlyCollection<string> ForestTreeTable = CardDataBase.ForestPedigreeTreeTable;
		protected static System.Collections.ObjectModel.ReadOnlyCollection<string> TreeTreeTable = CardDataBase.PedigreeTreeTreeTable;
		protected static System.Collections.ObjectModel.ReadOnlyCollection<string> TreeNodeTable = CardDataBase.PedigreeTreeNodeTable;
		#endregion

		#region コンストラクタ ---------------重レント---------------
		public PedigreeTree()
		{
			regex_displaystr = TREE_REGEXSTR;
		}
		#endregion

		#region static メソッド ---------------重色任者---------------
		/// <summary>
		/// Returns the cached object for this id when there is one, ignoring forest; on a miss it
		/// loads a new tree by id and attaches forest. int.Parse throws on a non-numeric id, and a
		/// cached object that is not a PedigreeTree fails the cast.
		/// </summary>
		public static PedigreeTree CreateForId(string id, Forest forest = null)
								{
			var tree = Node.GetCacheData(id);
			if(tree == default(CacheData))
			{
				var ptree = new PedigreeTree();
				ptree.SelectForId(int.Parse(id));
				ptree.setMyForest(forest);
				return ptree;
			}
			return (PedigreeTree)tree;
		}
		#endregion

		#region メンバメソッド　受け継がれるメソッド  ---------------重色任---------------
		protected override IEnumerable<Node> searchNodes()
		{
			// With UnstableFlag set, the two end nodes are returned as held, with no query.
			if(UnstableFlag){
				yield return this.Node_1;
				yield return this.Node_2;
				yield break;
			}

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();
			var treetable_num = 0;
			var nodetable_num = 1;
			// Rows that link this tree id to nodes, with a type code in column 0 and a node id in
			// column 1. Passing this tree to Node.CreateForId runs its getAlphaBeta expansion for
			// each node yielded.
			foreach(var value in libra.GetAproxDuplicate(PedigreeTree.TreeNodeTable, ColumnNames.PedigreeTreeForTreeNode.Tree_Id, this.Id.ToString()))
			{
				var str_list = value.convertToList(treetable_num, nodetable_num);
				if(str_list.Self[0] == PedigreeTree.TYPE_CODE){
					yield return Node.CreateForId(str_list.Self[1], this);
				}
			}yield break;
		}

		protected override IEnumerable<Forest> searchForests()
		{
			if(UnstableFlag){
				yield return this.MyForest;
				yield break;
			}

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();
			var forest_num = 0;
			var tree_num = 1;

			// In each row whose tree id matches, column 0 is the forest id.
			foreach(var value in libra.GetAproxDuplicate(PedigreeTree.ForestTreeTable, ColumnNames.PedigreeTreeForForestTree.Tree_Id, this.Id.ToString()))
			{
				var str_list = value.convertToList(forest_num, tree_num);
				yield return Forest.CreateForId(str_list.Self[0]);
			}yield break;
		}

		//同じ方・以後、隣り合った方のtreeを抽出
		protected override IEnumerable<Tree> searchMyTypeParentTrees(Tree tree)
		{
			if(UnstableFlag){
				yield return this;
				yield break;
			}

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();
			var parenttreetable_num = 0;
			
			// Works from the tree argument, not this: rows whose child id equals it give the
			// parent id in column 0.
			foreach(var value in libra.GetAproxDuplicate(PedigreeTree.TreeTreeTable, ColumnNames.PedigreeTreeForTreeTree.Child_Tree_Id, tree.Id.ToString()))
			{
				var str_list = value.convertToList(parenttreetable_num);
				yield return PedigreeTree.CreateForId(str_list.Self[0]);
			}yield break;
		}


				//同じ方・以後、隣り合った方のtreeを抽出
		protected override IEnumerable<Tree> searchMyTypeChildTrees(Tree tree)
		{
			if(UnstableFlag){
				yield return this;
				yield break;
			}

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();
			var childtreetable_num = 1;
			
			// Mirror of the parent lookup: rows whose parent id equals the argument give the child
			// id in column 1.
			foreach(var value in libra.GetAproxDuplicate(PedigreeTree.TreeTreeTable, ColumnNames.PedigreeTreeForTreeTree.Parent_Tree_Id, tree.Id.ToString()))
			{
				var str_list = value.convertToList(childtreetable_num);
				yield return  PedigreeTree.CreateForId(str_list.Self[0]);
			}yield break;
		}

		/// <summary>
		/// Factory hook so base-class code can build trees of this type with a forest.
		/// </summary>
		protected override Tree CreateMyTypeTreeForId(string id, Forest forest)
		{
			return PedigreeTree.CreateForId(id, forest);
		}
		#endregion
	}
}
