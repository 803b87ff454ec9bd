using System;

public static class ExtendedRandom
{
    /// <summary>
    /// A normal draw (Box-Muller) from two UnityEngine.Random values.
    /// </summary>
    public static float NextGaussian(float mean, float sigma)
    {
        float u1 = 1f - UnityEngine.Random.value;
        float u2 = UnityEngine.Random.value;
        return mean + sigma * MathF.Sqrt(-2f * MathF.Log(u1)) * MathF.Sin(2f * MathF.PI * u2);
    }
}
