/*
 * Switches from the start menu to the chat panel. Start finds the objects by name and hides the
 * chat panel. begin runs a coroutine that fades the menu out, slides the background to x = -400
 * and fades the chat panel in. It then disables the menu and starts the dialogue on showBox.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class menuManager : MonoBehaviour {
    private CanvasGroup menu_cg,chatting_cg;
    private GameObject menu, chatting,background;
    private showBox sb;

	// Use this for initialization
	void Start () {
        // GameObject.Find only finds active objects, so all lookups happen before the chat panel
        // is deactivated.
        menu = GameObject.Find("panel_begin");
        chatting = GameObject.Find("panel_chat");
        background = GameObject.Find("_background");
        chatting.SetActive(false);
        menu_cg = menu.GetComponent<CanvasGroup>();
        chatting_cg = chatting.GetComponent<CanvasGroup>();
        sb = GameObject.Find("chattingManager").GetComponent<showBox>();
    }

    public void quit() {
        Application.Quit();
    }

    public void begin() {
        // The chat panel shows from the first click on, so a click during the fade starts nothing.
        if (chatting.activeSelf) return;
        chatting.SetActive(true);

        StartCoroutine(beginning());
    }

    IEnumerator beginning()
    {

        // The alpha ends just under 0.01 rather than at zero, and the menu is hidden fully only
        // when it is deactivated at the end.
        while (menu_cg.alpha > 0.01f) {

            // Each frame removes 10% of the remaining alpha: 1, 0.9, 0.81 and so on, which falls
            // under 0.01 after about 44 frames.
            menu_cg.alpha = Mathf.Lerp(menu_cg.alpha, 0, 0.1f);
            yield return new WaitForEndOfFrame();
        }

        // This loop uses the same 10% easing and stops within 0.1 of x = -400, keeping y and
        // setting z to 0.
        while (Mathf.Abs(background.transform.localPosition.x - -400f) > 0.1f)
        {
            float _x = Mathf.Lerp(background.transform.localPosition.x, -400f, 0.1f);
            background.transform.localPosition = new Vector3(_x, background.transform.localPosition.y, 0f);
            yield return new WaitForEndOfFrame();
        }

        while (1 - chatting_cg.alpha > 0.01f) {

            chatting_cg.alpha = Mathf.Lerp(chatting_cg.alpha, 1, 0.1f);
            yield return new WaitForEndOfFrame();
        }

        menu.SetActive(false);
        sb.begin();
    }

}
