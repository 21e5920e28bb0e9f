/*
 * Holds a button texture, a progress bar texture and a count label, set in the inspector.
 */
using UnityEngine;

public class ScrTimeShiftBtn : MonoBehaviour
{
    public UITexture button;
    public UITexture progressBar;
    public UILabel count;

    void Update()
    {
    }
}
