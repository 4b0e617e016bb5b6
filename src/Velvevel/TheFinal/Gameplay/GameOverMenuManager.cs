/*
 * Fills the end screen. It shows a random ending line chosen by success, the score, an accuracy
 * bonus, and a mistake bonus that appears only on success, then shows their sum as the total.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velvevel.TheFinal.Gameplay
{
	public class GameOverMenuManager : MonoBehaviour {

		public Text EndingLabel;
		public Text BonusLabel1;
		public Text BonusLabel2;
		public Text Score;
		public Text Bonus1;
		public Text Bonus2;
		public Text Total;
		public string[] EndinglTextSucceed;
		public string[] EndingTextFail;
		public string[] Bonus1TextPositive;
		public string[] Bonus1TextNormal;
		public string[] Bonus1TextNegative;
		public string[] Bonus2TextPositive;
		public string[] Bonus2TextNormal;
		public string[] Bonus2TextNegative;

		private int bonus1;
		private int bonus2;
		private int total;
		// Use this for initialization
		void Start () {
		
		}

		/// <summary>
		/// Each string array used by a branch must be non-empty: Random.Range(0, 0) returns 0, and
		/// indexing an empty array throws.
		/// </summary>
		public void UpdateMenu(int score, int completed, int mistake, float accuracy, bool success){
			Debug.Log ("score:"+score+ " completed:"+completed+" mistake:"+mistake+" accuracy:"+accuracy);
			if (success) {
				EndingLabel.text = EndinglTextSucceed [Random.Range (0, EndinglTextSucceed.Length)];
			} else {
				EndingLabel.text = EndingTextFail [Random.Range (0, EndingTextFail.Length)];
			}
			Score.text = score.ToString ();
			// Accuracy above 0.75 earns +50, above 0.4 up to 0.75 earns 0, and 0.4 or less earns
			// −50, so exactly 0.75 earns nothing.
			if (accuracy > 0.75f) {
				BonusLabel1.text = "- " + Bonus1TextPositive [Random.Range (0, Bonus1TextPositive.Length)];
				bonus1 = 50;
			} else if (accuracy <= 0.75f && accuracy > 0.4f) {
				BonusLabel1.text = "- " + Bonus1TextNormal [Random.Range (0, Bonus1TextNormal.Length)];
				bonus1 = 0;
			} else {
				BonusLabel1.text = "- " + Bonus1TextNegative [Random.Range (0, Bonus1TextNegative.Length)];
				bonus1 = -50;
			}
			Bonus1.text = bonus1.ToString ();
			if (success) {
				Bonus2.gameObject.SetActive (true);
				BonusLabel2.gameObject.SetActive (true);
				// No mistake at all earns the largest bonus, 350.
				if (mistake == 0) {
					BonusLabel2.text = "- " + Bonus2TextPositive [Random.Range (0, Bonus2TextPositive.Length)];
					bonus2 = 350;
				} else if (mistake < 10) {
					BonusLabel2.text = "- " + Bonus2TextNormal [Random.Range (0, Bonus2TextNormal.Length)];
					bonus2 = 0;
				} else {
					BonusLabel2.text = "- " + Bonus2TextNegative [Random.Range (0, Bonus2TextNegative.Length)];
					bonus2 = -50;
				}
				Bonus2.text = bonus2.ToString ();
			} else {
				// bonus2 is not set on this path, so the total adds the value it already holds,
				// which is 0 unless an earlier call set it.
				Bonus2.gameObject.SetActive (false);
				BonusLabel2.gameObject.SetActive (false);
			}
			// For example, score 300, accuracy 0.8, no mistakes and success give 300 + 50 + 350 =
			// 700.
			total = score + bonus1 + bonus2;
			Total.text = total.ToString();
		}
	}
}
