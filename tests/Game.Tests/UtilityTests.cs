/*
 * Covers a DES round trip in PGText and, through reflection, the private int[] BubbleSort in
 * ZGrammar, which sorts its array in place. The assembly attribute turns off test parallelization
 * because the tests share static game state.
 */
using System.Reflection;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class UtilityTests
{
    [Fact]
    public void PGTextDecryptsWhatItEncrypted()
    {
        string secret = PGText.EncryptDES("gold=500;gems=20", "pgkey123");
        Assert.NotEqual("gold=500;gems=20", secret);
        Assert.Equal("gold=500;gems=20", PGText.DecryptDES(secret, "pgkey123"));
    }

    [Fact]
    public void ZGrammarBubbleSortPutsNumbersInOrder()
    {
        MethodInfo sort = typeof(ZGrammar).GetMethod("BubbleSort", BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(int[]) });
        int[] numbers = { 5, 1, 4, 2 };
        sort.Invoke(null, new object[] { numbers });
        Assert.Equal(new[] { 1, 2, 4, 5 }, numbers);
    }
}
