/*
 * Shows one sprite from action at a time, starting with startAction, and after a random wait of 3
 * to maxDuration seconds switches to a randomly picked sprite, which can be the same one again.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class StudentRight : MonoBehaviour {
	public Sprite[] action;
	public int startAction;
	public float maxDuration = 8;
	private float timeRemaining;
	private int currentAction;
	private SpriteRenderer sRenderer;

	void Awake () {
		sRenderer = GetComponent<SpriteRenderer> ();
	}

	// Use this for initialization
	void Start () {
		timeRemaining = Random.Range (3,maxDuration);
		currentAction = startAction;
		sRenderer.sprite = action [currentAction];
	}
	
	// Update is called once per frame
	void Update () {
		if (timeRemaining > 0) {
			timeRemaining -= Time.deltaTime;
		} else {
			timeRemaining = Random.Range (3,maxDuration);
			// The integer Random.Range excludes its upper bound, so any index of action can be
			// picked.
			currentAction = Random.Range (0, action.Length);
			sRenderer.sprite = action [currentAction];
		}
	}
}
