/*
 * Watches the UILabel on this object and, on the frame its text changes, sends PlayForward to the
 * object's components; no receiver is required.
 */
using UnityEngine;

public class ScrOnChangeLbl : MonoBehaviour
{
    string text;
    string textTemp;

    void Awake()
    {
        text = GetComponent<UILabel>().text;
        textTemp = text;
    }

    // Update is called once per frame
    void Update()
    {
        textTemp = text;
        text = GetComponent<UILabel>().text;
        if (textTemp != text)
        {
            SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
            textTemp = text;
        }
    }
}
