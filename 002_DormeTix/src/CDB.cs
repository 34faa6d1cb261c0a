/*
 * Turns values read from DataRow fields into typed values, with DBNull giving a default, and moves
 * images between Image objects, files and byte-array fields. The FilterTable overloads look up
 * rows through DataTable.Select, and Fix doubles single quotes for SQL text. The casts unbox, so
 * the boxed value must be of exactly that type or an InvalidCastException follows.
 */
using System;
using System.Data;
using System.Drawing;

namespace DormeTix
{
	/// <summary>
	/// Summary description for CDB.
	/// </summary>
	public class CDB
	{
		public CDB()
		{
		}
		/// <summary>
		/// An int or a short gives its value; any other boxed type, such as long or byte, gives 0
		/// rather than throwing.
		/// </summary>
		public static int FldToInt(object fld)
		{
			int i=0;
			if (fld==System.DBNull.Value)
				return 0;
			else
			{
				try{i=(int)fld ;return i;}catch{}
				try{i=(short)fld ;return i;}catch{}
				return 0;
			}
		}
		public static Int16 FldToInt16(object fld)
		{
			if (fld==System.DBNull.Value)
				return 0;
			else
				return (Int16)fld;
		}
		public static Int32 FldToInt32(object fld)
		{
			if (fld==System.DBNull.Value)
				return 0;
			else
				return (Int32)fld;
		}
		public static Int64 FldToInt64(object fld)
		{
			if (fld==System.DBNull.Value)
				return 0;
			else
				return (Int64)fld;
		}

		public static double FldToDbl(object fld)
		{
			if (fld==System.DBNull.Value)
				return 0;
			else
				return (double)fld;
		}
		public static byte FldToByte(object fld)
		{
			if (fld==System.DBNull.Value)
				return 0;
			else
				return (byte)fld;
		}
		public static bool FldToBool(object fld)
		{
			if (fld==System.DBNull.Value)
				return false;
			else
				return (bool)fld;
		}
		public static DateTime FldToDateTime(object fld)
		{
			// A null field gives the current time; the overload below lets a caller tell a missing
			// value from a real one, and leaves dt unchanged when the field is null.
			if (fld==System.DBNull.Value)
				return DateTime.Now;
			else
				return (DateTime)fld;
		}
		public static bool FldToDateTime(object fld,ref DateTime dt)
		{
			if (fld==System.DBNull.Value)
				return false;
			else
			{
				dt=(DateTime)fld;
				return true;
			}
		}

		/// <summary>
		/// Search a DataTable and Return a field in the find row
		/// </summary>
		/// <param name="table">a DataTable to search</param>
		/// <param name="select">a select statement</param>
		/// <param name="fieldReturn">field name in the table to return</param>
		/// <returns>return string , if not found return ""</returns>
		public static string FilterTable(DataTable table,string select,string fieldReturn)
		{
			DataRow[] rows;		

			rows=table.Select(select);

			if (rows.Length>0)
				return rows[0][fieldReturn].ToString();
			else
				return "";
		}
		/// <summary>
		/// Found separates a row whose field is empty from no matching row, since both return "".
		/// </summary>
		public static string FilterTable(DataTable table,string select,string fieldReturn,out bool Found)
		{
			DataRow[] rows;		

			rows=table.Select(select);

			if (rows.Length>0)
			{
				Found=true;
				return rows[0][fieldReturn].ToString();
			}
			else
			{
				Found=false;
				return "";
			}
		}
		public static bool FilterTable(DataTable table,string select)
		{
			DataRow[] rows;		

			rows=table.Select(select);

			if (rows.Length>0)
				return true;
			else
				return false;
		}
		public static bool FldToImage(object fld,out Image image)
		{
			try
			{
				// The field must hold a byte array; DBNull or any other type fails here, and the
				// method returns false with a null image.
				byte[] b=(byte[])fld;
				// The stream is not closed, because GDI+ needs the stream of Image.FromStream open
				// for as long as the image is used.
				System.IO.MemoryStream st=new System.IO.MemoryStream(b);
				image=System.Drawing.Image.FromStream(st);
				return true;
			}
			catch
			{
				image=null;
				return false;
			}
		}
		public static bool ImageFileToFld(string imageFile,DataRow dr,string fldName)
		{
			try
			{
				System.IO.FileStream MyFileStream = new System.IO.FileStream(imageFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				Byte[] ImageBytes= new Byte[MyFileStream.Length];
				MyFileStream.Read(ImageBytes,0,(int)MyFileStream.Length);
				MyFileStream.Close();
				dr[fldName]=ImageBytes;
				return true;
			}
			catch
			{
				return false; 
			}
		}
		public static bool ImageToFld(Image image,DataRow dr,string fldName)
		{
			try
			{
				// First read picture to memorystream;
				System.IO.MemoryStream MyMemoryStream = new System.IO.MemoryStream();
				// Saving in RawFormat keeps the image's own format. An image made in memory has no
				// encoder for its format, so it is saved as PNG.
				if (image.RawFormat.Guid==System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid)
					image.Save(MyMemoryStream,System.Drawing.Imaging.ImageFormat.Png);
				else
					image.Save(MyMemoryStream,image.RawFormat);
				dr[fldName]=MyMemoryStream.ToArray();
				return true;
			}
			catch
			{
				return false; 
			}
		}
		public static string Fix(string str)
		{
			// Example: "O'Hara" becomes "O''Hara", so it can sit inside a quoted SQL literal.
			return str.Replace("'","''");
		}
	}
}
