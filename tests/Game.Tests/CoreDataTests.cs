/*
 * Checks data routines that run without the game fixture: Blendoku level text in both directions,
 * typed values stored through HPrefs, and SplitReward on reward strings. The class still sits in
 * the "Game" collection, so its HPrefs writes never overlap the other tests in that collection.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Puzzle level text, typed prefs and reward strings.
/// </summary>
[Collection("Game")]
public class CoreDataTests
{
    [Fact]
    public void BlendokuLevelTextReadsAndWritesBack()
    {
        // The first field is the type (2) and the second the item size (5). Then come
        // ';'-separated cells of index, x, y, cloneIndex, color and defaultShow. The second cell's
        // final 0 reads as defaultShow false.
        string text = "2|5|0,1,2,-1,FF0000,1;1,3,4,0,00FF00,0";
        Blendoku.LevelData data = Blendoku.LevelData.ParseData(text);
        Assert.Equal(2, data.getType());
        Assert.Equal(5, data.getItemSize());
        Assert.Equal(2, data.getLevelList().Count);
        Blendoku.Level cell = data.getLevelList()[1];
        Assert.Equal((1, 3, 4, 0, "00FF00", false), (cell.index, cell.x, cell.y, cell.cloneIndex, cell.color, cell.defaultShow));
        Assert.Equal(text, Blendoku.LevelData.SerializeData(data));
    }

    [Fact]
    public void MalformedBlendokuLevelTextIsRejected()
    {
        // Text with no cell part, or a cell with only three fields, throws
        // IndexOutOfRangeException. A non-numeric y throws FormatException.
        Assert.Throws<IndexOutOfRangeException>(() => Blendoku.LevelData.ParseData("2|5"));
        Assert.Throws<FormatException>(() => Blendoku.LevelData.ParseData("2|5|0,1,x,-1,FF0000,1"));
        Assert.Throws<IndexOutOfRangeException>(() => Blendoku.LevelData.ParseData("2|5|0,1,2"));
    }

    /// <summary>
    /// This class checks that a stored object keeps both a scalar and a list.
    /// </summary>
    class Saved
    {
        public int count;
        public List<string> names;
    }

    [Fact]
    public void TypedPrefsKeepTheirValues()
    {
        HPrefs.SetValue("test_int", 42);
        HPrefs.SetValue("test_bool", true);
        HPrefs.SetValue("test_string", "hello");
        HPrefs.SetValue("test_class", new Saved { count = 3, names = new List<string> { "a", "b" } });

        Assert.Equal(42, HPrefs.GetValue<int>("test_int"));
        Assert.True(HPrefs.GetValue<bool>("test_bool"));
        Assert.Equal("hello", HPrefs.GetValue<string>("test_string"));
        Saved saved = HPrefs.GetValue<Saved>("test_class");
        Assert.Equal(3, saved.count);
        Assert.Equal(new[] { "a", "b" }, saved.names);
        // An absent key gives null for a class type. It gives the supplied default when one is
        // passed.
        Assert.Null(HPrefs.GetValue<Saved>("test_absent"));
        Assert.Equal(7, HPrefs.GetValue("test_absent", 7));
    }

    [Fact]
    public void ALongPrefKeepsItsValue()
    {
        // This value is beyond the int range, so the read must return it whole.
        HPrefs.SetValue("test_long", 1700000000123L);

        Assert.Equal(1700000000123L, HPrefs.GetValue<long>("test_long"));
    }

    [Theory]
    [InlineData("coin_50", true, "coin", 50)]
    [InlineData("halfOff", true, "halfOff", -1)]
    [InlineData("123", false, "unKnown", -1)]
    public void RewardStringsSplitIntoTypeAndValue(string reward, bool valid, string type, int value)
    {
        string strType;
        int parsed;
        // "coin_50" splits into coin and 50. "halfOff" is valid with value -1 because it has no
        // number. "123" is invalid, with type unKnown and value -1.
        Assert.Equal(valid, reward.SplitReward(out strType, out parsed));
        Assert.Equal(type, strType);
        Assert.Equal(value, parsed);
    }
}
