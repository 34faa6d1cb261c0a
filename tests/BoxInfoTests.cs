/*
 * Checks CVertex arithmetic and conversions, and how CBoxInfo shows its vertex properties in a
 * PropertyGrid through categories, descriptions and an expandable type converter.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BoxInfo;
using Xunit;

namespace Tests
{
	public class BoxInfoTests
	{
		[Fact]
		public void VertexArithmetic()
		{
			CVertex a = new CVertex(1, 2, 3);
			CVertex b = new CVertex(4, 5, 6);
			Assert.Equal("(5, 7, 9)", (a + b).ToString());
			Assert.Equal("(-3, -3, -3)", (a - b).ToString());
			// Two vertices multiply per component: (1*4, 2*5, 3*6).
			Assert.Equal("(4, 10, 18)", (a * b).ToString());
			Assert.Equal("(2, 4, 6)", (a * 2f).ToString());
			Assert.Equal("(0.5, 1, 1.5)", (a / 2f).ToString());
			// 1*4 + 2*5 + 3*6 = 32.
			Assert.Equal(32f, a.ScalarProduct(b));
			Assert.Equal("(0, 0, 1)", new CVertex(1, 0, 0).VectorProduct(new CVertex(0, 1, 0)).ToString());
			// Cross product: (2*6 - 3*5, 3*4 - 1*6, 1*5 - 2*4) = (-3, 6, -3).
			Assert.Equal("(-3, 6, -3)", a.VectorProduct(b).ToString());

			CVertex v = new CVertex();
			v.Set(3, 0, 4);
			// Push adds to each component, as the last check shows, so pushing zeros keeps (3, 0,
			// 4), whose length is 5.
			v.Push(0, 0, 0);
			Assert.Equal(5.0, v.Magnitude(), 6);
			v.UnitLength();
			Assert.Equal(1.0, v.Magnitude(), 6);
			// Scaled to length 1, X becomes 3/5.
			Assert.Equal(0.6f, v.X, 5);
			v.Set(1, 1, 1);
			v.Push(1, 2, 3);
			Assert.Equal("(2, 3, 4)", v.ToString());
		}

		[Fact]
		public void FloatArrayIsACopy()
		{
			CVertex v = new CVertex(1, 2, 3);
			float[] f = v;
			Assert.Equal(new float[] { 1, 2, 3 }, f);
			f[0] = 9;
			Assert.Equal(1f, v.X);
		}

		[Fact]
		public void PropertyGridShowsVerticesAsTextAndExpands()
		{
			CBoxInfo info = new CBoxInfo();
			info.Box = new CVertex(1, 2, 3);
			PropertyDescriptor box = TypeDescriptor.GetProperties(info)["Box"];
			Assert.Equal("Apperance", box.Category);
			Assert.Equal("The box size.", box.Description);
			Assert.Equal("Layout", TypeDescriptor.GetProperties(info)["Point1"].Category);
			Assert.Equal("Data", TypeDescriptor.GetProperties(info)["SetName"].Category);

			TypeConverter converter = box.Converter;
			// The converter joins the components with commas and no spaces or brackets, unlike
			// ToString.
			Assert.Equal("1,2,3", converter.ConvertToString(info.Box));
			Assert.True(converter.GetPropertiesSupported());
			PropertyDescriptorCollection parts = converter.GetProperties(info.Box);
			Assert.NotNull(parts["X"]);
			Assert.NotNull(parts["Y"]);
			parts["Z"].SetValue(info.Box, 7f);
			Assert.Equal(7f, info.Box.Z);

			using (PropertyGrid grid = new PropertyGrid())
			{
				grid.SelectedObject = info;
				Assert.Same(info, grid.SelectedObject);
			}
		}
	}
}
