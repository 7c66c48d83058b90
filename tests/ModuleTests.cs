/*
 * Checks Module's helpers for comma-separated lists, which take and return plain strings. Item
 * positions are 1-based, and reading past the end gives an empty string. One Module instance is
 * shared by every assert.
 */
using Xunit;

public class ModuleTests
{
    readonly Module mdl = new Module();

    [Fact]
    public void ItemsAreReadCountedAddedAndCut()
    {
        // Position 2 is the second item; position 5 of three items gives "".
        Assert.Equal("20", mdl.GetItemPos("10,20,30", 2));
        Assert.Equal("", mdl.GetItemPos("10,20,30", 5));
        Assert.Equal(3, mdl.GetItemCount("10,20,30"));
        Assert.Equal("1", mdl.AddItem("", "1"));
        Assert.Equal("1,2", mdl.AddItem("1", "2"));
        // Inserting at 2 puts the new item before the current second one; a position past the end
        // appends it.
        Assert.Equal("1,9,2,3", mdl.AddItem("1,2,3", "9", 2));
        Assert.Equal("1,2,3,9", mdl.AddItem("1,2,3", "9", 7));
        // One number removes that position; two remove positions 2 through 4 inclusive; a string
        // removes every equal item.
        Assert.Equal("1,3", mdl.CutText("1,2,3", 2));
        Assert.Equal("1,5", mdl.CutText("1,2,3,4,5", 2, 4));
        Assert.Equal("1,3,1", mdl.CutText("1,2,3,1,2", "2"));
        Assert.Equal(2, mdl.CheckItem("b", "a,b,c"));
        Assert.Equal(-1, mdl.CheckItem("z", "a,b,c"));
        Assert.Equal("5,4", mdl.CreateSequensialNumber(5, 4));
    }

    [Fact]
    public void SwapReplacesTheFirstMatchAndDropsTheOthers()
    {
        // The first "2" becomes "x" and the later "2" is removed; an empty list stays empty.
        Assert.Equal("1,x,3", mdl.SwapItem("1,2,3,2", "2", "x"));
        Assert.Equal("", mdl.SwapItem("", "2", "x"));
    }

    [Fact]
    public void SortOrdersNumbersAndCarriesTheCompanionList()
    {
        Assert.Equal("1,2,3,4", mdl.SortItem("3,1,4,2", false));
        Assert.Equal("4,3,2,1", mdl.SortItem("3,1,4,2", true));
        string names = "c,a,d,b";
        // The names move with their numbers: 4 carries d, 3 carries c, so descending order gives
        // "d,c,b,a".
        Assert.Equal("4,3,2,1", mdl.SortItem("3,1,4,2", true, ref names));
        Assert.Equal("d,c,b,a", names);
    }

    [Fact]
    public void GreatestAndSmallestGiveTheirPosition()
    {
        int idx = 0;
        // The index out-parameter is 1-based: 9 is at position 2, and 2 is at position 3.
        Assert.Equal(9, mdl.FindGreatest("4,9,2", ref idx));
        Assert.Equal(2, idx);
        Assert.Equal(2, mdl.FindSmallest("4,9,2", ref idx));
        Assert.Equal(3, idx);
        Assert.Equal(9, mdl.FindGreatest("4,9,2"));
        Assert.Equal(2, mdl.FindSmallest("4,9,2"));
    }

    [Fact]
    public void ShuffleKeepsTheSameItems()
    {
        string mixed = mdl.RandomItemInString("1,2,3,4,5,6,7,8");
        // Sorting the shuffled list gives back the original, so the shuffle neither lost nor
        // repeated an item.
        Assert.Equal("1,2,3,4,5,6,7,8", mdl.SortItem(mixed, false));
    }
}
