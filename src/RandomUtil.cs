public class RandomUtil
{
    /// <summary>
    /// A random float in [min, max].
    /// </summary>
    public static float GetRandomFloat(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
