/// <summary>
/// The 32-bit xxHash of the data (each int as four little-endian bytes) under a seed: the same seed
/// and data always give the same hash.
/// </summary>
public class XXHash : HashFunction
{
    private const uint PRIME32_1 = 2654435761U;
    private const uint PRIME32_2 = 2246822519U;
    private const uint PRIME32_3 = 3266489917U;
    private const uint PRIME32_4 = 668265263U;
    private const uint PRIME32_5 = 374761393U;

    private uint seed;

    public XXHash(int seed)
    {
        this.seed = (uint)seed;
    }

    public override uint GetHash(params int[] data)
    {
        int i = 0;
        uint h32;
        if (data.Length >= 4)
        {
            // Four lanes of 16 bytes each round.
            uint v1 = seed + PRIME32_1 + PRIME32_2;
            uint v2 = seed + PRIME32_2;
            uint v3 = seed;
            uint v4 = seed - PRIME32_1;
            for (; i + 4 <= data.Length; i += 4)
            {
                v1 = Round(v1, (uint)data[i]);
                v2 = Round(v2, (uint)data[i + 1]);
                v3 = Round(v3, (uint)data[i + 2]);
                v4 = Round(v4, (uint)data[i + 3]);
            }
            h32 = RotateLeft(v1, 1) + RotateLeft(v2, 7) + RotateLeft(v3, 12) + RotateLeft(v4, 18);
        }
        else
        {
            h32 = seed + PRIME32_5;
        }

        h32 += (uint)data.Length * 4;

        for (; i < data.Length; i++)
        {
            h32 = RotateLeft(h32 + (uint)data[i] * PRIME32_3, 17) * PRIME32_4;
        }

        h32 ^= h32 >> 15;
        h32 *= PRIME32_2;
        h32 ^= h32 >> 13;
        h32 *= PRIME32_3;
        h32 ^= h32 >> 16;
        return h32;
    }

    private static uint Round(uint acc, uint lane)
    {
        return RotateLeft(acc + lane * PRIME32_2, 13) * PRIME32_1;
    }

    private static uint RotateLeft(uint value, int count)
    {
        return (value << count) | (value >> (32 - count));
    }
}
