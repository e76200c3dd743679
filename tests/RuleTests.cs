/*
 * Checks rules that need no loaded theme: Context parsing, equality and hashing, the count-line
 * format of ThemeData, PrettyAssetName, and the text form of ResManAsset.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace ResourceMan.Tests
{
	public class RuleTests
	{
		[Fact]
		public void ContextListsThemesInOrderAndComparesByName()
		{
			Context context = new Context("base.winter");
			Assert.Equal(2, context.count);
			Assert.Equal("base", context[0]);
			Assert.Equal("winter", context[1]);
			Assert.Equal("base.winter", context.ToString());
			Assert.True(context.Equals(new Context("base.winter")));
			Assert.Equal(new Context("base.winter").GetHashCode(), context.GetHashCode());
			// Order matters: winter.base is a different context.
			Assert.False(context.Equals((object)new Context("winter.base")));
			Assert.True(Context.IsNullOrEmpty(null));
			Assert.False(Context.IsNullOrEmpty(context));
			// A space after the dot throws.
			Assert.Throws<Exception>(() => new Context("base. winter"));
		}

		[Fact]
		public void ContextRebuildsItsHashAfterTheSerializerFillsIt()
		{
			// the serializer fills the fields without running a constructor
			Context context = (Context)RuntimeHelpers.GetUninitializedObject(typeof(Context));
			// Only the two serialized fields are set, so OnAfterDeserialize must rebuild the hash
			// to match a constructed context.
			typeof(Context).GetField("themeOrder", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(context, new List<string> { "base", "winter" });
			typeof(Context).GetField("toString", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(context, "base.winter");
			context.OnAfterDeserialize();
			Assert.Equal(new Context("base.winter"), context);
			Assert.Equal(new Context("base.winter").GetHashCode(), context.GetHashCode());
		}

		[Fact]
		public void ThemeDataReadsPathsAfterTheCountLineAndRefusesABadOne()
		{
			ThemeData data = new ThemeData();
			// The first line is the count and the paths follow. The trailing newline adds no
			// entry, and a count that is not a number throws.
			data.LoadFromString("2\nui/star.prefab\ntext/hello.txt\n");
			Assert.Equal(new[] { "ui/star.prefab", "text/hello.txt" }, data.files);
			Assert.Throws<FormatException>(() => new ThemeData().LoadFromString("two\ntext/hello.txt"));
		}

		[Fact]
		public void PrettyAssetNameKeepsTheFileNameWithoutExtension()
		{
			Assert.Equal("star", ResMan.PrettyAssetName("ui/icons/star.prefab"));
			// Only the last segment loses its extension, so the dot in a.b is ignored.
			Assert.Equal("file", ResMan.PrettyAssetName("a.b/file"));
		}

		[Fact]
		public void ResManAssetPrintsItsFiltersAndNothingForNullThemes()
		{
			ResManAsset asset = new ResManAsset("ui/", includeThemes: new[] { "base", "winter" });
			// Suffix defaults to .prefab, and unset filters print empty.
			Assert.Equal("{prefix: ui/ suffix: .prefab contains:  includeThemes: base, winter excludeThemes: }", asset.ToString());
		}
	}
}
