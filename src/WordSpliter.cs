using System.Collections.Generic;

public class WordSpliter
{
    /// <summary>
    /// Puts the text's words in lines of at most n words.
    /// </summary>
    public string SplitTheWord(string text, int n)
    {
        string[] words = text.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        List<string> lines = new List<string>();
        for (int i = 0; i < words.Length; i += n)
            lines.Add(string.Join(" ", words, i, System.Math.Min(n, words.Length - i)));
        return string.Join("\n", lines);
    }
}
