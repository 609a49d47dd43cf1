/*
 * Shows two animated text labels, and each play sets the text and restarts its tween from the
 * beginning.
 */
using LitJson;
using UnityEngine;

public class WindLabelManager : MonoBehaviour
{
    public static WindLabelManager instante;

    GameObject WindLabel;
    GameObject TaskFinishLabel;

    void Awake()
    {
        instante = this;

        // The child names must exist; a missing one makes FindChild return null and this line
        // throws.
        WindLabel = Utility.FindChild(gameObject, "WindLabel").gameObject;
        TaskFinishLabel = Utility.FindChild(gameObject, "TaskFinishLabel").gameObject;
    }

    public void PlayText(string text)
    {
        WindLabel.GetComponent<UILabel>().text = text;
        // Resetting before playing makes a repeat call restart the animation instead of continuing
        // it.
        WindLabel.GetComponent<TweenScale>().ResetToBeginning();
        WindLabel.GetComponent<TweenScale>().PlayForward();
    }


    public void PlayTaskFinish(string text)
    {
        TaskFinishLabel.GetComponent<UILabel>().text = text;
        TaskFinishLabel.GetComponent<TweenPosition>().ResetToBeginning();
        TaskFinishLabel.GetComponent<TweenPosition>().PlayForward();
    }

}
