/*
 * Scrolls a strip left and, on each CreateColumn, places a column at its right edge. It reuses a
 * column that has scrolled past the left edge or was deactivated, and only otherwise instantiates
 * a new one. Taps less than interval seconds apart form one group; once interval passes without a
 * tap, the group's column count minus one is appended as a digit to output and those columns are
 * marked. SendOutput parses the accumulated digits and hands them to mGameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Velvevel.TheFinal.Gameplay
{
	public class MetronomeScroll : MonoBehaviour
	{
		public GameObject prefabColumn;
		public float speed = 1;
		public float interval = 2;

		public AudioSource audioSource;
		public AudioClip knock;

		List<GameObject> columnList = new List<GameObject>();
		List<MetronomeColumn> columnSettings = new List<MetronomeColumn> ();
		private int columnCheck;
		private Vector3 posOffset = Vector3.zero;
		private float timeRemain;
		private bool recycle;
		private string output = string.Empty;
		private bool recording;
		private RectTransform thisRT;
		private IEnumerator coroutine_Recording;

		// Use this for initialization
		void  Awake() {
			thisRT = GetComponent <RectTransform> ();
		}

		// Use this for initialization
		void Start ()
		{}

		// Update is called once per frame
		void Update ()
		{
			// Moves by speed units per frame, not per second.
			posOffset.x -= speed;
			thisRT.localPosition = posOffset;
		}

		void OnEnable(){
			posOffset = Vector3.zero;
			thisRT.localPosition = posOffset;
		}

		/// <summary>
		/// Disabling abandons an open group, so its columns are never marked and the digits
		/// gathered so far are lost.
		/// </summary>
		void OnDisable(){
			if (recording) {
				StopCoroutine (coroutine_Recording);
				columnSettings.Clear ();
				recording = false;
			}
			output = string.Empty;
		}

		public void CreateColumn (){
			if (!recording) {
				coroutine_Recording = record ();
				// StartCoroutine runs record up to its first yield, so recording is already true
				// and the first tap's column joins the group.
				StartCoroutine (coroutine_Recording);
			} else {
				// Each tap in an open group restarts the countdown, so a group closes interval
				// seconds after its last tap.
				timeRemain = interval;
			}
			if (columnList.Count > 0)
			{
				while (columnCheck < columnList.Count)
				{
					// A column is off-screen when its local x plus the strip offset is below minus
					// half the strip width. The scan resumes at columnCheck rather than at zero.
					if (columnList[columnCheck].transform.localPosition.x + thisRT.localPosition.x < -(thisRT.sizeDelta.x / 2) ||  !columnList[columnCheck].activeSelf)
					{
						columnList[columnCheck].SetActive(false);
						// Half the width minus posOffset.x puts the column at the visible right
						// edge: after the strip has moved 100 left, that is width/2 + 100.
						columnList[columnCheck].transform.localPosition = new Vector3( thisRT.sizeDelta.x / 2 - posOffset.x, 0, 0);
						// Toggling the column triggers MetronomeColumn.OnEnable, which restarts
						// its growth and clears its mark.
						columnList[columnCheck].SetActive(true);
						if (recording) {
							columnSettings.Add ( columnList [columnCheck].GetComponent<MetronomeColumn> () );
						}
						columnCheck = (columnCheck < columnList.Count - 1) ? columnCheck + 1 : 0;
						recycle = true;
						break;
					}
					columnCheck++;
				}
				// No reusable column was found from columnCheck onward, so a new one is created
				// and the next scan starts again at 0.
				if (!recycle)
				{
					GameObject newColumn = Instantiate(prefabColumn);
					newColumn.name = "Column" + columnList.Count.ToString();
					newColumn.transform.SetParent(this.transform);
					newColumn.transform.localPosition = new Vector3(thisRT.sizeDelta.x / 2 - posOffset.x, 0, 0);
					columnList.Add(newColumn);
					if (recording) {
						columnSettings.Add ( newColumn.GetComponent<MetronomeColumn> () );
					}
					columnCheck = 0;
				}
			}
			else
			{
				GameObject newColumn = Instantiate(prefabColumn);
				newColumn.name = "Column" + columnList.Count.ToString();
				newColumn.transform.SetParent(this.transform);
				newColumn.transform.localPosition = new Vector3(thisRT.sizeDelta.x / 2 - posOffset.x, 0, 0);
				columnList.Add(newColumn);
				if (recording) {
					columnSettings.Add ( newColumn.GetComponent<MetronomeColumn> () );
				}
			}
			audioSource.PlayOneShot (knock);
			recycle = false;
		}

		public void SendOutput(){
			int finalOutput;
			if (!int.TryParse (output, out finalOutput)) {
				// Empty or unparsable output sends currentAnswer + 1, which can never match, so
				// the answer counts as wrong.
				finalOutput = mGameManager.instance.currentAnswer + 1;
			}
			mGameManager.instance.sendAnswer ( finalOutput );
		}

		/// <summary>
		/// Hidden columns count as reusable in CreateColumn.
		/// </summary>
		public void Clear(){
			for (int i = 0; i < columnList.Count; i++) {
				columnList [i].SetActive (false);
			}
			output = string.Empty;
		}

		IEnumerator record(){
			recording = true;
			timeRemain = interval;
			while (timeRemain > 0) {
				yield return new WaitForEndOfFrame ();
				timeRemain -= Time.deltaTime;
			}
			// n taps yield the digit n − 1, matching TapGenerator's digit + 1 taps; four taps
			// append "3".
			output = output + (columnSettings.Count - 1).ToString ();
			Debug.Log (output);
			while (columnSettings.Count > 0) {
				columnSettings [0].Mark ();
				columnSettings.RemoveAt (0);
			}
			recording = false;
		}
	}
}
