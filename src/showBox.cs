/*
 * Plays one chapter of dialogue as chat bubbles. Start fetches chapter number process from
 * talk.instance. begin, called after beginTime when auto is set or from menuManager, finds the
 * roll area, scrollbar and confirm button and runs printg. printg pauses for each line and creates
 * a bubble under the roll. Each bubble calls back into recordPos, which stores it as the anchor,
 * grows the roll to fit and scrolls toward 0. After the last line, the confirm button is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class showBox : MonoBehaviour {
    /// <summary>
    /// getChap treats this number as 1-based, so the value set on the component has to be at least
    /// 1.
    /// </summary>
    public int process = -1;
    public float visualHeight;
    public GameObject chattingBox;
    public RectTransform rollRt;
    Scrollbar sb;
    /// <summary>
    /// Static, so it is shared by every showBox, and chatBox.move reads it directly as the bubble
    /// to stack under.
    /// </summary>
    public static RectTransform lastBoxRect;
    public bool rollFlag;
    talk.chapter chap;
    public Sprite left;
    public GameObject _left;
    public bool auto;
    public float beginTime;
    public float chatSpeed = 0.8f;
    public float typeSpeed = 0.4f;
    buttonText bt;
    public AudioSource se;
    float aa;
    float dis = 20;
    // Use this for initialization
    void Start () {
        rollFlag = false;
        visualHeight = 0;
        chap = talk.instance.getChap(process);
        if (auto)
        {
            Invoke("begin",beginTime);
            
        }
        
    }

    public void begin() {
        rollRt = GameObject.Find("roll").GetComponent<RectTransform>();
        sb = GameObject.Find("Scrollbar").GetComponent<Scrollbar>();
        bt = GameObject.Find("confirm_button").GetComponent<buttonText>();
        StartCoroutine(printg());
    }

    IEnumerator printg() {
        rollFlag = true;
        for (int i = 0; i < chap.dialog.Length; i++)
        {
            // The first character marks the speaker: A and B are others, C is the player and gets
            // the typing cue and sound first, and any other line is shown whole in parentheses. An
            // empty line is skipped.
            if (chap.dialog[i].Length == 0) continue;
            if (chap.dialog[i].Substring(0, 1) == "C")
            {
                yield return new WaitForSeconds(chatSpeed);
                bt.printfb(1);
                se.Play();
                yield return new WaitForSeconds(typeSpeed);
                bt.printfb(2);
            }
            else
            {
                yield return new WaitForSeconds(chatSpeed);
                bt.printfb(2);
            }
            // SetParent keeps world scale by default, so the local scale is reset to 1 right
            // after.
            GameObject cb = Instantiate(chattingBox);
            cb.transform.SetParent(rollRt.transform);
            cb.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // prinf uses boxT and textRect, which chatBox sets in its Start, and this yield sits
            // between creating the bubble and that call.
            yield return new WaitForEndOfFrame();
            var _chatBox = cb.GetComponent<chatBox>();
            // recordPos adds dis as spacing, so it is taken from the bubble to match the gap used
            // in chatBox.move.
            dis = _chatBox.distance;
            switch (chap.dialog[i].Substring(0, 1)) {

                case "A":
                    _chatBox.isMe = false;
                    cb.GetComponent<Image>().color = Color.yellow;
                    _chatBox.prinf(chap.dialog[i].Substring(1));
                    break;
                case "B":
                    _chatBox.isMe = false;
                    cb.GetComponent<Image>().color = Color.cyan;
                    _chatBox.prinf(chap.dialog[i].Substring(1));
                    break;
                case "C":
                    _chatBox.isMe = true;

                    cb.GetComponent<Image>().color = Color.white;
                    // Player bubbles also swap their sprite for one loaded from Resources. If that
                    // asset is missing, the cast gives null.
                    cb.GetComponent<Image>().sprite = Resources.Load("ss/未标题-4_01", typeof(Sprite)) as Sprite;
                    _chatBox.prinf(chap.dialog[i].Substring(1));
                    break;
                default:
                    // Unmarked lines keep their first character and are wrapped in parentheses.
                    _chatBox.prinf("(" + chap.dialog[i] + ")");
                    break;
                
            }
        }
        yield return new WaitForSeconds(1f);
        rollFlag = false;
        bt.printfb(3);

    }

    public void recordPos(RectTransform lb ) {
        lastBoxRect = lb;
        // Distance from the roll's top to the new bubble's bottom plus spacing: a bubble at y -175
        // with height 40 and dis 25 gives 175 + 20 + 25 = 220.
        visualHeight = -lb.transform.localPosition.y + lb.sizeDelta.y / 2 + dis;
        rolling();
    }

    public void rolling()
    {
        // The roll only ever grows, matching visualHeight once content passes its current height.
        if (visualHeight > rollRt.sizeDelta.y)
        {
            rollRt.sizeDelta = new Vector2(rollRt.sizeDelta.x, visualHeight);
        }
        StartCoroutine(toroll());

    }

    public void toBot() {
        sb.value = Mathf.Lerp(sb.value, 0, 0.1f);
    }

    IEnumerator toroll() {
        yield return new WaitForEndOfFrame();
        // Each frame moves the scrollbar 10% of the way toward 0, then snaps it to exactly 0.
        // Overlapping calls run side by side.
        while (sb.value > 0.01f) {
            toBot();
            yield return new WaitForEndOfFrame();
        }
        sb.value = 0;
    }
	
}
