/*
 * Handles one chat bubble. prinf writes the text, then a coroutine waits for layout passes and
 * decides whether the text width follows its preferred size or stays fixed, based on limitwidth.
 * It sizes the bubble around the text and then places it below the last recorded bubble, on the
 * left or right side of the roll area. It reports its rect back to the showBox on
 * "chattingManager", and that rect becomes the anchor for the next bubble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class chatBox : MonoBehaviour {
    public float limitwidth;
    private Text boxT;
    public RectTransform boxRect;
    private RectTransform textRect;
    public showBox _showBox;
    public bool isMe;
    public float distance = 25;
    public float beginDis = 20;
    public float posX = -50;

	// Use this for initialization
	void Start () {

        _showBox = GameObject.Find("chattingManager").GetComponent<showBox>();
        boxT = GetComponentInChildren<Text>();
        boxRect = GetComponent<RectTransform>();
        // The loop overwrites textRect on each pass, so it ends up with the last child's
        // RectTransform, and that child has to be the text.
        foreach (Transform tf in transform) {
            textRect = tf.GetComponent<RectTransform>();
        }
       }

    public void prinf(string dialog) {

        boxT.text = dialog;
       
        fitBox();
      
        StartCoroutine(show());
    
    }

    IEnumerator show() {
        // Waiting until the end of the frame lets the layout update textRect's size before it is
        // compared with limitwidth.
        yield return new WaitForEndOfFrame();
        print(boxRect.sizeDelta.x);
        if (textRect.sizeDelta.x < limitwidth)
        {

            boxT.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            yield return new WaitForEndOfFrame();
            fitBox();
        }
        else {
            boxT.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            yield return new WaitForEndOfFrame();
            fitBox();
            
        }

        yield return new WaitForFixedUpdate();
        move();
    
    }
    public void move() {

            float y;

            if (showBox.lastBoxRect != null)
            {
                // Stacks the bubble below the previous one. With the previous bubble at y -100 and
                // height 60, this bubble's height 40 and distance 25, y = -100 - 30 - 20 - 25 =
                // -175.
                y = showBox.lastBoxRect.transform.localPosition.y - showBox.lastBoxRect.sizeDelta.y / 2 - boxRect.sizeDelta.y / 2 - distance;

            }
            else
            {
                // For the first bubble, its top edge sits beginDis above the roll's origin.
                y = -boxRect.sizeDelta.y / 2+beginDis;
            }


        if (!isMe)
            transform.localPosition = new Vector3(-_showBox.rollRt.sizeDelta.x / 2+posX + boxRect.sizeDelta.x / 2, y, 0);
        else    transform.localPosition = new Vector3(_showBox.rollRt.sizeDelta.x / 2 - posX - boxRect.sizeDelta.x / 2, y, 0);

        _showBox.recordPos(boxRect);
    
    }

    public void fitBox() {

        // This pads 20 units of width and 20 units of height, which is 20 on each side
        // horizontally and 10 above and below.
        boxRect.sizeDelta = new Vector2 (textRect.sizeDelta.x + 40, textRect.sizeDelta.y + 20);
    
    }
}
