/*
 * A three-component float vector with arithmetic, dot and cross products, length and
 * normalization, plus a converter that lets a property browser expand it and show it as
 * comma-separated text. The operators and the product methods return new instances, while Set,
 * Push, UnitLength and the property setters change the vertex in place.
 */
using System;
using System.ComponentModel;

namespace BoxInfo
{
	[TypeConverterAttribute(typeof(VertexConverter))]
	public class CVertex
	{
		protected float x = 0f;
		protected float y = 0f;
		protected float z = 0f;

		public CVertex() { }
		public CVertex(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public void Set(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public void Push(float x, float y, float z)
		{
			// Adds component by component in place, so (1,2,3) pushed by (1,0,-1) becomes (2,2,2).
			this.x += x;
			this.y += y;
			this.z += z;
		}
		public override string ToString()
		{
			return "(" + x + ", "
				+ y + ", "
				+ z + ")";
		}
		public float X
		{
			get { return x; }
			set { x = value; }
		}
		public float Y
		{
			get { return y; }
			set { y = value; }
		}
		public float Z
		{
			get { return z; }
			set { z = value; }
		}
		//演算子のオーバーロード
		public static CVertex operator +(CVertex lhs, CVertex rhs) { return new CVertex(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z); }
		public static CVertex operator -(CVertex lhs, CVertex rhs) { return new CVertex(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z); }
		/// <summary>
		/// Multiplies component by component rather than taking a dot or cross product, so
		/// (1,2,3)*(2,2,2) gives (2,4,6).
		/// </summary>
		public static CVertex operator *(CVertex lhs, CVertex rhs) { return new CVertex(lhs.x * rhs.x, lhs.y * rhs.y, lhs.z * rhs.z); }
		public static CVertex operator *(CVertex lhs, float rhs) { return new CVertex(lhs.x * rhs, lhs.y * rhs, lhs.z * rhs); }
		public static CVertex operator /(CVertex lhs, float rhs) { return new CVertex(lhs.x / rhs, lhs.y / rhs, lhs.z / rhs); }

		 
		// スカラー積
		public float ScalarProduct(CVertex rhs)
		{
			return x * rhs.x + y * rhs.y + z * rhs.z;
		}
		// ベクトル積
		public CVertex VectorProduct(CVertex rhs)
		{
			// Cross product, so (1,0,0) crossed with (0,1,0) gives (0,0,1).
			return new CVertex(
				y * rhs.z - z * rhs.y,
				z * rhs.x - x * rhs.z,
				x * rhs.y - y * rhs.x);
		}

		/// <summary>
		/// 長さを返却する。
		/// </summary>
		/// <returns>長さ</returns>
		public double Magnitude()
		{
			return Math.Sqrt(x * x + y * y + z * z);
		}
		/// <summary>
		/// 長さ１にする。
		/// </summary>
		public void UnitLength()
		{
			// On a zero vector m is 0, so each component becomes NaN through float division.
			float n = x * x + y * y + z * z;
			float m = (float)Math.Sqrt(n);
			x = x / m;
			y = y / m;
			z = z / m;
		}

		/// <summary>
		/// 変数を配列に変換する
		/// </summary>
		/// <param name="rhs"></param>
		public static implicit operator float[](CVertex rhs)
		{
			// Builds a fresh array each time, so writing into it leaves the vertex unchanged.
			float[] v = new float[] { rhs.x, rhs.y, rhs.z };
			return v;
		}

	}

	// CVertexのTypeConverter
	// 新規でクラスを定義して、ExpandableObjectConverterクラスを継承させる
	class VertexConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(String) && value is CVertex)
			{
				CVertex t = (CVertex)value;
				// Gives x,y,z without parentheses or spaces, unlike ToString. Other target types
				// fall back to the base converter.
				return "" + t.X + "," + t.Y + "," + t.Z;
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
