/*
 * Runs a timed round. It counts gameTime down, presents questions in QuestionAnswers order after
 * their nextQuestionWait delays, and scores answers passed to sendAnswer. The round ends on
 * time-up, after the last answer, or when Teacher reports detection. Each ending shows the
 * game-over menu one second later; OnTimeUp is raised for the first two but not for detection. The
 * static instance lets other components such as MetronomeScroll reach the manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Velvevel.TheFinal.Gameplay
{
	public class mGameManager : MonoBehaviour
	{
		public Text scorePanel;
		public Text timePanel;
		public GameObject receiveButton;
		public GameObject transmitButtons;
		public GameObject Blank;
		public GameObject GameOverMenu;
		public AudioSource audioSource;
		public AudioClip[] arrival;
		public int[] QuestionAnswers;
		public float[] nextQuestionWait;
		public float gameTime = 120;

		private int _mistake;
		private int _score;
		private int currentQuestion;
		private int correct;
		private int completed;
		private float accuracy;
		private bool success = true;
		private bool isTimeUp;
		private GameOverMenuManager GOM;
		private Teacher teacher;
		private static mGameManager _instance;
		public delegate void TimeUpEventHandler();
		private TimeUpEventHandler TimeUpEvent;

		public static mGameManager instance {
			get { return _instance; }
		}

		public int currentAnswer{
			// Valid only while currentQuestion is below QuestionAnswers.Length; after the last
			// answer this index is out of range.
			get { return QuestionAnswers [currentQuestion]; }
		}

		public int score{
			get { return _score; }
		}

		public event TimeUpEventHandler OnTimeUp {
			add { TimeUpEvent += value; }
			remove { TimeUpEvent -= value; }
		}

		// Use this for initialization
		void Awake () {
			// Teacher must sit on the same object, since Start subscribes to it.
			_instance = GetComponent<mGameManager>();
			GOM = GameOverMenu.GetComponent<GameOverMenuManager> ();
			teacher = GetComponent <Teacher> ();
		}

		void Start () {
			scorePanel.text = _score.ToString();
			timePanel.text = ((int)gameTime).ToString();
			receiveButton.SetActive (false);
			transmitButtons.SetActive (false);
			StartCoroutine (NextQuestion ());
			teacher.OnDetected += onDetected;
		}
		
		// Update is called once per frame
		void Update () {
			// Min stops gameTime at zero instead of going negative.
			gameTime -= Mathf.Min (Time.deltaTime, gameTime);
			// Shows the ceiling of remaining time, so 0.4 seconds left reads 1 and none left reads 0.
			timePanel.text = Mathf.CeilToInt(gameTime).ToString();
			if (gameTime <= 0 && !isTimeUp) {
				isTimeUp = true;
				ShowGameOverMenu ();
				if (TimeUpEvent != null) {
					TimeUpEvent ();
				}
			}
		}

		/// <summary>
		/// Detection marks failure, which hides the second bonus on the end screen, and ends the
		/// round as the time-up does, once.
		/// </summary>
		void onDetected (){
			if (isTimeUp) return;
			isTimeUp = true;
			success = false;
			ShowGameOverMenu ();
		}

		void ShowGameOverMenu(){
			StartCoroutine (ShowMenuDelay ());
		}

		IEnumerator ShowMenuDelay(){
			yield return new WaitForSeconds (1f);
			Blank.SetActive (true);
			GameOverMenu.SetActive (true);
			GOM.UpdateMenu (_score,completed,_mistake,accuracy,success);
		}

		IEnumerator NextQuestion(){
			// nextQuestionWait needs at least as many entries as QuestionAnswers, because it is
			// indexed by the current question.
			yield return new WaitForSeconds (nextQuestionWait [currentQuestion]);
			audioSource.PlayOneShot (arrival [Random.Range (0, arrival.Length)]);
			receiveButton.SetActive (true);
		}

		public void mistakeDetected(){
			// The mistake count feeds the second bonus on the end screen.
			_mistake++;
		}

		public bool sendAnswer(int value){
			completed++;
			if (value == QuestionAnswers [currentQuestion]) {
				correct++;
				_score += 100;
				// Accuracy divides by all questions, not by answers given: three right out of four
				// gives 0.75.
				accuracy = (float)correct / QuestionAnswers.Length;
				scorePanel.text = _score.ToString ();
				currentQuestion++;
				if (currentQuestion < QuestionAnswers.Length) {
					StartCoroutine (NextQuestion ());
				} else {
					// Answering the last question, right or wrong, ends the round as a time-up
					// does.
					isTimeUp = true;
					ShowGameOverMenu ();
					if (TimeUpEvent != null) {
						TimeUpEvent ();
					}
				}
				return true;
			} else {
				// A wrong answer still advances to the next question and leaves the score
				// unchanged.
				currentQuestion++;
				if (currentQuestion < QuestionAnswers.Length) {
					StartCoroutine (NextQuestion ());
				} else {
					isTimeUp = true;
					ShowGameOverMenu ();
					if (TimeUpEvent != null) {
						TimeUpEvent ();
					}
				}
				return false;
			}
		}
	}
}
