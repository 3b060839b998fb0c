/*
 * Checks the two number sources used for generation. XXHash must match the known empty-input
 * value, repeat for the same seed, and change with another seed or with any input value.
 * HaltonSequence must yield its known first points, stay inside the unit cube, and start over
 * after Reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GenerationTests
{
    [Fact]
    public void SameSeedGivesSameHashesAndAnotherSeedOthers()
    {
        // The xxHash32 of no data under seed 0 is the algorithm's published check value.
        Assert.Equal(0x02CC5D05u, new XXHash(0).GetHash());

        // A new hasher is made for each index, so no state carries from one hash to the next.
        uint[] first = Enumerable.Range(0, 200).Select(i => new XXHash(250101).GetHash(i)).ToArray();
        uint[] again = Enumerable.Range(0, 200).Select(i => new XXHash(250101).GetHash(i)).ToArray();
        uint[] other = Enumerable.Range(0, 200).Select(i => new XXHash(250102).GetHash(i)).ToArray();
        Assert.Equal(first, again);
        // At least 196 of the 200 hashes must differ between the two seeds.
        Assert.True(first.Zip(other, (a, b) => a != b).Count(d => d) > 195);
        Assert.True(first.Distinct().Count() > 195);
        // Long data runs through the four lanes, and every value counts.
        Assert.NotEqual(new XXHash(7).GetHash(1, 2, 3, 4, 5), new XXHash(7).GetHash(1, 2, 3, 4, 6));
    }

    [Fact]
    public void HaltonPointsStayInTheUnitCubeAndRestartOnReset()
    {
        var halton = new HaltonSequence();
        halton.Reset();
        halton.Increment();
        // Bases 2, 3 and 5 give index 1 as (1/2, 1/3, 1/5) and index 2 as (1/4, 2/3, 2/5).
        Assert.Equal(new Vector3(0.5f, 1f / 3, 0.2f), halton.m_CurrentPos);
        halton.Increment();
        Assert.Equal(new Vector3(0.25f, 2f / 3, 0.4f), halton.m_CurrentPos);

        for (int i = 0; i < 5000; i++)
        {
            halton.Increment();
            Vector3 p = halton.m_CurrentPos;
            // Every coordinate lies in [0, 1).
            Assert.True(p.x >= 0 && p.x < 1 && p.y >= 0 && p.y < 1 && p.z >= 0 && p.z < 1);
        }

        // After Reset, the next point is index 1 again.
        halton.Reset();
        halton.Increment();
        Assert.Equal(new Vector3(0.5f, 1f / 3, 0.2f), halton.m_CurrentPos);
    }
}
