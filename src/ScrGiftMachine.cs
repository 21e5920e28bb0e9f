/*
 * Drives a gift reveal. StartRoller fills and hides the gift labels, destroys any previous car
 * preview and starts StartRolling, which re-invokes itself about once per frame to spin the roller
 * until rollingTime has passed, then shows giftBox. ShowGift spawns a spinning, scaling clone of
 * the selected car's carOpen object, shows the labels, and hides this machine and the gift button.
 * Reset undoes both and restores the four reel labels.
 */
using UnityEngine;

public class ScrGiftMachine : MonoBehaviour
{

    public Transform roller;
    public UILabel earnedGiftLbl;
    public GameObject giftBox;
    [Header("rolling Parameters")]
    public int rollCount;
    public float rollSpeed;
    public string giftname;
    public float rollingTime;
    public AnimationCurve curve;

    [Header("UI")]
    public UILabel giftNameLbl;
    public UILabel giftStatusLbl;
    public Color commonColor;
    public Color rareColor;
    public Color epicColor;
    public Color legendaryColor;

    [Header("debug")]
    public UILabel name1;
    public UILabel name2;
    public UILabel name3;
    public UILabel name4;
    public float rollingTimer;
    public bool isDone;
    public float timeFactor;
    private GameObject go;

    public void StartRoller(string giftStr, string status) {

        giftname = giftStr;
        giftStatusLbl.text = status;
        giftNameLbl.text = giftname;
        giftNameLbl.gameObject.SetActive(false);
        giftStatusLbl.gameObject.SetActive(false);

        if (go) {
            Destroy(go);
        }
        
        rollingTimer = 0f;
        isDone = false;
        giftBox.SetActive(false);
        
        StartRolling();

       
        timeFactor = 0f;

    }

    void StartRolling() {
        // Only one pending call is kept, so calling StartRoller during a roll does not stack
        // loops.
        if (!IsInvoking()) {
            Invoke("StartRolling", Time.deltaTime);
        }

        if (rollingTimer < rollingTime) {
            rollingTimer += Time.deltaTime;
            isDone = false;
        } else {
            // Clamping keeps timeFactor at exactly 1, so the roller ends on the curve's final
            // pose.
            rollingTimer = rollingTime;
            isDone = true;
            giftBox.SetActive(true);
            CancelInvoke();
        }


        timeFactor = rollingTimer / rollingTime;

        // With rollingTime 4, the earned name appears after 2.4 seconds; a name that matches no
        // case keeps the label's previous color.
        if (timeFactor > 0.6f) {
            earnedGiftLbl.text = giftname;

            switch (giftname) {
                case "Common":
                    earnedGiftLbl.color = commonColor;
                    break;
                case "Rare":
                    earnedGiftLbl.color = rareColor;
                    break;
                case "Legendary":
                    earnedGiftLbl.color = legendaryColor;
                    break;
                case "Epic":
                    earnedGiftLbl.color = epicColor;
                    break;
            }
        }

        // The angle is the curve value times rollCount full turns about X; with rollCount 3 and
        // the curve reaching 1, the roller stops at 1080 degrees.
        roller.localRotation = Quaternion.AngleAxis(curve.Evaluate(timeFactor) * (360 * rollCount), new Vector3(1, 0, 0));

    }

    public void ShowGift() {
        go = Instantiate(ScrChracterManager.instance.lastSelectedCar.model.GetComponent<ScrCarController>().carOpen, Vector3.zero, Quaternion.identity) as GameObject;
        // The garage turns carOpen off for a locked car, so the clone is shown here.
        go.SetActive(true);

        Vector3 t = new Vector3(-90, 0, 0);
        go.transform.localRotation = Quaternion.Euler(t);
        Vector3 newPos = new Vector3(0, 0, -1);
        go.transform.position = newPos;
        // Layer 5 is Unity's built-in UI layer.
        go.layer = 5;

        ScrRotator rot = go.AddComponent<ScrRotator>();
        rot._z = true;
        rot.rotateSpeed = 70f;
        rot.maxSpeed = 500f;
        rot.delta = 1f;

        rot.RotateCurve(false);


        TweenScale scale = go.AddComponent<TweenScale>();
        scale.from = Vector3.zero;
        scale.to = Vector3.one;
        scale.duration = .3f;
        // Resetting first makes the tween grow from zero each time the gift is shown.
        scale.ResetToBeginning();
        scale.PlayForward();

        giftNameLbl.gameObject.SetActive(true);
        giftStatusLbl.gameObject.SetActive(true);
        
        // Only this machine is hidden; the clone stays until StartRoller or Reset destroys it.
        gameObject.SetActive(false);

        ScrGuiManager.instance.getGiftBtn.SetActive(false);
    }

    public void Reset() {

       
        if (go) {
            Destroy(go);
        }


        gameObject.SetActive(false);
        isDone = false;
        giftBox.SetActive(false);
        giftNameLbl.gameObject.SetActive(false);
        giftStatusLbl.gameObject.SetActive(false);

        name1.text = "Common";
        name1.color = commonColor;

        name2.text = "Rare";
        name2.color = rareColor;

        name3.text = "Legendary";
        name3.color = legendaryColor;

        name4.text = "Epic";
        name4.color = epicColor;

        // Stops a roll still in progress, so it cannot show giftBox again after the reset.
        CancelInvoke();
    }


    void Update() {

    }


}
