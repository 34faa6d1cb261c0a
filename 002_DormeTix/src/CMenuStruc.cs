/*
 * Plain record for one menu entry; the constructor sets only level, key and name, leaving rights
 * at zero and Handle unset.
 */
using System;

namespace DormeTix
{
	public class CMenuStruc
	{
		public int Level;
		public string Key;
		public string Name;
		public byte rights = 0;
		public IntPtr Handle;

		public CMenuStruc(int iLevel, string sKey, string sName)
		{
			Level = iLevel;
			Key = sKey;
			Name = sName;
		}
	}
}
