/// <summary>
/// Caches the reciprocal of the natural logarithm of the golden ratio.
/// </summary>
internal static class Constants
{
    public static readonly double OneOverLogPhi = 1d / System.Math.Log((1d + System.Math.Sqrt(5d)) / 2d);
}
