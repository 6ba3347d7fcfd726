/*
 * Checks BoundsUtil, which splits a rectangle into the regions of a layout and maps layout names
 * to BoundsType.
 */
using System.Linq;
using System.Windows;
using SecondScreenLibrary;
using Xunit;

public class SecondScreenLibraryTests
{
    private static readonly Rect Area = new Rect(100, 40, 1200, 800);

    private static Rect[] Regions(BoundsType type) => BoundsUtil.Calculate(type, Area).ToArray();

    [Fact]
    public void BoundsUtil_SplitsTheAreaIntoTheRegionsOfEachLayout()
    {
        Assert.Empty(Regions(BoundsType.None));
        Assert.Equal(new[] { Area }, Regions(BoundsType.Single));
        // Dual halves the 1200 width into two 600-wide columns, each keeping the area's left and
        // top offsets.
        Assert.Equal(new[] { new Rect(100, 40, 600, 800), new Rect(700, 40, 600, 800) }, Regions(BoundsType.Dual));
        Assert.Equal(new[] { new Rect(100, 40, 400, 800), new Rect(500, 40, 400, 800), new Rect(900, 40, 400, 800) }, Regions(BoundsType.Triple));
        // Quad halves both sides, giving 600 by 400 cells ordered left to right, then top to
        // bottom.
        Assert.Equal(new[] { new Rect(100, 40, 600, 400), new Rect(700, 40, 600, 400), new Rect(100, 440, 600, 400), new Rect(700, 440, 600, 400) },
            Regions(BoundsType.Quad));
        // Penta puts a full-height left half beside a 2 by 2 grid of 300 by 400 cells in the right
        // half.
        Assert.Equal(new[] { new Rect(100, 40, 600, 800), new Rect(700, 40, 300, 400), new Rect(1000, 40, 300, 400), new Rect(700, 440, 300, 400), new Rect(1000, 440, 300, 400) },
            Regions(BoundsType.Penta));
    }

    [Fact]
    public void BoundsUtil_KnowsALayoutByNameAndCountsItsRegions()
    {
        Assert.Equal(BoundsType.Quad, BoundsUtil.GetType("Quad"));
        Assert.Equal(4, BoundsUtil.GetCount(BoundsUtil.GetType("Quad")));
        // An unknown name, a numeric string and null all map to None, whose region count is 0.
        Assert.Equal(BoundsType.None, BoundsUtil.GetType("Hexa"));
        Assert.Equal(BoundsType.None, BoundsUtil.GetType("7"));
        Assert.Equal(0, BoundsUtil.GetCount(BoundsUtil.GetType(null)));
    }
}
