/*
 * Builds lists of Nodes from plain float distances and checks that QuickSort, run once with its
 * flag false and once true, and InsertionSort over an index range, put the nodes in ascending
 * distance order. Results are compared only as distance arrays.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// QuickSort (both modes) and InsertionSort order Nodes by distance.
public class SortingTests
{
    static List<Node> Nodes(params float[] distances)
    {
        return distances.Select(d => new Node(null, d)).ToList();
    }

    static float[] Distances(List<Node> nodes)
    {
        return nodes.Select(n => n.distance).ToArray();
    }

    public static IEnumerable<object[]> Lists()
    {
        yield return new object[] { new float[] { 2f, 1f } };
        yield return new object[] { new float[] { 5f, 3f, 9f, 1f, 7f } };
        yield return new object[] { new float[] { 4f, 4f, 1f, 4f, 2f, 2f, 9f } };
        yield return new object[] { new float[] { 13f, 2f, 8f, 21f, 1f, 5f, 34f, 3f, 55f, 0.5f, 89f, 7f, 6f, 12f } };
        yield return new object[] { new float[] { 3f, 3f, 1f, 2f, 3f, 1f, 2f, 2f, 1f, 3f, 2f, 1f, 3f } };
        // (i * 37) % 40 is a permutation of 0..39 because 37 and 40 share no factor: i = 1 gives
        // 37, i = 2 gives 34, i = 3 gives 31.
        yield return new object[] { Enumerable.Range(0, 40).Select(i => (float)((i * 37) % 40)).ToArray() };
    }

    [Theory]
    [MemberData(nameof(Lists))]
    public void QuickSortOrdersByDistanceInBothModes(float[] distances)
    {
        float[] expected = distances.OrderBy(d => d).ToArray();
        foreach (bool modified in new[] { false, true })
        {
            // A fresh list for each mode, so the second run starts from the unsorted order and not
            // from the first run's output.
            List<Node> nodes = Nodes(distances);
            QuickSort sort = new QuickSort(nodes, modified);
            Assert.Equal(expected, Distances(sort.GetSorted()));
        }
    }

    [Fact]
    public void InsertionSortKeepsTiesInOrderAndSortsOnlyItsRange()
    {
        List<Node> nodes = Nodes(9f, 3f, 1f, 3f, 2f, 0f);
        Node firstThree = nodes[1];
        Node secondThree = nodes[3];
        // The expected array shows the range 1..4 is inclusive at both ends. The values 3, 1, 3, 2
        // become 1, 2, 3, 3, while index 0 (9) and index 5 (0) stay put.
        InsertionSort sort = new InsertionSort(nodes, 1, 4);
        Assert.Equal(new[] { 9f, 1f, 2f, 3f, 3f, 0f }, Distances(sort.GetSortedArray()));
        // The first 3 (from index 1) must land before the second 3 (from index 3). This proves
        // ties keep their order and that the passed list itself is rearranged.
        Assert.Same(firstThree, nodes[3]);
        Assert.Same(secondThree, nodes[4]);
    }
}
