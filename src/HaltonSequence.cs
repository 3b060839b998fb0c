using UnityEngine;

/// <summary>
/// A 3-D Halton low-discrepancy sequence (bases 2, 3 and 5): each Increment moves m_CurrentPos to
/// the next point, every coordinate in [0,1). Reset starts it over.
/// </summary>
public class HaltonSequence
{
    public Vector3 m_CurrentPos = Vector3.zero;
    private int m_Index = 0;

    public void Reset()
    {
        m_Index = 0;
        m_CurrentPos = Vector3.zero;
    }

    public void Increment()
    {
        m_Index++;
        m_CurrentPos = new Vector3(RadicalInverse(m_Index, 2), RadicalInverse(m_Index, 3), RadicalInverse(m_Index, 5));
    }

    /// <summary>
    /// Mirrors the digits of the index in the base around the point: 6 in base 2 is 110, giving 0.011 = 0.375.
    /// </summary>
    private static float RadicalInverse(int index, int numberBase)
    {
        float result = 0;
        float fraction = 1f / numberBase;
        while (index > 0)
        {
            result += (index % numberBase) * fraction;
            index /= numberBase;
            fraction /= numberBase;
        }
        return result;
    }
}
