// Stand-in for the QuickUnity utility library, not the real one: the two helpers this project calls.
namespace QuickUnity.Utilitys
{
    public static class MathUtility
    {
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }
    }

    public static class ObjectUtility
    {
        /// <summary>True when obj is not null and its type has a public property or field of that name.</summary>
        public static bool ContainProperty(object obj, string name)
        {
            return obj != null && (obj.GetType().GetProperty(name) != null || obj.GetType().GetField(name) != null);
        }
    }
}
