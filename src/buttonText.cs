/*
 * Drives the confirm button. The button starts disabled. printf sets one message for mode 1,
 * clears the label for mode 2, and for mode 3 enables the button with a ready message.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonText : MonoBehaviour {
    public Text buttonT;
    public Button  button;

	// Use this for initialization
	void Start () {

        buttonT = GetComponentInChildren<Text>();
        button = GetComponent<Button>();
        button.interactable = false;
    }

    /// <summary>
    /// Any mode other than 1, 2 or 3 leaves both the label and the button unchanged.
    /// </summary>
    public void printfb(int mode)    {

        switch (mode)
        {

            case 1: buttonT.text = "正在输入...";
                break;
            case 2: buttonT.text = string.Empty;
                break;
            case 3:
                button.interactable = true;
                buttonT.text = "准备就绪了。";
                break;

        }
    }
}
