using System;

/// <summary>
/// One shared hasher per run, created on first use and seeded from the local clock.
/// </summary>
public static class RandomHash
{
    private static int hashPosition = 0;
    private static XXHash _instance;

    public static XXHash Instance
    {
        get { return _instance ?? (_instance = new XXHash(GenerateSeed())); }
    }

    private static int GenerateSeed()
    {
        // Adds the two numbers rather than joining them; for example 15 March 2024 at 10:30:05
        // gives 150324 + 103005 = 253329.
        int today = int.Parse(DateTime.Now.ToString("ddMMyy"));
        int time = int.Parse(DateTime.Now.ToString("HHmmss"));
        int seed = today + time;

        return seed;
    }

    /// <summary>
    /// Generates a New Hash by using an increasing number as part of the Hash Function.
    /// </summary>
    /// <returns>The Hash.</returns>
    public static uint Hash()
    {
        //Avoids using always the same hash by increasing number for each new Hash.
        hashPosition++;
        // The counter is never reset, so each call in a run hashes a new position under the same
        // seed.
        return Instance.GetHash(hashPosition);
    }
}
