/*
 * Drives one round of UI flow. The receive button moves the camera to point 2 and plays the
 * current answer through the tap generator, where retry costs a penalty. Confirm returns the
 * camera to point 0 and offers the two methods. The paper method takes a typed number, then a
 * single cursor click that hits or misses. The metronome method records Space presses as columns
 * until submit, which moves the camera to point 1. Teacher detection or time-up turns all click
 * and Space input off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velvevel.TheFinal.Gameplay{
    public class PlayerInputManager : MonoBehaviour
    {
        public Transform ValidZonePosition;
        public Teacher teacher;
        public Button receiveButton, buttonMethod01, buttonMethod02;
        public Button paperButton;
        public GameObject blank,PaperObj, mCursor, mMetronome;
        Cursor cursorSetting;
        Button receiveButton_retry, receiveButton_comfirm, method02Submit;
        MetronomeScroll metronomeSetting;
        TapGenerator tapGenerator;
        public GameObject ballPrefab;
        public Transform ballStartPosition, ballEndPosition1, ballEndPosition2;
        public CameraPosition cameraPosition;
        public Gradient gradient;
        public Text inputText;
        int inputTextToInt;
        bool interactable = true;


        bool cursorMode,metronomeMode;
        
    /// <summary>
    /// References are found by child index, so mMetronome's hierarchy must keep this order: child
    /// 0's child 1 is the scroll, and children 1, 2 and 3 are retry, confirm and submit.
    /// </summary>
    void Awake()
    {
        cursorSetting = mCursor.transform.GetChild(0).GetComponent<Cursor>();
        metronomeSetting = mMetronome.transform.GetChild(0).GetChild(1).GetComponent<MetronomeScroll>();
        receiveButton_retry = mMetronome.transform.GetChild(1).GetComponent<Button>();
        receiveButton_comfirm = mMetronome.transform.GetChild(2).GetComponent<Button>();
        method02Submit = mMetronome.transform.GetChild(3).GetComponent<Button>();
        tapGenerator = GetComponent<TapGenerator>();
    }
    void Start()
    {
        receiveButton.onClick.AddListener( ShowReceiveMetronome );
        buttonMethod01.onClick.AddListener( ShowPaper );
        buttonMethod02.onClick.AddListener( ShowMetronome );
        method02Submit.onClick.AddListener( HideMetronome );
        receiveButton_retry.onClick.AddListener( MetronomeRetry );
        receiveButton_comfirm.onClick.AddListener( MetronomeComfirm );
        paperButton.onClick.AddListener( ShowCursor );
        teacher.OnDetected += onDetected;
        mGameManager.instance.OnTimeUp += onTimeUp;
    }

    void Update()
    {
        // Both onDetected and onTimeUp set this false, and nothing in this class sets it back.
        // After either, clicks and Space presses are ignored for the rest of the scene.
        if( interactable ){
            if( cursorMode && Input.GetMouseButtonDown(0) ){
            // This penalty is charged before the shot is judged. A miss while currentDirection is
            // 0 or 1 therefore adds 100 + 35 = 135 tolerance.
            if( teacher.currentDirection == 0 || teacher.currentDirection == 1 ){
                teacher.addTolerance(100);
            }
            // A hit sends the number parsed in ShowCursor. A miss sends currentAnswer + 1, which
            // never equals currentAnswer, and also records a mistake.
            if( cursorSetting.shoot() ){
                generateBall(true);
                mGameManager.instance.sendAnswer( inputTextToInt );
            }
            else{
                generateBall(false);
                mGameManager.instance.sendAnswer( mGameManager.instance.currentAnswer + 1 );
                mGameManager.instance.mistakeDetected();
                teacher.addTolerance(35);
            }
            // Cursor mode allows one click. The cursor closes and the gradient fades out whatever
            // the result.
            mCursor.SetActive( false );
            cursorMode = false;
            gradient.Toggle(false);
            }
        
            if( metronomeMode && Input.GetKeyDown(KeyCode.Space) ){
            // Only direction 1 penalises Space. Each press then costs a mistake and 10 tolerance,
            // but the column is still created.
            if( teacher.currentDirection == 1 ){
                mGameManager.instance.mistakeDetected();
                teacher.addTolerance(10);
            }
            metronomeSetting.CreateColumn();
            }
        }
        
    }

    /// <summary>
    /// ballPrefab must carry a paper component. The result picks which end point the ball flies to.
    /// </summary>
    void generateBall(bool Success){
        GameObject ball = Instantiate(ballPrefab);
        ball.transform.position = ballStartPosition.position;
        paper ballMove = ball.GetComponent<paper>();
        ballMove.pointA = ballStartPosition;
        ballMove.pointB = Success ? ballEndPosition1 : ballEndPosition2;
        ballMove.move();
    }

    void onDetected(){
        interactable = false;
    }
    void onTimeUp(){
        interactable = false;
    }
    
    void ShowPaper() {
        buttonMethod01.gameObject.SetActive(false);
        buttonMethod02.gameObject.SetActive(false);
        blank.SetActive(true);
        PaperObj.SetActive(true);
    }
    void ShowCursor() {

        // Text that fails to parse falls back to currentAnswer + 1. For example, "12" sends 12 on
        // a hit, but "abc" sends a value other than the answer. The field is cleared either way.
        if(!int.TryParse(inputText.text, out inputTextToInt)){
            Debug.Log("Input Fail");
            inputTextToInt = mGameManager.instance.currentAnswer + 1;
        }
        else{
            Debug.Log("Input Success :" + inputTextToInt);
        }
        inputText.text = string.Empty;

        blank.SetActive(false);
        PaperObj.SetActive(false);
        cursorMode = true;
        mCursor.SetActive(true);
        cursorSetting.ValidZone.transform.position = ValidZonePosition.position;
        gradient.Toggle(true);
        Debug.Log("Cursor");
    }
    void ShowReceiveMetronome() {
        receiveButton.gameObject.SetActive(false);
        cameraPosition.switchPosition(2);
        mMetronome.SetActive(true);
        receiveButton_retry.gameObject.SetActive(true);
        receiveButton_comfirm.gameObject.SetActive(true);
        method02Submit.gameObject.SetActive(false);
        tapGenerator.generate( mGameManager.instance.currentAnswer );
    }
    void MetronomeRetry() {
        // Retry works only while the generator is idle. Each accepted retry costs a mistake and 20
        // tolerance before the answer replays.
        if( !tapGenerator.isPlaying ){
                mGameManager.instance.mistakeDetected();
                teacher.addTolerance(20);
            tapGenerator.generate( mGameManager.instance.currentAnswer );
            }
    }
    void MetronomeComfirm() {
        // Confirm stops any playback still running and resets the metronome. It also brings up the
        // transmit buttons alongside the two method choices.
        tapGenerator.StopGenerating();
        metronomeSetting.Clear();
        cameraPosition.switchPosition(0);
        mMetronome.SetActive(false);
        mGameManager.instance.transmitButtons.SetActive(true);
        buttonMethod01.gameObject.SetActive(true);
        buttonMethod02.gameObject.SetActive(true);
    }
    
    void ShowMetronome() {
        metronomeMode = true;
        mMetronome.SetActive(true);
        receiveButton_retry.gameObject.SetActive(false);
        receiveButton_comfirm.gameObject.SetActive(false);
        method02Submit.gameObject.SetActive(true);
        buttonMethod01.gameObject.SetActive(false);
        buttonMethod02.gameObject.SetActive(false);
        Debug.Log("Metronome");
    }
    void HideMetronome() {
        metronomeMode = false;
        metronomeSetting.SendOutput();
        metronomeSetting.Clear();
        mMetronome.SetActive(false);
        // The metronome submit path ends at camera point 1. Receiving uses point 2, and confirming
        // returns to point 0.
        cameraPosition.switchPosition(1);
    }
    }
}
