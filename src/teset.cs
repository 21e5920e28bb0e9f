/*
 * On S, decodes codedText and splits it into user, game and score fields. On C, replaces codedText
 * with its encoded form.
 */
using UnityEngine;

public class teset : MonoBehaviour
{
    public string codedText;
    public string SetScore;
    public string GameName = string.Empty;
    public string UserName = string.Empty;
    public string Score = string.Empty;
    public string Detail = string.Empty;
    void setscore()
    {
        SetScore = ScrTools.Base64Decode(codedText);
        // The split uses the first ".", the first ".." and the first "...": "ann.race..42..."
        // gives ann, race and 42. Characters are appended to the fields, which are not cleared
        // first.
        for (int i = 0; i < SetScore.IndexOf("."); i++)
        {
            UserName += SetScore[i];
        }
        for (int i = SetScore.IndexOf(".") + 1; i < SetScore.IndexOf(".."); i++)
        {
            GameName += SetScore[i];
        }
        for (int i = SetScore.IndexOf("..") + 2; i < SetScore.IndexOf("..."); i++)
        {
            Score += SetScore[i];
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S)) { setscore(); }
        if (Input.GetKeyDown(KeyCode.C)) { codedText = ScrTools.Base64Code(codedText); }
    }
}
