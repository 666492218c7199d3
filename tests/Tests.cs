/*
 * Tests three helpers as the game calls them: triangulating a point outline into index triples,
 * parsing slash-separated integers, and choosing a language text array while setting the static
 * English flag, which is why test parallelization is turned off.
 */
using System.Collections.Generic;
using PrinoDex.Utilities;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The first commit's own helpers, called as the game calls them.
/// </summary>
public class HelperTests
{
    [Fact]
    public void TriangulateSplitsASquareIntoTwoTrianglesAndGivesNoneForFewerThanThreePoints()
    {
        Vector3[] square = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) };
        int[] triangles = Triangulate.Edge(square);
        Assert.Equal(6, triangles.Length);
        // Four vertices and six indices mean two triangles that together use every corner; the set
        // ignores winding order.
        Assert.Equal(new[] { 0, 1, 2, 3 }, new SortedSet<int>(triangles));
        Assert.Empty(Triangulate.Edge(new[] { Vector3.zero, Vector3.one }));
    }

    [Fact]
    public void MakeListParsesSlashSeparatedNumbersAndEmptyText()
    {
        // The parsed order is kept as written, not sorted.
        Assert.Equal(new List<int> { 3, 1, 2 }, UnityHelper.MakeList("3/1/2"));
        Assert.Empty(UnityHelper.MakeList(string.Empty));
    }

    [Fact]
    public void GetTextDataGivesChineseForZhAndEnglishOtherwise()
    {
        Assert.Same(LanguageData.ChineseDataArray, LanguageData.GetTextData("zh"));
        Assert.False(LanguageData.isEnglish);
        Assert.Same(LanguageData.EnglishDataArray, LanguageData.GetTextData("en"));
        Assert.True(LanguageData.isEnglish);
        // This switches back to Chinese first, so the true flag below must come from the "fr"
        // fallback itself.
        LanguageData.GetTextData("zh");
        Assert.Same(LanguageData.EnglishDataArray, LanguageData.GetTextData("fr"));
        Assert.True(LanguageData.isEnglish);
    }
}
