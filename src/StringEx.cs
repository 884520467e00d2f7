/// <summary>
/// Computes an FNV-1a style 32-bit hash one char at a time; null gives zero.
/// </summary>
static class StringEx
{
    public static uint ComputeStringHash(string s)
    {
        uint hash = 0;

        if (s == null) return hash;
        hash = 2166136261u;
        for (int i = 0; i < s.Length; i++)
        {
            hash = (s[i] ^ hash) * 16777619u;
        }

        return hash;
    }
}
