// Stand-in for the OLE DB provider's parameter list, what OleDbCommand.Parameters returns.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.OleDb
{
	/// <summary>
	/// Holds the parameters in a list in adding order; by-name lookups match the name exactly and
	/// use index -1 when none matches.
	/// </summary>
	public class OleDbParameterCollection : DbParameterCollection
	{
		private List<OleDbParameter> items = new List<OleDbParameter>();

		public OleDbParameter Add(OleDbParameter value)
		{
			items.Add(value);
			return value;
		}
		/// <summary>
		/// Adds without any check, so null goes in; the .NET OleDbParameterCollection throws
		/// ArgumentNullException for null.
		/// </summary>
		public override int Add(object value)
		{
			items.Add((OleDbParameter)value);
			return items.Count - 1;
		}
		public override void AddRange(Array values)
		{
			foreach (object value in values)
				Add(value);
		}
		public override int Count
		{
			get { return items.Count; }
		}
		public override object SyncRoot
		{
			get { return ((ICollection)items).SyncRoot; }
		}
		public override bool IsFixedSize
		{
			get { return false; }
		}
		public override bool IsReadOnly
		{
			get { return false; }
		}
		public override bool IsSynchronized
		{
			get { return false; }
		}
		public override void Clear()
		{
			items.Clear();
		}
		public override bool Contains(object value)
		{
			return items.Contains((OleDbParameter)value);
		}
		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}
		public override void CopyTo(Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}
		public override IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
		public override int IndexOf(object value)
		{
			return items.IndexOf((OleDbParameter)value);
		}
		public override int IndexOf(string parameterName)
		{
			return items.FindIndex(p => p.ParameterName == parameterName);
		}
		public override void Insert(int index, object value)
		{
			items.Insert(index, (OleDbParameter)value);
		}
		public override void Remove(object value)
		{
			items.Remove((OleDbParameter)value);
		}
		public override void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}
		public override void RemoveAt(string parameterName)
		{
			RemoveAt(IndexOf(parameterName));
		}
		protected override DbParameter GetParameter(int index)
		{
			return items[index];
		}
		protected override DbParameter GetParameter(string parameterName)
		{
			return items[IndexOf(parameterName)];
		}
		protected override void SetParameter(int index, DbParameter value)
		{
			items[index] = (OleDbParameter)value;
		}
		protected override void SetParameter(string parameterName, DbParameter value)
		{
			items[IndexOf(parameterName)] = (OleDbParameter)value;
		}
	}
}
