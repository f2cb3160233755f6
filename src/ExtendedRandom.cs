using System;

/// <summary>
/// Random numbers beyond what UnityEngine.Random gives.
/// </summary>
public static class ExtendedRandom
{
    /// <summary>
    /// A normally distributed value with the given mean and standard deviation, made from two
    /// uniform values of UnityEngine.Random by the Box-Muller transform.
    /// </summary>
    public static float NextGaussian(float mean, float sigma)
    {
        // Random.value may return 0, and log(0) is infinite, so the first value is kept above 0.
        double u1 = Math.Max(UnityEngine.Random.value, 1e-7);
        double u2 = UnityEngine.Random.value;

        double standard = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);

        return (float)(mean + sigma * standard);
    }
}
