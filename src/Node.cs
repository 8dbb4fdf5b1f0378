/*
 * Models a node loaded through BaseData and the queries that find which group, pedigree and
 * transition trees link it. Tree rows have the columns type, id, node_1_id and node_2_id. Most
 * searches match this node's id in a node column, then build trees with CreateForId or collect the
 * nodes of each matching tree. walkTree does a breadth-first walk along those rows, handing each
 * newly reached node to a caller's callback, and the touch methods build on it. getAlphaBeta grows
 * a NodeAndTagTypesList outward from this node by calling getAlphaBetaFromDB, which reads
 * neighbour ids from SortTest and, for tags containing "TedBla-", from the table the tag names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;

namespace Raldelio
{
	//@_date 2021/02/06
	public struct TagType
	{
		/// <summary>
		/// Identity values, set only by the constructor; the drawing properties further down stay
		/// settable.
		/// </summary>
		private readonly int _id;
		private readonly string _content;
		private readonly string _super_content;
		private readonly string _sub_content;
		public readonly int Id { get { return this._id; } }
		public readonly string Content { get { return this._content; } }
		public readonly string SuperContent { get { return this._super_content; } }
		public readonly string SubContent { get { return this._sub_content; } }

		// タグとして描くときの色・文字・範囲 (TagTypes)
		public string ForwardColor { get; set; }
		public string BackColor { get; set; }
		public string TagText { get; set; }
		public bool Self { get; set; }
		public TagRange TagRange { get; set; }
		public bool Reason { get; set; }

		/// <summary>
		/// Every parameter is optional, but a bare new TagType() or default(TagType) does not run
		/// this constructor, so all four strings are null rather than empty.
		/// </summary>
		public TagType(
			int id = 0,
			string content = "",
			string super_content = "",
			string sub_content = ""
		)
		{
			this._id = id;
			this._content = content;
			this._super_content = super_content;
			this._sub_content = sub_content;
		}

		/// <summary>
		/// tag_typeが存在したらtrue、なかったらfalse
		/// 親クラスも含める
		/// </summary>
		public bool CheckTagType(TagType tag_type)
		{
			// True when this tag's Content equals the argument's SuperContent, SubContent or
			// Content, checked in that order; for example, this.Content "A" matches an argument
			// with Content "B" and SuperContent "A".
			if(tag_type.SuperContent == this.Content)
			{
				return true;
			}
			else if(tag_type.SubContent == this.Content)
			{
				return true;
			}
			else if(tag_type.Content == this.Content)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// One node id with the tags gathered for it; only the id is stored, not the node object.
	/// </summary>
	public class NodeAndTagTypes
	{
		public NodeAndTagTypes(int node_id)
		{
			this.NodeId = node_id;
		}

		/// <summary>
		/// Each read runs Node.SelectForId again and casts the result, so reading it inside a loop
		/// repeats the lookup every time.
		/// </summary>
		public Node MyNode { get { return (Node)Node.SelectForId(this.NodeId); } }
		public int NodeId { get; }
		/// <summary>
		/// Goes through MyNode, so each read costs one lookup.
		/// </summary>
		public string NodeSortStr { get { return MyNode.SortStr; } }
		/// <summary>
		/// Tags in insertion order; InsertTagType does not skip duplicates.
		/// </summary>
		public List<TagType> MyTagTypes { get; } = new List<TagType>();
		
		//2020/08/14
		public void InsertTagType( TagType tagtype )
		{
			this.MyTagTypes.Add(tagtype);
		}

		/// <summary>
		/// True as soon as one stored tag's CheckTagType accepts tagtype; an empty list gives
		/// false.
		/// </summary>
		public bool CheckOfExistenceTrees( TagType tagtype )
		{
			foreach ( var tag_type in MyTagTypes )
			{
				if(tag_type.CheckTagType(tagtype))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Filled through Insert, it keeps at most one NodeAndTagTypes per node id and appends any
	/// further tags for that id to the existing entry.
	/// </summary>
	public class NodeAndTagTypesList
	{
		public List<NodeAndTagTypes> Self { get; }
			= new List<NodeAndTagTypes>();
		public int Count { get { return this.Self.Count; } }
		/// <summary>
		/// Throws ArgumentOutOfRangeException on an empty list.
		/// </summary>
		public NodeAndTagTypes First { get { return this.Self[ 0 ]; } }

		/// <summary>
		/// Selfを順に列挙するIEnumerableを返します.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<NodeAndTagTypes> Read()
		{
			foreach ( var node in this.Self )
			{
				yield return node;
			}
		}

		public NodeAndTagTypes Index( int num )
		{
			return this.Self[ num ];
		}

		/// <summary>
		/// Rebuilds the list through Insert, loading each entry's node again; an entry with no tags
		/// adds nothing, so it is dropped from the copy.
		/// </summary>
		public NodeAndTagTypesList Clone()
		{
			var nodeandtagtype_list = new NodeAndTagTypesList();
			foreach ( var nodeandtagtypes in this.Self )
			{
				var node = nodeandtagtypes.MyNode;
				foreach ( var tag_type in nodeandtagtypes.MyTagTypes )
				{
					nodeandtagtype_list.Insert( node, tag_type );
				}
			}
			return nodeandtagtype_list;
		}

		public void Clear()
		{
			this.Self.Clear();
		}

		/// <summary>
		///  2020/08/14
		/// </summary>
		/// <param name="node"></param>
		/// <param name="tagtype"></param>
		public void Insert( Node node, TagType tagtype )
		{
			// Example: Insert(node 5, A) then Insert(node 5, B) leaves one entry for id 5 with
			// tags [A, B]. The existence test reads NodeId, but CheckOfIndex compares through
			// MyNode, so the second step can load every listed node.
			if ( this.CheckOfExistence( node ) )
			{
				int index = this.CheckOfIndex( node );

				//2020/08/14
				this.Self[ index ].InsertTagType(tagtype);


			}
			else
			{
				var n_and_type = new NodeAndTagTypes(node.Id);
				n_and_type.InsertTagType(tagtype);
				this.Self.Add( n_and_type );
			}
		}

		/// <summary>
		/// 追加したいnodeと同じnodeがあればそのindex番号を返す、無ければ-1を返す
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public int CheckOfIndex( Node node )
		{
			// Linear scan by position; each comparison reads MyNode and so loads that node again.
			int num = 0;
			foreach ( var tmp_node_and_tagtypes in this.Self )
			{
				if ( tmp_node_and_tagtypes.MyNode.Id == node.Id )
				{
					return num;
				}
				num += 1;
			}
			return -1;
		}

				
		/// <summary>
		/// Compares the stored NodeId directly, without loading any node.
		/// </summary>
		public bool CheckOfExistence(Node node)
		{
			foreach (var node_and_tagtypes in Self)
			{
				if (node_and_tagtypes.NodeId == node.Id)
				{
					return true;
				}
			}
			return false;
		}
	}


	/// <summary>
	/// 見つかったか (Some) とその値
	/// </summary>
	public readonly struct Opt<T>
	{
		/// <summary>
		/// False means nothing was found; in this file Value is then null or an empty list.
		/// </summary>
		public bool Some { get; }
		public T Value { get; }

		public Opt(bool some, T value)
		{
			this.Some = some;
			this.Value = value;
		}
	}

	/// <summary>
	/// Extends BaseData with an alias, a description, the tree the node is being viewed through
	/// (MyTree) and a tag (MyTagType).
	/// </summary>
	public class Node : BaseData
	{
		#region メンバ定数
		public const string TYPE_CODE = "NODE";
		#endregion

		#region メンバ・メソッド

		#region メンバ
		public Tree MyTree { get; private set;}
		public string Alias { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Display and Sort are other names for BaseData's DisplayStr and SortStr, and NodeName
		/// reads Display, so setting any of them changes the same value.
		/// </summary>
		public string Display { get { return this.DisplayStr; } set { this.DisplayStr = value; } }
		public string Sort { get { return this.SortStr; } set { this.SortStr = value; } }
		public string NodeName { get { return this.Display; } }
		/// <summary>
		/// 木の中でのタグ (CreateForId(id, text, tagtype) で付く)
		/// </summary>
		public TagType MyTagType { get; set; }
		#endregion

		#region コンストラクタ
		public Node()
		{
		}
		#endregion

		#region static　メソッド ---------------通常---------------
		/// <summary>
		/// Looks in the cache first and loads by id on a miss; int.Parse throws FormatException on
		/// a non-numeric id. With a tree it also runs the whole getAlphaBeta expansion, which
		/// queries the database, and it edits Display on the returned object itself.
		/// </summary>
		public static Node CreateForId(string id, Tree tree = null)
		{
			var node = (Node)Node.GetCacheData(id);
			if(node == default(Node))
			{
				node = (Node)Node.SelectForId(int.Parse(id));
			}
			if(tree != null)
			{
				// getAlphaBeta puts this node first in its list, so Find hits whenever the loaded
				// node's Id equals the parsed id; otherwise Find returns null and reading
				// MyTagTypes throws. If there are several "FV-Node" tags, the last one's
				// SuperContent is the Display that remains.
				var tag_types = node.getAlphaBeta().Self.Find(a => a.MyNode.Id == int.Parse(id)).MyTagTypes;
				
				foreach(var tag_type in tag_types)
				{
					if(tag_type.Content == "FV-Node")
					{
						node.Display = tag_type.SuperContent;
					}
				}
				node.setMyTree(tree);
			}
			return node;
		}

		/// <summary>
		/// 木の中でのノード。表示はその木での text (空なら元のまま)、タグは tagtype。キャッシュのノードは変えない
		/// </summary>
		public static Node CreateForId(string id, string text, TagType tagtype)
		{
			var node = Node.CreateForId(id).Clone();
			// A null text is not equal to "", so it replaces Display with null.
			if(text != "")
			{
				node.Display = text;
			}
			node.MyTagType = tagtype;
			return node;
		}

		/// <summary>
		/// Copies only the identity and text fields. MyTree and MyTagType start unset on the copy,
		/// so callers set them afterwards, as walkTree and the three-argument CreateForId do.
		/// </summary>
		public Node Clone(){
			var node = new Node();
			node.Id = this.Id;
			node.Alias = this.Alias;
			node.Display = this.Display;
			node.Description = this.Description;
			node.Sort = this.Sort;
			node.SortStr = this.SortStr;
			return node;
		}
		#endregion

		public void setMyTree(Tree tree)
		{
			this.MyTree = tree; //ここからは、このnodeを起点とした親子系統のTreeが見れる．
		}

		/// <summary>
		/// Base fields first, then the node's own Alias and Description columns from the same row.
		/// </summary>
		protected override void setData(RowReader rr)
		{
			base.setData(rr);
			this.Alias = rr[Database.COLUMN_ALIAS];
			this.Description = rr[Database.COLUMN_DESCRIPTION];
		}
		
		#region Get 2020/12/09
		
		/// <summary>
		/// 「node」とは「tree」である．
		/// </summary>
		/// <returns></returns>
		public TreeList searchTypeTrees(Func<Node, IEnumerable<Tree>> func)
		{
			// Each pass calls func(this) again, so the query is rebuilt and run again, and keeps
			// whatever GetByMyAllProcessSingle returns. The loop ends only when that is null, so
			// how many trees are collected depends entirely on that method.
			var trees = new TreeList();
			while (true)
			{
				var tree = func(this).GetByMyAllProcessSingle();
				if ( tree == null )
				{
					break;
				}
				trees.Insert(tree);
			}
			return trees;
		}
		
		/// <summary>
		/// 「node」の全てを含むTreeをみつける．つまりそのnodeが含まれている大枠のTree．
		/// </summary>
		/// <returns></returns>
		public TreeList getTrees()
		{
			// getChildTrees covers the group, pedigree and transition tables together.
			return this.searchTypeTrees(getChildTrees);
		}

		/// <summary>
		/// 「node」とは「group_tree」である．
		/// </summary>
		/// <returns></returns>
		public TreeList getGroupTrees()
		{
			return this.searchTypeTrees(searchGroupTrees);
		}
		
		/// <summary>
		/// 「node」とは「pedigree_tree」である．
		/// </summary>
		/// <returns></returns>
		public TreeList getPedigreeTrees()
		{
			return this.searchTypeTrees(searchPedigreeTrees);
		}

		/// <summary>
		/// 「node」とは「transition_tree」である．
		/// </summary>
		/// <returns></returns>
		public TreeList getTransitionTrees()
		{
			return this.searchTypeTrees(searchTransitionTrees);
		}

		/// <summary>
		/// 「node」を結ぶすべての種類の木．
		/// </summary>
		public IEnumerable<Tree> getChildTrees(Node node)
		{
			// Lazy concatenation: nothing is queried until enumeration, and then the group,
			// pedigree and transition queries run in that order.
			return searchGroupTrees(node).Concat(searchPedigreeTrees(node)).Concat(searchTransitionTrees(node));
		}

		/// <summary>
		/// このnodeを結ぶ木のうち、林のあるもの．
		/// </summary>
		public IEnumerable<Tree> getChildTree()
		{
			// Trees with no forest are skipped; getForests relies on this when it reads MyForest.
			return getChildTrees(this).Where(tree => tree.MyForest != null);
		}

		/// <summary>
		/// このnodeと、系統木でこのnodeを子 (Node_2) に持つ親 (Node_1)．
		/// </summary>
		public IEnumerable<Node> searchParents()
		{
			// This node comes first. The rest are the Node_1 of each pedigree tree whose Node_2_Id
			// string equals this Id, so trees where this node is Node_1 add nothing.
			yield return this;
			foreach(var tree in searchPedigreeTrees(this))
			{
				if(tree.Node_2_Id == this.Id.ToString())
				{
					yield return tree.Node_1;
				}
			}
		}

		/// <summary>
		/// Lazy: the query runs on first enumeration. Both node columns are passed to
		/// GetAproxDuplicate with node's id; of the rows returned, only those whose column 0 equals
		/// GroupTree.TYPE_CODE are kept, and column 1 is the tree id handed to CreateForId.
		/// </summary>
		public IEnumerable<Tree> searchGroupTrees(Node node)
		{
			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();
			int treetable_num = 0;
			
			
			foreach (StringList StrList in (from value in libra.GetAproxDuplicate(GroupTree.TreeTable, ColumnNames.GroupTreeForTrees.Node_1_id, node.Id.ToString(), ColumnNames.GroupTreeForTrees.Node_2_id, node.Id.ToString()) where value.Self[treetable_num] == GroupTree.TYPE_CODE select value))
			{
				yield return GroupTree.CreateForId(StrList.Self[1]);
			}
			yield break;
		}

		/// <summary>
		/// Same pattern over the pedigree table, filtered by PedigreeTree.TYPE_CODE.
		/// </summary>
		public IEnumerable<Tree> searchPedigreeTrees(Node node)
		{
			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();
			int treetable_num = 0;
			
			
			foreach (StringList StrList in (from value in libra.GetAproxDuplicate(PedigreeTree.TreeTable, ColumnNames.PedigreeTreeForTrees.Node_1_id, node.Id.ToString(), ColumnNames.PedigreeTreeForTrees.Node_2_id, node.Id.ToString()) where value.Self[treetable_num] == PedigreeTree.TYPE_CODE select value))
			{
				yield return PedigreeTree.CreateForId(StrList.Self[1]);
			}
			yield break;
		}

		/// <summary>
		/// Same pattern over the transition table, but rows are filtered by
		/// TransitionTree.CHANGE_INFORMATION_TYPE_CODE.
		/// </summary>
		public IEnumerable<Tree> searchTransitionTrees(Node node)
		{
			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();
			int treetable_num = 0;
			
			
			foreach (StringList StrList in (from value in libra.GetAproxDuplicate(TransitionTree.TreeTable, ColumnNames.TransitionTreeForTrees.Node_1_id, node.Id.ToString(), ColumnNames.TransitionTreeForTrees.Node_2_id, node.Id.ToString()) where value.Self[treetable_num] == TransitionTree.CHANGE_INFORMATION_TYPE_CODE select value))
			{
				yield return TransitionTree.CreateForId(StrList.Self[1]);
			}
			yield break;
		}

		//2020/12/18
		
		public ForestList getForests()
		{
			// Same fetch-until-null loop as searchTypeTrees, run over getChildTree, so every tree
			// taken has a non-null MyForest.
			var forests = new ForestList();
			while (true)
			{
				var tree = this.getChildTree().GetByMyAllProcessSingle();
				if ( tree == null )
				{
					break;
				}
				forests.Insert(tree.MyForest);
			}
			return forests;
		}

		//2020/12/22
		
		public NodeList getParentNodesForGroupTree(){
			var treetable_num = 1;
			var sorttable_typedata_num = 2;
			var nums = new List<int>{treetable_num, sorttable_typedata_num};

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();

			
			var nodelist = new NodeList();
			foreach( var value in from value in libra.GetAproxDuplicate(GroupTree.TreeTable, ColumnNames.GroupTreeForTrees.Node_1_id, this.Id.ToString(),ColumnNames.TransitionTreeForTrees.Node_2_id, this.Id.ToString()) select value.convertToList(nums))
			{
				if(value[1] == this.Id.ToString()){
					var nodes = NodeList.selectTheseNodes(((GroupTree)TreeList.SelectForId(int.Parse(value[0]), GroupTree.TYPE_CODE)).GetAll());
					foreach(var node in nodes.Read()){
						nodelist.CheckOfExistenceAndInsert(node);
					}
				}
			}
			return nodelist;
		}
		/// <summary>
		/// Same as the parent version but with column 3, so value is [tree id, node_2_id] and the
		/// row (type, "12", "5", "8") counts for node 8, not for node 5.
		/// </summary>
		public NodeList getChildNodesForGroupTree(){
			var treetable_num = 1;
			var sorttable_typedata_num = 3;
			var nums = new List<int>{treetable_num, sorttable_typedata_num};

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();

			
			var nodelist = new NodeList();
			foreach( var value in from value in libra.GetAproxDuplicate(GroupTree.TreeTable, ColumnNames.GroupTreeForTrees.Node_1_id, this.Id.ToString(),ColumnNames.TransitionTreeForTrees.Node_2_id, this.Id.ToString()) select value.convertToList(nums))
			{
				if(value[1] == this.Id.ToString()){
					var nodes = NodeList.selectTheseNodes(((GroupTree)TreeList.SelectForId(int.Parse(value[0]), GroupTree.TYPE_CODE)).GetAll());
					foreach(var node in nodes.Read()){
						nodelist.CheckOfExistenceAndInsert(node);
					}
				}
			}
			return nodelist;
		}
		
		/// <summary>
		/// Pedigree version of the group lookup: keeps trees whose node_1_id is this node.
		/// </summary>
		public NodeList getParentNodesForPedigreeTree(){
			var treetable_num = 1;
			var sorttable_typedata_num = 2;
			var nums = new List<int>{treetable_num, sorttable_typedata_num};

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();

			
			var nodelist = new NodeList();
			foreach( var value in from value in libra.GetAproxDuplicate(PedigreeTree.TreeTable, ColumnNames.PedigreeTreeForTrees.Node_1_id, this.Id.ToString(),ColumnNames.TransitionTreeForTrees.Node_2_id, this.Id.ToString()) select value.convertToList(nums))
			{
				if(value[1] == this.Id.ToString()){
					var nodes = NodeList.selectTheseNodes(((PedigreeTree)TreeList.SelectForId(int.Parse(value[0]), PedigreeTree.TYPE_CODE)).GetAll());
					foreach(var node in nodes.Read()){
						nodelist.CheckOfExistenceAndInsert(node);
					}
				}
			}

			return nodelist;
		}
		/// <summary>
		/// Pedigree version: keeps trees whose node_2_id is this node.
		/// </summary>
		public NodeList getChildNodesForPedigreeTree(){
			var treetable_num = 1;
			var sorttable_typedata_num = 3;
			var nums = new List<int>{treetable_num, sorttable_typedata_num};

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();

			
			var nodelist = new NodeList();
			foreach( var value in from value in libra.GetAproxDuplicate(PedigreeTree.TreeTable, ColumnNames.PedigreeTreeForTrees.Node_1_id, this.Id.ToString(),ColumnNames.TransitionTreeForTrees.Node_2_id, this.Id.ToString()) select value.convertToList(nums))
			{
				if(value[1] == this.Id.ToString()){
					var nodes = NodeList.selectTheseNodes(((PedigreeTree)TreeList.SelectForId(int.Parse(value[0]), PedigreeTree.TYPE_CODE)).GetAll());
					foreach(var node in nodes.Read()){
						nodelist.CheckOfExistenceAndInsert(node);
					}
				}
			}

			return nodelist;
		}

		/// <summary>
		/// Transition version: keeps trees whose node_1_id is this node.
		/// </summary>
		public NodeList getParentNodesForTransitionTree(){
			var treetable_num = 1;
			var sorttable_typedata_num = 2;
			var nums = new List<int>{treetable_num, sorttable_typedata_num};

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();

			
			var nodelist = new NodeList();
			foreach( var value in from value in libra.GetAproxDuplicate(TransitionTree.TreeTable, ColumnNames.TransitionTreeForTrees.Node_1_id, this.Id.ToString(),ColumnNames.TransitionTreeForTrees.Node_2_id, this.Id.ToString()) select value.convertToList(nums))
			{
				if(value[1] == this.Id.ToString()){
					var nodes = NodeList.selectTheseNodes(((TransitionTree)TreeList.SelectForId(int.Parse(value[0]), TransitionTree.TYPE_CODE)).GetAll());
					foreach(var node in nodes.Read()){
						nodelist.CheckOfExistenceAndInsert(node);
					}
				}
			}

			return nodelist;
		}
		/// <summary>
		/// Transition version: keeps trees whose node_2_id is this node.
		/// </summary>
		public NodeList getChildNodesForTransitionTree(){
			var treetable_num = 1;
			var sorttable_typedata_num = 3;
			var nums = new List<int>{treetable_num, sorttable_typedata_num};

			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();

			
			var nodelist = new NodeList();
			foreach( var value in from value in libra.GetAproxDuplicate(TransitionTree.TreeTable, ColumnNames.TransitionTreeForTrees.Node_1_id, this.Id.ToString(),ColumnNames.TransitionTreeForTrees.Node_2_id, this.Id.ToString()) select value.convertToList(nums))
			{
				if(value[1] == this.Id.ToString()){
					var nodes = NodeList.selectTheseNodes(((TransitionTree)TreeList.SelectForId(int.Parse(value[0]), TransitionTree.TYPE_CODE)).GetAll());
					foreach(var node in nodes.Read()){
						nodelist.CheckOfExistenceAndInsert(node);
					}
				}
			}

			return nodelist;
		}
		
		/// <summary>
		/// Each pass queries every entry collected so far and inserts each neighbour with the same
		/// "FV-Node" tag. An id that comes back again gains one more tag, not a second entry.
		/// </summary>
		public NodeAndTagTypesList getAlphaBeta(){
			var nodeandtagtypelist = new NodeAndTagTypesList();
			var tagtype = new TagType(default(int), "FV-Node", this.Display);
			nodeandtagtypelist.Insert(this,tagtype);
			// The size cap is checked only after a whole pass, so Count can exceed 10000 by
			// whatever that pass added.
			int searchCountMax = 10000;

			int searchCount = 0;
			do
			{
				//2020/08/14
				//nodeandtagtypelistにこれまで集まっているnodeたちの先にあるnodeを調べる
				foreach(var nodeandtagtypes in nodeandtagtypelist.Read().ToList()){
					var next_nodes = getAlphaBetaFromDB(nodeandtagtypes.MyNode, tagtype);
					foreach(var node in next_nodes){
						nodeandtagtypelist.Insert(node, tagtype);
					}
					// An entry with 10 or more tags ends the rest of this pass; later entries wait
					// for the next pass.
					if(nodeandtagtypes.MyTagTypes.Count >= 10)
					{
						break;
					}
				}
				
				// Example: if the seed finds no neighbour, Count stays 1 and searchCount becomes
				// 1, so 1 < 1 fails and the loop stops after one pass; if it finds two, Count is 3
				// and another pass runs.
				searchCount += 1;
			} while ((nodeandtagtypelist.Count <= searchCountMax) && (searchCount < nodeandtagtypelist.Count));

			return nodeandtagtypelist;
		}
		
		/// <summary>
		/// DBからNodeを作らず、Idだけを持つNodeを返す。
		/// 2020/10/02
		/// </summary>
		/// <param name="node"></param>
		/// <param name="tagtype"></param>
		/// <returns></returns>
		public IEnumerable<Node> getAlphaBetaFromDB(Node node, TagType tagtype){
			
			// This is an iterator, so none of its body runs, not even opening the connection,
			// until the caller starts enumerating; the finally block runs when enumeration ends or
			// the enumerator is disposed.
			var joyo = new SQLiteRyoboConnecter();
			// The connection is closed however the walk ends.
			try{
			var sql_cmd = joyo.GetSqlCommand();
			// The tag's Content names the table, quoted as an SQLite identifier with any inner
			// double quotes doubled, and the node id is bound as @Value. type_list[1] names the
			// column read as the neighbour id; a Content containing "TedBla-" that is not one of
			// the three exact names leaves type_list empty, and the first row read throws.
			if(tagtype.Content.IndexOf("TedBla-") != -1){
				sql_cmd.CommandText = "select * from \"" + tagtype.Content.Replace("\"", "\"\"") + "\" where "+ColumnNames.TedBlaTable.Node_Id+"=@Value";
				sql_cmd.Parameters.AddWithValue("@Value", node.Id);
				
				List<string> type_list = new List<string>();
				if(tagtype.Content == "TedBla-Alpha"){
					type_list.Add(Alpha.TreeTable);
					type_list.Add(ColumnNames.BetaTable.Node_Id);
				}
				if(tagtype.Content == "TedBla-Beta"){
					type_list.Add(Beta.TreeTable);
					type_list.Add(ColumnNames.AlphaTable.Node_Id);
				}
				if(tagtype.Content == "TedBla-Image"){
					type_list.Add(Alpha.TreeTable);
					type_list.Add(ColumnNames.BetaTable.Node_Id);
				}
				
				using (var SDR = sql_cmd.ExecuteReader())
				{
					while (SDR.Read())
					{
						int id = int.Parse(SDR[type_list[1]].ToString());

						var n = new Node();
						n.Id = id;
						yield return n;
					}
				}
			}

			// This SortTest query runs for every tag, after any TedBla rows, and reuses the same
			// command.
			sql_cmd.CommandText = @"select * from SortTest where "+ColumnNames.SortTestTable.Node_Id+"=@Value";	
			sql_cmd.Parameters.AddWithValue("@Value", node.Id);		
			// Only "Same_Line", "Same_Line_2" and "FV-Node" fill these column ordinals; any other
			// Content leaves the list empty, and indexing it throws once a row is read.
			List<int> type_list2 = new List<int>();
			if(tagtype.Content == "Same_Line" || tagtype.Content == "FV-Node"){
				type_list2.Add(ColumnNames.SortTestTable.Compare_Node_0_Sort);
				type_list2.Add(ColumnNames.SortTestTable.Compare_Node_1_Sort);
				type_list2.Add(ColumnNames.SortTestTable.Compare_Node_2_Sort);
			}
			if(tagtype.Content == "Same_Line_2"){
				type_list2.Add(ColumnNames.SortTestTable.Compare_Node_0_Sort);
				type_list2.Add(ColumnNames.SortTestTable.Compare_Node_1_Sort);
				type_list2.Add(ColumnNames.SortTestTable.Compare_Node_2_Sort);
			}
			using (var SDR = sql_cmd.ExecuteReader())
			{
				while (SDR.Read())
				{
					int n1 = int.Parse(SDR[type_list2[0]].ToString());
					int n2 = int.Parse(SDR[type_list2[1]].ToString());
					int n3 = int.Parse(SDR[type_list2[2]].ToString());
					// Zero marks an empty slot, so a row whose three columns read 4, 0, 9 yields
					// nodes 4 and 9.
					if(n1 != default(int)){
						var n = new Node();
						n.Id = n1;
						yield return n;
					}
					if(n2 != default(int)){
						var n = new Node();
						n.Id = n2;
						yield return n;
					}
					if(n3 != default(int)){
						var n = new Node();
						n.Id = n3;
						yield return n;
					}
				}
			}
			}finally{
			joyo.CloseDB();
			}
		}

		/// <summary>
		/// Table の木を親 (Node_1) の方へたどり、着いたnodeごとに callback を呼ぶ．callback が false なら止める．
		/// 着いたnodeは MyTree をその木にした複製．
		/// </summary>
		public Opt<IEnumerable<Node>> getParentTree(Func<Tree, Node, bool> callback, ReadOnlyCollection<string> Table)
		{
			// Matches rows where the current node is node_2 and steps to column 2, node_1.
			return this.walkTree(callback, Table, Database.COLUMN_NODE_2_ID, 2);
		}

		/// <summary>
		/// Table の木を子 (Node_2) の方へたどる．
		/// </summary>
		public Opt<IEnumerable<Node>> getChildTree(Func<Tree, Node, bool> callback, ReadOnlyCollection<string> Table)
		{
			// Matches rows where the current node is node_1 and steps to column 3, node_2.
			return this.walkTree(callback, Table, Database.COLUMN_NODE_1_ID, 3);
		}

		// column にnodeがある木の next_num 列のnodeへ進む (木の表の列: type, id, node_1_id, node_2_id)
		private Opt<IEnumerable<Node>> walkTree(Func<Tree, Node, bool> callback, ReadOnlyCollection<string> Table, string column, int next_num)
		{
			var libra = new SqliteQueryStringLibrary();
			var nodes = new NodeList();
			var queue = new Queue<Node>();
			queue.Enqueue(this);
			while(queue.Count > 0)
			{
				var node = queue.Dequeue();
				// ToList reads all rows for the current node before any callback runs.
				foreach(var value in libra.GetAproxDuplicate(Table, column, node.Id.ToString()).ToList())
				{
					var tree = TreeList.SelectForId(int.Parse(value[1]), value[0]);
					var next = Node.CreateForId(value[next_num]).Clone();
					next.setMyTree(tree);
					// An Id already reached is skipped without calling the callback or queueing
					// it, which keeps cycles from looping forever.
					if(!nodes.CheckOfExistenceAndInsert(next))
					{
						continue;
					}
					// A false return stops the walk at once with Some true; the node that stopped
					// it is already in the list.
					if(!callback(tree, next))
					{
						return new Opt<IEnumerable<Node>>(true, nodes.Self);
					}
					queue.Enqueue(next);
				}
			}
			// Some is false only when nothing was reached; Value is the list's own backing List,
			// not a copy.
			return new Opt<IEnumerable<Node>>(nodes.Count > 0, nodes.Self);
		}

		/// <summary>
		/// table にこのnodeを結ぶ木があれば、その最初の木．
		/// </summary>
		public Opt<Tree> getLikeTreeOpt(string table)
		{
			// Only the first row returned counts; the table name goes through
			// MyDataBase.setTableElement before the query.
			var libra = new SqliteQueryStringLibrary();
			foreach(var value in libra.GetAproxDuplicate(MyDataBase.setTableElement(table), Database.COLUMN_NODE_1_ID, this.Id.ToString(), Database.COLUMN_NODE_2_ID, this.Id.ToString()))
			{
				return new Opt<Tree>(true, TreeList.SelectForId(int.Parse(value[1]), value[0]));
			}
			return new Opt<Tree>(false, null);
		}

		/// <summary>
		/// Lazy: the walk runs on the first MoveNext. The callback stops the parent walk on
		/// reaching check_node's Id; if nothing was reached, only this node is returned. Otherwise
		/// a reached node whose tree is a PedigreeTree adds a bare node holding that tree's
		/// Node_2_Id, and a node of any other tree adds all of that tree's nodes, sorted by
		/// SortStr, through Insert, which does not skip repeats.
		/// </summary>
		public IEnumerable<Node> touchParentTree(Node check_node, ReadOnlyCollection<string> Table) {
			var node_list_opt = new NodeList();
			int count = 0;
			var touch_this_line_Parent_ListOpt = getParentTree((Tree a, Node b) =>
			{
				if(count == 0){
					node_list_opt.CheckOfExistenceAndInsert(b);
				}
				count+=1;

				node_list_opt.CheckOfExistenceAndInsert(b);
				if(b.Id == check_node.Id){
					return false;
				}else{
					return true;
				}
			}, Table);
			
			if(! touch_this_line_Parent_ListOpt.Some){
				node_list_opt.CheckOfExistenceAndInsert(this);
				foreach(var result_node in node_list_opt.Read()){
					yield return result_node;//親nodeがない場合先頭のnodeを返すようにしてある.
				}
				yield break;
			}


			foreach(var ss in touch_this_line_Parent_ListOpt.Value){
				// GetType().Name matches only this exact class, not a subclass.
				if(ss.MyTree.GetType().Name == nameof(PedigreeTree)){
					var _node = new Node();
					var ss_pedigree_tree = (PedigreeTree)ss.MyTree;
					_node.Id = int.Parse(ss_pedigree_tree.Node_2_Id);//親の子=自分なので自分=親の子.
					node_list_opt.CheckOfExistenceAndInsert(_node);
					continue;
				}

				var ss_nodes = NodeList.selectTheseNodes(ss.MyTree.GetAll());

				ss_nodes = ss_nodes.Sort();

				foreach(var nodes in ss_nodes.Read()){
					if(nodes.MyTree.GetType().Name == nameof(PedigreeTree)){
						var _node = new Node();
						var nodes_pedigree_tree = (PedigreeTree)nodes.MyTree;
						_node.Id = int.Parse(nodes_pedigree_tree.Node_2_Id);//親の子=自分なので自分=親の子.
						node_list_opt.Insert(_node);
					}else{
						node_list_opt.Insert(nodes);
					}
				}
			}

			foreach(var result_node in node_list_opt.Read()){
				yield return result_node;
			}
		}

		/// <summary>
		/// The callback never stops the walk, so every reachable child is visited; if none is
		/// reached, Value is an empty list and nothing is yielded.
		/// </summary>
		public IEnumerable<Node> touchChildTree(Node check_node, ReadOnlyCollection<string> Table) {
			var node_list_opt = new NodeList();
			var touch_this_line_Child_ListOpt = getChildTree((Tree a, Node b) =>
			{
				node_list_opt.CheckOfExistenceAndInsert(b);
				return true;
			}, Table);

			foreach(var ss in touch_this_line_Child_ListOpt.Value){
				// A pedigree tree adds a bare node holding its Node_1_Id.
				if(ss.MyTree.GetType().Name == nameof(PedigreeTree)){
					var _node = new Node();
					var ss_pedigree_tree = (PedigreeTree)ss.MyTree;
					_node.Id = int.Parse(ss_pedigree_tree.Node_1_Id);
					node_list_opt.CheckOfExistenceAndInsert(_node);
					continue;
				}

				var ss_nodes = NodeList.selectTheseNodes(ss.MyTree.GetAll());
				ss_nodes = ss_nodes.Sort();
				foreach(var Child_node in ss_nodes.Read()){
					if(Child_node.MyTree.GetType().Name == nameof(PedigreeTree)){
						var _node = new Node();
						var Child_node_pedigree_tree = (PedigreeTree)Child_node.MyTree;
						_node.Id = int.Parse(Child_node_pedigree_tree.Node_1_Id);
						node_list_opt.CheckOfExistenceAndInsert(_node);
					}else if(Child_node.MyTree.GetType().Name == nameof(TransitionTree)){
						var Child_node_transition_tree = (TransitionTree)Child_node.MyTree;

						if (Child_node_transition_tree.Node_2.Alias == "7"){
							node_list_opt.CheckOfExistenceAndInsert(Child_node_transition_tree.Node_2);
						}else{
							continue;
						}							
					}else{
						// Nodes of any other tree type go in through Insert, so repeats remain.
						node_list_opt.Insert(Child_node);
					}
				}
			}
			foreach(var result_node in node_list_opt.Read()){
				yield return result_node;
			}
		}
		#endregion

		#region SkillData
		/// <summary>
		/// Column 1 of each matching pronounce row is taken as a skill id, which is then loaded and
		/// cast to SkillData; the cast throws InvalidCastException if that id loads some other
		/// type.
		/// </summary>
		public SkillDataList getSkillDatas()
		{
			var sorttestdata_num = 1;
		
			SqliteQueryStringLibrary libra = new SqliteQueryStringLibrary();
			var skill_ids = new StringList();
			foreach(var value in libra.GetIdenticalNumber(PronounceTable.TABLE_NAME, ColumnNames.PronounceTable.TYPE_ID, PronounceTable.TYPE_ID.ToString(), ColumnNames.PronounceTable.Node_Id, this.Id.ToString()))
			{
				var str_list = value.convertToList(sorttestdata_num);
				skill_ids.Self.Add(str_list.Self[0]);
			}

			var skill_datalist = new SkillDataList();
			foreach(var skill_id in skill_ids.Self){
				var skill_data = (SkillData)Node.SelectForId(int.Parse(skill_id));
				skill_datalist.Insert(skill_data);
			}
			return skill_datalist;
		}
		#endregion


		#region その他
		/// <summary>
		/// Short-circuits: checks the group tables first, then pedigree, then transition.
		/// </summary>
		public bool checkHaveAnyTree(){
			if(this.checkHaveAGroupTree() ||
				this.checkHaveAPedigreeTree() ||
				this.checkHaveATransitionTree() )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True at the first table for which getLikeTreeOpt finds a row; an empty collection gives
		/// false.
		/// </summary>
		public bool checkHaveATree(ReadOnlyCollection<string> Table){
			foreach(var table in Table)
			{
				var tree = this.getLikeTreeOpt(table);
				if(!tree.Some){
					continue;
				}
				return true;
			}
			return false;
		}

		public bool checkHaveAGroupTree(){
			return this.checkHaveATree(GroupTree.TreeTable);
		}
		
		public bool checkHaveAPedigreeTree(){
			return this.checkHaveATree(PedigreeTree.TreeTable);
		}

		public bool checkHaveATransitionTree(){
			return this.checkHaveATree(TransitionTree.TreeTable);
		}
		#endregion

		#endregion
	}
}
