/*
 * Holds the widgets of one leaderboard row and fills them from a zero-based place. The label shows
 * place plus one, so place 0 reads "1". Only the place icon at that index is switched on, and
 * places beyond the icon array leave every icon off.
 */
using UnityEngine;

public class ScrLeaderBoardPrefab : MonoBehaviour
{
    public UILabel nameLbl;
    public UILabel scoreLbl;
    public UILabel placeLbl;
    public UILabel levelLbl;
    public GameObject[] placeIcons;
    public UITexture userAvetar;
    public UITexture bgColor;
    public Color bgDefaultColor;
    public Color bgSelectedColor;
    public void SetLeaderBoardPrefabData(string name, string score, int place)
    {
        nameLbl.text = name;
        scoreLbl.text = score;
        placeLbl.text = (place + 1).ToString();
        for (int i = 0; i < placeIcons.Length; i++)
        {
            if (i == place)
                placeIcons[i].SetActive(true);
            else
                placeIcons[i].SetActive(false);
        }
    }
}
