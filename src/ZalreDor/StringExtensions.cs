using System;
using System.Text;

namespace ZalreDor
{
    /// <summary>
    /// string.Replace with a StringComparison, which Xamarin's base library has and net48 lacks.
    /// </summary>
    static class StringExtensions
    {
        public static string Replace(this string s, string oldValue, string newValue, StringComparison comparison)
        {
            var result = new StringBuilder();
            int start = 0, found;
            while ((found = s.IndexOf(oldValue, start, comparison)) >= 0)
            {
                result.Append(s, start, found - start).Append(newValue);
                start = found + oldValue.Length;
            }
            return result.Append(s, start, s.Length - start).ToString();
        }
    }
}
