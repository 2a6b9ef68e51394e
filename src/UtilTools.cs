/*
 * Joins any number of strings into one with string.Concat.
 */
namespace Utility
{
    public static class UtilTools
    {
        public static string CombineString(params string[] strs)
        {
            return string.Concat(strs);
        }
    }
}
