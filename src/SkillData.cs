/*
 * SkillData is a BaseData record with a cost and an effect text, filled by setData when loaded by
 * id. SkillDataList holds such records in insertion order with id-based lookup; Node.getSkillDatas
 * fills one.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace Raldelio
{
	public class SkillData : BaseData
	{
		public const string TYPE_CODE = "SKILL";

		public int Cost { get; set; } = default;
		public string Effect { get; set; } = default;

		public SkillData() {}

		public static SkillData CreateForId(string id)
		{
			// "-1" and "0" return null without a query; any other id is parsed, and int.Parse
			// throws on a non-numeric one.
			if ( id == "-1" || id == "0" ) return default( SkillData );//-1、0になったとき
			return ( SkillData )SkillData.SelectForId(int.Parse(id));
		}

		protected override void setData(RowReader rr)
		{
			base.setData(rr);
			// Cost goes through Int(); Effect is stored as read.
			this.Cost = rr[Database.COLUMN_COST].Int();
			this.Effect = rr[Database.COLUMN_EFFECT];
		}
	}

	public class SkillDataList
	{
		public List<SkillData> Self { get; } = new List<SkillData>();
		public int Count { get { return this.Self.Count; } }
		public SkillData First { get { return this.Self[ 0 ]; } }

		/// <summary>
		/// Selfを順に列挙するIEnumerableを返します.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<SkillData> Read()
		{
			foreach ( var skill_data in this.Self )
			{
				yield return skill_data;
			}
		}

		public SkillData Index( int num )
		{
			return this.Self[ num ];
		}

		/// <summary>
		/// New list, same SkillData objects.
		/// </summary>
		public SkillDataList Clone()
		{
			var skill_data_list = new SkillDataList();
			foreach ( var skill_data in this.Self )
			{
				skill_data_list.Insert( skill_data );
			}
			return skill_data_list;
		}

		public void Clear()
		{
			this.Self.Clear();
		}

		/// <summary>
		/// Adds without checking; CheckOfExistence compares Id only.
		/// </summary>
		public void Insert(SkillData skill_data)
		{
			this.Self.Add(skill_data);
		}

		/// <summary>
		/// 指定した index にオブジェクトを挿入します.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="skill_data"></param>
		public void Insert(int index, SkillData skill_data)
		{
			this.Self.Insert(index, skill_data);
		}

		// 先頭にオブジェクトを挿入します.
		public void Unshift(SkillData skill_data)
		{
			this.Insert(0, skill_data);
		}

		public void Remove(SkillData skill_data)
		{
			this.Self.Remove(skill_data);
		}

		public bool CheckOfExistence(SkillData skill_data)
		{
			foreach (var target_skill_data in this.Self)
			{
				if (target_skill_data.Id == skill_data.Id)
				{
					return true;
				}
			}
			return false;
		}
	}
}
