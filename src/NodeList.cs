/*
 * Wraps a List<Node> kept in insertion order. Insert and Add accept repeats, while
 * CheckOfExistenceAndInsert and CheckOfExistenceAndTree keep one node per Id.
 * CheckOfExistenceAndTree also moves a later duplicate's tree onto the kept node, which is how
 * selectTheseNodes builds its list. Sort returns a new list ordered by SortStr.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Raldelio
{
	public class NodeList
	{
		#region メンバプロパティ
		public List<Node> Self { get; } = new List<Node>();
		public int Count { get { return this.Self.Count; } }
		/// <summary>
		/// Throws ArgumentOutOfRangeException when the list is empty.
		/// </summary>
		public Node First { get { return this.Self[ 0 ]; } }
		#region 列挙
		//2020/12/24
		/// <summary>
		/// Selfを順に列挙するIEnumerableを返します.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<Node> Read()
		{
			foreach ( var node in this.Self )
			{
				yield return node;
			}
		}
		#endregion
		#endregion

		#region メンバメソッド
		public Node Index( int num )
				{
					return this.Self[ num ];
				}
		/// <summary>
		/// 複製したNodeListを返す.
		/// </summary>
		/// <returns></returns>
		public NodeList Clone()
		{
			// Copies the list, not the nodes: both lists hold the same Node objects.
			var node_list = new NodeList();
			foreach ( var node in this.Self )
			{
				node_list.Insert( node );
			}
			return node_list;
		}

		public void Clear()
		{	
			this.Self.Clear();
		}
		public void Add(Node node)
		{
			this.Self.Add(node);
		} 

		public void Insert(Node node)
		{
			this.Self.Add(node);
		}

		/// <summary>
		/// 指定した index にオブジェクトを挿入します.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="node"></param>
		public void Insert(int index, Node node)
		{
			this.Self.Insert(index, node);
		}

		// 先頭にオブジェクトを挿入します.
		public void Unshift(Node node)
		{
			this.Insert(0,node);
		}

		public void Remove(Node node)
		{
			this.Self.Remove(node);
		}

		public bool CheckOfExistence(Node node)
		{
			foreach (var target_node in this.Self)
			{
				if (target_node.Id == node.Id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 同じIdのnodeが無ければ挿入してtrue、あればfalseを返す.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public bool CheckOfExistenceAndInsert(Node node)
		{
			if (this.CheckOfExistence(node)) return false;
			this.Insert(node);
			return true;
		}

		public bool CheckOfExistenceAndTree(Node node)
		{
			foreach (Node node_in_nodelist in this.Read())
			{
				if(node_in_nodelist.Id == node.Id)
				{
					// The first node with this Id stays in place and takes the newcomer's MyTree
					// unless that is null; the node inside the list is changed, and false is
					// returned.
					if(node.MyTree != null)
					{
						node_in_nodelist.setMyTree(node.MyTree);
					}
					return false;
				}
			}
			this.Insert(node);
			return true;
		}

		/// <summary>
		/// SortStr の順に並べた NodeList を返す.
		/// </summary>
		/// <returns></returns>
		public NodeList Sort()
		{
			var node_list = new NodeList();
			// Ordinal comparison by character code: "B" sorts before "a", a null SortStr sorts
			// first, and OrderBy keeps equal keys in their original order.
			foreach ( var node in this.Self.OrderBy( node => node.SortStr, StringComparer.Ordinal ) )
			{
				node_list.Insert( node );
			}
			return node_list;
		}

		/// <summary>
		/// nodes を同じIdは一度だけ並べた NodeList を返す. 同じIdが後から来れば木だけを移す.
		/// </summary>
		/// <returns></returns>
		public static NodeList selectTheseNodes( IEnumerable<Node> nodes )
		{
			var node_list = new NodeList();
			foreach ( var node in nodes )
			{
				node_list.CheckOfExistenceAndTree( node );
			}
			return node_list;
		}
		#endregion
	}
}
