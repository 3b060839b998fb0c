using System;

/// <summary>
/// Deterministic position hashing. Subclasses implement only the params overload, and the
/// fixed-arity overloads pack their arguments into an array. So GetHash(x, y) equals GetHash(new[]
/// { x, y }).
/// </summary>
public abstract class HashFunction {

    /// <summary>
    /// Generate a 32-bit unsigned integer for a (N-dimensional) position.
    /// </summary>
    public abstract uint GetHash(params int[] data);

    /// <summary>
    /// Generate a 32-bit unsigned integer for a (1-dimensional) position.
    /// </summary>
    public virtual uint GetHash(int data) {
        int[] dataArray = { data };
        return GetHash(dataArray);
    }

    /// <summary>
    /// Generate a 32-bit unsigned integer for a (2-dimensional) position.
    /// </summary>
    public virtual uint GetHash(int x, int y) {
        int[] dataArray = { x, y };
        return GetHash(dataArray);
    }

    /// <summary>
    /// Generate a 32-bit unsigned integer for a (3-dimensional) position.
    /// </summary>
    public virtual uint GetHash(int x, int y, int z) {
        int[] dataArray = { x, y, z };
        return GetHash(dataArray);
    }

    /// <summary>
    /// Generate a float value between 0 and 1 for a (N-dimensional) position.
    /// </summary>
    public float Value(params int[] data) {
        // Dividing by uint.MaxValue maps 0 to 0 and uint.MaxValue to exactly 1. Float rounding can
        // also turn hashes close to the maximum into 1.
        return ((float) GetHash(data)) / uint.MaxValue;
    }

    /// <summary>
    /// Generate a float value between 0 and 1 for a (1-dimensional) position.
    /// </summary>
    public float Value(int data) {
        return ((float) GetHash(data)) / uint.MaxValue;
    }

    /// <summary>
    /// Generate a float value between 0 and 1 for a (2-dimensional) position.
    /// </summary>
    public float Value(int x, int y) {
        return ((float) GetHash(x, y)) / uint.MaxValue;
    }

    /// <summary>
    /// Generate a float value between 0 and 1 for a (3-dimensional) position.
    /// </summary>
    public float Value(int x, int y, int z) {
        return ((float) GetHash(x, y, z)) / uint.MaxValue;
    }

    /// <summary>
    /// Generate a int value between min (inclusive) and max (exclusive) for a (N-dimensional) position.
    /// </summary>
    public int Range(int min, int max, params int[] data) {
        // max must differ from min. Equal values give a zero divisor and throw
        // DivideByZeroException. Example: min 3, max 7, hash 10 gives 3 + 10 % 4 = 5.
        return min + (int) (GetHash(data) % (max - min));
    }

    /// <summary>
    /// Generate a int value between min (inclusive) and max (exclusive) for a (1-dimensional) position.
    /// </summary>
    public int Range(int min, int max, int data) {
        return min + (int) (GetHash(data) % (max - min));
    }

    /// <summary>
    /// Generate a int value between min (inclusive) and max (exclusive) for a (2-dimensional) position.
    /// </summary>
    public int Range(int min, int max, int x, int y) {
        return min + (int) (GetHash(x, y) % (max - min));
    }

    /// <summary>
    /// Generate a int value between min (inclusive) and max (exclusive) for a (3-dimensional) position.
    /// </summary>
    public int Range(int min, int max, int x, int y, int z) {
        return min + (int) (GetHash(x, y, z) % (max - min));
    }

    /// <summary>
    /// Generate a float value between min (inclusive) and max (exclusive) for a (N-dimensional) position.
    /// </summary>
    public float Range(float min, float max, params int[] data) {
        // Scales linearly, so a hash of 0 gives min and a hash of uint.MaxValue gives max.
        return min + GetHash(data) * (max - min) / ((float) uint.MaxValue);
    }

    /// <summary>
    /// Generate a float value between min (inclusive) and max (exclusive) for a (1-dimensional) position.
    /// </summary>
    public float Range(float min, float max, int data) {
        return min + GetHash(data) * (max - min) / ((float) uint.MaxValue);
    }

    /// <summary>
    /// Generate a float value between min (inclusive) and max (exclusive) for a (2-dimensional) position.
    /// </summary>
    public float Range(float min, float max, int x, int y) {
        return min + GetHash(x, y) * (max - min) / ((float) uint.MaxValue);
    }

    /// <summary>
    /// Generate a float value between min (inclusive) and max (exclusive) for a (3-dimensional) position.
    /// </summary>
    public float Range(float min, float max, int x, int y, int z) {
        return min + GetHash(x, y, z) * (max - min) / ((float) uint.MaxValue);
    }

}
