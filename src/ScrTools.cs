/*
 * Shuffles the numbers 0 to n - 1 with a Fisher–Yates pass that uses Unity's random generator, so
 * an n of 0 or less gives an empty list. The Base64 pair works on the UTF-8 bytes of the text, so
 * Base64Decode undoes Base64Code.
 */
using System;
using System.Collections.Generic;
using System.Text;

public static class ScrTools
{
    /// <summary>
    /// The numbers 0 to n - 1 in shuffled order.
    /// </summary>
    public static List<int> RandomList(int n)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < n; i++)
            list.Add(i);
        for (int i = n - 1; i > 0; i--)
        {
            // Range with int arguments excludes its upper bound, so j runs from 0 to i and an
            // element can stay where it is.
            int j = UnityEngine.Random.Range(0, i + 1);
            int t = list[i];
            list[i] = list[j];
            list[j] = t;
        }
        return list;
    }

    public static string Base64Code(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string Base64Decode(string coded)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(coded));
    }
}
