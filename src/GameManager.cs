/*
 * Runs the whole game as a singleton MonoBehaviour, from loading to game over. GameInit waits for
 * a login callback and a banner callback, initializes the managers, creates the player's car and
 * enters Main. GameStart or GameReStart switch to Play and call Reset, which starts the
 * CreateEnemyCar spawn loop. The hit callbacks SetScore, SetCriticalScore and SetFail change the
 * shared score, critical and heart counters, and losing the last heart runs Fail, which opens
 * Result. From Main or Result the inventory can be entered and left again, and currentState and
 * prevState decide which panels come back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LocalNotification;

public class GameManager : MonoBehaviourSingleton<GameManager>
{
    /// <summary>
    /// Screen flow states. currentState gates drag input in Update and entry to the inventory, and
    /// prevState records where EnterToCarInven came from so ExitToMain can go back there.
    /// </summary>
    enum GameState : int
    {
        None,
        Main,
        Result,
        Play,
        Inventory,
    }

    /// <summary>
    /// Notification ids backed by int values, matching the int id parameter of SendNotification.
    /// </summary>
    public enum NotificationID : int
    {
        FREEBOX,
    }

    #region Object

    /// <summary>
    /// Every state change copies currentState here first; ExitToMain relies on this to return from
    /// the inventory to the state it was entered from.
    /// </summary>
    private GameState prevState;
    private GameState currentState;

    [SerializeField] public CameraMove mainCamera;              //Camera

    /// <summary>
    /// Box animation object that OpenMyCarRandomBox activates, parenting the newly won car under
    /// its RandomBoxPref/NewCar child.
    /// </summary>
    [SerializeField] private GameObject myCarRandomBox;

    [SerializeField] public GameObject bannerSystem;            //배너시스템

    [SerializeField] public CarDriftTarget carDriftTarget;      //카메라 차량추적 변수

    [SerializeField] public GameObject canvas;

    [SerializeField] public GameObject UI_Main;

    [SerializeField] public GameObject UI_Result;

    [SerializeField] public GameObject UI_InGame;

    [SerializeField] public GameObject UI_Inven;

    [SerializeField] public GameObject UI_mainLoading;

    [SerializeField] public GameObject UI_mainLogo;



    [SerializeField] GameObject btn_start;

    [SerializeField] GameObject btn_restart;

    [SerializeField] Text label_Score;
    [SerializeField] Text label_ResultScore;
    [SerializeField] Text label_Criticalevent;

    [SerializeField] Text label_MaxScore;

    /// <summary>
    /// Shown by ShowNewRecord for the length of its UI_Highscore_Appear clip.
    /// </summary>
    [SerializeField] GameObject label_NewScore;

    public GameObject InvenGold;

    public Text label_InvenGold;

    public Text label_InvenCarName;

    [SerializeField] public GameObject btn_FreeGold;

    [SerializeField] public GameObject btn_AdsGold;

    [SerializeField] public GameObject btn_BuyCar;

    [SerializeField] public Text label_GetGold;
    /// <summary>
    /// Played by PlayGoldEffect, whose duration sets how long the result panel stays hidden.
    /// </summary>
    [SerializeField] public ParticleSystem GetGoldParticle;


    /// <summary>
    /// Shows failCount, the hearts left in the round.
    /// </summary>
    [SerializeField] Text heart;

    /// <summary>
    /// Shows the seconds elapsed in the current drop table step; the count restarts at zero when
    /// the step advances.
    /// </summary>
    [SerializeField] Text time_label;

    /// <summary>
    /// Shows the index of the current DropTable2 row.
    /// </summary>
    [SerializeField] Text step_label;

    public GameObject MyCar;

    #endregion

    /// <summary>
    /// True from Reset until the last heart is lost in SetFail; SetFail ignores misses and Update
    /// ignores drags while it is false.
    /// </summary>
    public bool IsGameStart
    {
        get { return gameStart; }
    }

    #region Var

    /// <summary>
    /// The car in the scene, created by SetMyCar or SelectCar or taken from the random box; Update
    /// moves it, and Reset points the camera and drift target at it.
    /// </summary>
    GameObject MyCarIns;

    /// <summary>
    /// Hearts left; Reset loads it from GameConfig.heart and SetFail counts it down to zero.
    /// </summary>
    int failCount = 5;
    /// <summary>
    /// Pointer position from the previous frame of a drag; Update subtracts it from the current
    /// position so each frame moves the car by that frame's delta only.
    /// </summary>
    Vector3 mousePos;
    bool mouseMove;
    Vector3 mouseStartPos;
    float mouseStarTime;

    bool gameStart;

    int scoreCount;
    int scoreMax;

    /// <summary>
    /// Critical hits in a row since the last normal hit, miss or critical level-up.
    /// </summary>
    int criticalCount;
    /// <summary>
    /// Critical level passed to MyCar.SetCritical and SetScale. CriticalSuccess raises it up to
    /// criticalTable.Length, and each normal hit or miss lowers it by one, never below zero.
    /// </summary>
    int criticalApplyCount;
    int criticalFailCount;

    /// <summary>
    /// Current DropTable2 row; CreateEnemyCar takes its timing, speeds and spawn ranges from it.
    /// </summary>
    GameConfig.GameInfo tableInfo;

    /// <summary>
    /// Enemies spawned this round. Reset destroys whatever is left, and RemoveEnemyCar takes an
    /// entry out without destroying it.
    /// </summary>
    List<GameObject> CreateEnemyCarList = new List<GameObject>();

    /// <summary>
    /// Handle of the running spawn loop so Reset and Fail can stop it.
    /// </summary>
    Coroutine createEnemyCar;
    /// <summary>
    /// Real time read just before each wait in the spawn loop; OnApplicationPause refreshes it on
    /// resume so the paused span is not added to the step timer.
    /// </summary>
    float createEnemyCheckTime;

    /// <summary>
    /// World units of car movement per screen pixel of drag, computed once in Start.
    /// </summary>
    float inputMovetPerPixel;
    /// <summary>
    /// Makes the bottom banner request happen only once, at the end of the first game over.
    /// </summary>
    bool bottomBannerInit;

    int adCount;

    /// <summary>
    /// Set on the first new record of a round; Reset clears it for the next round.
    /// </summary>
    bool IsMaxScore;
    /// <summary>
    /// Running ShowNewRecord coroutine, stopped before a new one starts.
    /// </summary>
    Coroutine ShowMaxScore;

    #endregion

    #region MainLogic

    void Start()
    {
        prevState = GameState.None;
        currentState = GameState.None;

        // Maps the configured fraction of the screen width to the car's full x range. Example:
        // input_x_min -3, input_x_max 3, a 1080 pixel screen and input_width 0.5 give 6 / 540 ≈
        // 0.011 units per pixel, so dragging across half the screen moves the car from one edge of
        // its range to the other.
        inputMovetPerPixel = (MonoBehaviourSingleton<GameConfig>.instance.input_x_max - MonoBehaviourSingleton<GameConfig>.instance.input_x_min) / (Screen.width * MonoBehaviourSingleton<GameConfig>.instance.input_width);

        // Both states stay None until GameInit finishes, so during loading Escape quits and
        // EnterToCarInven does nothing.
        StartCoroutine(GameInit());
    }

    void Update()
    {
        // In the inventory the back key returns to the previous screen; in every other state it
        // asks the native layer to quit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(currentState == GameState.Inventory)
            {
                ExitToMain();
            }
            else
            {
                MonoBehaviourSingleton<NativeComs>.instance.ExitGame();
            }
        }

        // A press starts a drag from the current pointer position and a release ends it.
        if (Input.GetMouseButtonDown(0))
        {
            mouseMove = true;
            mousePos = Input.mousePosition;
            mouseStartPos = mousePos;

            mouseStarTime = Time.realtimeSinceStartup;
        }
        if (Input.GetMouseButtonUp(0))
        {
            mouseMove = false;
        }

        if (mouseMove)
        {
            Vector3 currentMousePos = Input.mousePosition;
            Vector3 mouseMovement = currentMousePos - mousePos;

            // In Play the car follows horizontal drag only while gameStart is true, so it stays
            // put between game over and restart.
            if (currentState == GameState.Play)
            {
                if (gameStart)
                {
                    Vector3 movePos = Vector3.zero;

                    movePos.x =  mouseMovement.x * inputMovetPerPixel;
                    
                    MyCarIns.transform.position += movePos;

                    // After the move, the x position is clamped to the configured range so the car
                    // cannot leave the road.
                    if(MyCarIns.transform.position.x < MonoBehaviourSingleton<GameConfig>.instance.input_x_min)
                    {
                        movePos = MyCarIns.transform.position;
                        movePos.x = MonoBehaviourSingleton<GameConfig>.instance.input_x_min;
                        MyCarIns.transform.position = movePos;
                    }
                    else if(MyCarIns.transform.position.x > MonoBehaviourSingleton<GameConfig>.instance.input_x_max)
                    {
                        movePos = MyCarIns.transform.position;
                        movePos.x = MonoBehaviourSingleton<GameConfig>.instance.input_x_max;
                        MyCarIns.transform.position = movePos;
                    }
                }
            }
            else if(currentState == GameState.Inventory)
            {
                // In the inventory the drag pans the showroom camera at 70% of the in-game rate.
                Vector3 movePos = Vector3.zero;
                

                movePos.x = mouseMovement.x * inputMovetPerPixel * 0.7f;

                MonoBehaviourSingleton<MyCarManager>.instance.MoveCamera(movePos);
            }

            // Stores this frame's position so the next frame measures a fresh delta.
            mousePos = currentMousePos;
        }
    }

    /// <summary>
    /// Loading sequence run once from Start. It hides every panel, waits for login, shows the
    /// banner, initializes the managers and then reveals the main menu.
    /// </summary>
    IEnumerator GameInit()
    {
        bannerSystem.SetActive(true);

        canvas.SetActive(true);

        UI_mainLoading.SetActive(true);
        UI_Main.SetActive(false);
        UI_InGame.SetActive(false);
        UI_Result.SetActive(false);
        UI_Inven.SetActive(false);
        UI_mainLogo.SetActive(false);

        mainCamera.gameObject.SetActive(true);
        myCarRandomBox.SetActive(false);

        MonoBehaviourSingleton<MyCarManager>.instance.gameObject.SetActive(false);

        InvenGold.gameObject.SetActive(false);

        label_InvenCarName.gameObject.SetActive(false);

        GetGoldParticle.gameObject.SetActive(false);

        label_GetGold.gameObject.SetActive(false);

        label_NewScore.gameObject.SetActive(false);

        yield return new WaitForSeconds(1.0f);

        //Log In GPGS

        bool GPGSLoginShow = false;
        bool GPGSLoginExit = false;
        // Starts the login once, then checks every second until its callback sets the flag. The
        // loop has no timeout, so loading waits until the callback runs.
        while (true)
        {
            if (GPGSLoginShow == false)
            {
                GPGSLoginShow = true;

                MonoBehaviourSingleton<GooglePlayGame>.instance.LoginGPGS(delegate {
                    GPGSLoginExit = true;
                });
            }

            if (GPGSLoginExit) { break; }

            yield return new WaitForSeconds(1.0f);
        }

        yield return new WaitForSeconds(2.0f);

        bool bannerShow = false;
        bool bannerExit = false;
        // Uses the same pattern for the banner: it is shown once and the loop waits until its
        // completion callback fires.
        while (true)
        {
            if (bannerShow == false)
            {
                bannerShow = true;
                bannerSystem.GetComponent<BannerSystem>().Show(delegate ()
                {
                    bannerExit = true;
                });
            }

            if (bannerExit) { break; }

            yield return new WaitForSeconds(1.0f);
        }

        bannerSystem.SetActive(false);

        // Managers are initialized only after the banner closes. LoadMyCarInfo runs before
        // SetMyCar below, which reads the selected car from MyCarManager.
        MonoBehaviourSingleton<BGManager>.instance.InitBG();
        MonoBehaviourSingleton<MyCarManager>.instance.InitInventory();
        MonoBehaviourSingleton<MyCarManager>.instance.LoadMyCarInfo();
        MonoBehaviourSingleton<EnemyCarManager>.instance.Init();

        LoadMaxScoreInfo();

        yield return new WaitForSeconds(2.0f);

        UI_mainLoading.SetActive(false);

        StartCoroutine(PlayUIAnim(UI_Main, "Canvas_Main_In", true));

        UI_mainLogo.SetActive(true);
        UI_mainLogo.GetComponent<Animation>().Play("UI_Logo_Appear_3d");
        MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_Logo);
        // The start button stays hidden while the logo plays. It reappears in the same frame in
        // which SetMyCar creates the car.
        btn_start.SetActive(false);

        yield return new WaitForSeconds(2.0f);

        btn_start.SetActive(true);

        MonoBehaviourSingleton<SoundManager>.instance.PlayBGSound();

        SetMyCar();

        // Only after this switch to Main can EnterToCarInven and the back key's inventory branch
        // take effect.
        prevState = currentState;
        currentState = GameState.Main;
    }

    void LoadMaxScoreInfo()
    {
        // The record is kept in PlayerPrefs under MaxScoreInfo, with 0 if none is saved; Fail
        // writes it back.
        scoreMax = PlayerPrefs.GetInt("MaxScoreInfo", 0);
        label_MaxScore.text = scoreMax.ToString();
    }

    public void GameStart()
    {
        StartCoroutine(GameStartReady());
    }

    /// <summary>
    /// Plays the departure animation and a 2.5 second background run-up, and swaps the main panel
    /// for the in-game panel. It then switches to Play and starts the round through Reset.
    /// </summary>
    IEnumerator GameStartReady()
    {
        MyCarIns.GetComponent<MyCar>().PlayAni("Car_Selected_01", false);

        float animTime = 2.5f;

        MonoBehaviourSingleton<BGManager>.instance.SetSpeed(50.0f);

        MonoBehaviourSingleton<BGManager>.instance.StartMoveBG(animTime, true);

        StartCoroutine(PlayUIAnim(UI_Main, "Canvas_Main_Out", false));
        UI_mainLogo.SetActive(false);
        StartCoroutine(PlayUIAnim(UI_InGame, "Canvas_Play_In", true));

        label_Criticalevent.gameObject.SetActive(false);
        label_ResultScore.text = string.Empty;

        // The state stays Main during the run-up, so drags do not move the car until Play begins.
        yield return new WaitForSeconds(animTime);

        prevState = currentState;
        currentState = GameState.Play;

        Reset();
    }

    /// <summary>
    /// Restarts from the result screen without the run-up: the result panel plays out and a new
    /// round starts at once.
    /// </summary>
    public void GameReStart()
    {
        StartCoroutine(PlayUIAnim(UI_Result, "Canvas_Result_Out", false));

        prevState = currentState;
        currentState = GameState.Play;

        Reset();
    }

    /// <summary>
    /// Clones the selected car prefab at the origin and assigns the prefab's CarIndex to the
    /// clone's MyCar.
    /// </summary>
    void SetMyCar()
    {
        GameObject myCarObj = MonoBehaviourSingleton<MyCarManager>.instance.GetSelectCar();

        MyCarIns = Instantiate(myCarObj);
        MyCarIns.transform.position = Vector3.zero;

        MyCarIns.GetComponent<MyCar>().CarIndex = myCarObj.GetComponent<MyCar>().CarIndex;
    }

    public void StartMyCar()
    {
        MyCarIns.GetComponent<MyCar>().SetStart(true);
    }

    /// <summary>
    /// Spawn loop for one round, ticking about 60 times a second on real time. Each DropTable2 row
    /// lasts tableInfo.time seconds and sets the speeds and the car scale; after the last row its
    /// settings stay in effect. Every drop_time seconds one enemy is placed on a start lane and
    /// aimed at a target lane, both picked from the row's ranges.
    /// </summary>
    IEnumerator CreateEnemyCar()
    {
        int dropCount = MonoBehaviourSingleton<GameConfig>.instance.drop_x.Length;

        scoreCount = 0;
        label_Score.text = scoreCount.ToString();
        heart.text = failCount.ToString();

        float time = 0.0f;
        float dropTime = 0.0f;
        int currentIndex = 0;

        // Lanes are numbered relative to the middle of drop_x. Example: five drop_x entries give
        // centerIndex 2 and lanes -2..2, and lane n reads drop_x[n + 2].
        int centerIndex = dropCount / 2;

        int minIndex = -dropCount / 2;
        int maxIndex = dropCount / 2;

        List<int> startPos = new List<int>();
        List<int> targetPos = new List<int>();

        // An empty drop table ends spawning at once; the score and hearts labels are already set.
        if (MonoBehaviourSingleton<GameConfig>.instance.DropTable2.Count == 0) { yield break; }

        tableInfo = MonoBehaviourSingleton<GameConfig>.instance.DropTable2[currentIndex];

        int prevStartIndex = 0;

        MonoBehaviourSingleton<BGManager>.instance.SetSpeed(tableInfo.BGSpeed);
        MyCarIns.GetComponent<MyCar>().SetBGSpeed(tableInfo.DustSpeed, tableInfo.StreamSpeed);
        MyCarIns.GetComponent<MyCar>().SetScale(tableInfo.car_diameter, criticalApplyCount);

        step_label.text = currentIndex.ToString();

        // Zero on the first pass, then the real time measured around the previous wait.
        float timeDelta = 0.0f;

        while (true)
        {
            time_label.text = string.Format("{0:F1}", time);

            // Moves to the next row when its time runs out. On the last row currentIndex goes past
            // the end, the count check fails and that row stays.
            if (time > tableInfo.time)
            {
                currentIndex++;

                if (MonoBehaviourSingleton<GameConfig>.instance.DropTable2.Count > currentIndex)
                {
                    tableInfo = MonoBehaviourSingleton<GameConfig>.instance.DropTable2[currentIndex];

                    MonoBehaviourSingleton<BGManager>.instance.SetSpeed(tableInfo.BGSpeed);
                    MyCarIns.GetComponent<MyCar>().SetBGSpeed(tableInfo.DustSpeed, tableInfo.StreamSpeed);
                    MyCarIns.GetComponent<MyCar>().SetScale(tableInfo.car_diameter, criticalApplyCount);

                    dropTime = 0.0f;
                    time = 0.0f;

                    step_label.text = currentIndex.ToString();
                }
            }

            // Spawns at most one enemy per tick, and subtracting drop_time below keeps the
            // leftover time. Example: with drop_time 0.5, a dropTime of 0.53 spawns one enemy and
            // carries 0.03 into the next interval.
            dropTime += timeDelta;
            if (dropTime > tableInfo.drop_time)
            {
                GameObject enemyCarObj = MonoBehaviourSingleton<EnemyCarManager>.instance.GetEnemyCar();

                startPos.Clear();

                // Candidate lane offsets run from startMin to startMax inclusive, skipping those
                // closer to zero than startInterval. Example: range -2..2 with startInterval 1
                // gives {-2, -1, 1, 2}.
                for (int i = tableInfo.startMin; i < tableInfo.startMax + 1; i++)
                {
                    if (tableInfo.startInterval > Mathf.Abs(i)) { continue; }

                    startPos.Add(i);
                }

                // The start lane is the previous start lane shifted by a random offset and clamped
                // to the outer lanes; if it lands on the previous lane it is mirrored across the
                // centre. Example with lanes -2..2: previous 2 plus offset 1 gives 3, clamped to
                // 2, equal to previous, so the lane becomes -2.
                int trackIndex = prevStartIndex; 
                if (startPos.Count > 0) { trackIndex += startPos[Random.Range(0, startPos.Count)]; }

                if (trackIndex < minIndex) { trackIndex = minIndex; }
                if (trackIndex > maxIndex) { trackIndex = maxIndex; }
                if(trackIndex == prevStartIndex) { trackIndex = prevStartIndex * -1;  }

                float startPosX = MonoBehaviourSingleton<GameConfig>.instance.drop_x[trackIndex + centerIndex];



                targetPos.Clear();

                // The target lane is picked the same way relative to the start lane and clamped
                // but never mirrored, so it may equal the start lane.
                for (int i = tableInfo.targetMin; i < tableInfo.targetMax + 1; i++)
                {
                    if (tableInfo.targetInterval > Mathf.Abs(i)) { continue; }

                    targetPos.Add(i);
                }

                int targetIndex = trackIndex;
                if (targetPos.Count > 0) { targetIndex += targetPos[Random.Range(0, targetPos.Count)]; }

                if (targetIndex < minIndex) { targetIndex = minIndex; }
                if (targetIndex > maxIndex) { targetIndex = maxIndex; }

                float targetPosX = MonoBehaviourSingleton<GameConfig>.instance.drop_x[targetIndex + centerIndex];



                // The enemy starts at start_z on the start lane, turned 180 degrees on y. It is
                // then scaled and sent toward targetPosX at the row's speed, carrying the
                // configured gold value.
                enemyCarObj.transform.position = new Vector3(startPosX, 0.0f, MonoBehaviourSingleton<GameConfig>.instance.start_z);

                enemyCarObj.transform.rotation = Quaternion.Euler(new Vector3(0, 180.0f, 0.0f));

                enemyCarObj.GetComponent<EnemyCar>().SetScale(tableInfo.ball_diameter);

                enemyCarObj.GetComponent<EnemyCar>().SetVelocity(tableInfo.drop_veclocity, targetPosX);

                enemyCarObj.GetComponent<EnemyCar>().SetCoin(MonoBehaviourSingleton<GameConfig>.instance.GetGold_Play);

                // Tracked so Reset can destroy it.
                CreateEnemyCarList.Add(enemyCarObj);

                // Remembered as the base for the next spawn's start lane.
                prevStartIndex = trackIndex;

                dropTime -= tableInfo.drop_time;
            }

            // Uses real time rather than Time.deltaTime; the measured delta feeds both timers on
            // the next pass.
            createEnemyCheckTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(0.016666f);
            timeDelta = Time.realtimeSinceStartup - createEnemyCheckTime;
            time += timeDelta;

        }
    }

    /// <summary>
    /// Normal hit: adds a point, breaks the critical streak and lowers the critical level by one
    /// through CriticalCancel. It then checks the record and reports the score to achievements.
    /// </summary>
    public void SetScore(GameObject enemy)
    {
        scoreCount++;

        label_Score.text = scoreCount.ToString();
        criticalCount = 0;
        CriticalCancel();

        if(scoreCount > scoreMax)
        {
            SetMaxScore(scoreCount);
        }

        MonoBehaviourSingleton<GooglePlayGame>.instance.SetAchievemntScore(scoreCount);
    }

    /// <summary>
    /// Critical hit: adds a point and extends the streak. Reaching GameConfig.critical_count hits
    /// in a row raises the critical level and flashes the critical label. Example: with
    /// critical_count 3, three critical hits in a row give level 1 and reset the streak to 0.
    /// </summary>
    public void SetCriticalScore(GameObject enemy)
    {
        scoreCount++;
        label_Score.text = scoreCount.ToString();

        criticalCount++;
        criticalFailCount = 0;

        StartCoroutine(BumperFlashEffect());

        if (criticalCount >= MonoBehaviourSingleton<GameConfig>.instance.critical_count)
        {
            CriticalSuccess();

            StartCoroutine(CriticalEffect());
        }

        if (scoreCount > scoreMax)
        {
            SetMaxScore(scoreCount);
        }

        MonoBehaviourSingleton<GooglePlayGame>.instance.SetAchievemntScore(scoreCount);
    }

    IEnumerator BumperFlashEffect()
    {
        // sharedMaterial is the asset material, so the colour change shows on every renderer that
        // uses it; Reset sets it back to white.
        Material mat = MyCarIns.GetComponent<MyCar>().bumper.GetComponent<MeshRenderer>().sharedMaterial;

        // Three red and white blinks of 0.03 seconds each, ending on white.
        mat.color = new Color(1.0f, 0.0f, 0.0f);
        yield return new WaitForSeconds(0.03f);
        mat.color = new Color(1.0f, 1.0f, 1.0f);
        yield return new WaitForSeconds(0.03f);

        mat.color = new Color(1.0f, 0.0f, 0.0f);
        yield return new WaitForSeconds(0.03f);
        mat.color = new Color(1.0f, 1.0f, 1.0f);
        yield return new WaitForSeconds(0.03f);

        mat.color = new Color(1.0f, 0.0f, 0.0f);
        yield return new WaitForSeconds(0.03f);
        mat.color = new Color(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Shows the critical label for half a second.
    /// </summary>
    IEnumerator CriticalEffect()
    {
        label_Criticalevent.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        label_Criticalevent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Miss: does nothing once the round is over. Otherwise it breaks the streak, lowers the
    /// critical level, costs one heart and starts Fail when no hearts remain.
    /// </summary>
    public void SetFail()
    {
        if (gameStart == false) { return; }

        criticalCount = 0;
        CriticalCancel();

        failCount--;

        if (failCount <= 0)
        {
            // game over
            gameStart = false;
            // gameStart is already false when Fail starts, so misses during the game over sequence
            // are ignored and drags no longer move the car.
            StartCoroutine(Fail());
        }

        heart.text = failCount.ToString();
    }

    /// <summary>
    /// Game over sequence. It stops spawning and plays the end camera and car animation; after two
    /// seconds it saves the record and the play count, reports to Play Games, may show an
    /// interstitial, and then opens the result screen.
    /// </summary>
    IEnumerator Fail()
    {
        if (createEnemyCar != null)
        {
            StopCoroutine(createEnemyCar);
        }

        mainCamera.GameEnd();

        mainCamera.PlayCamera("Camera_GameEnd_01");

        MyCarIns.GetComponent<MyCar>().GameEnd();

        yield return new WaitForSeconds(2.0f);

        failCount = 0;

        label_ResultScore.gameObject.SetActive(true);
        label_ResultScore.text = "Game Over\n" + scoreCount;

        // SetMaxScore already raised scoreMax during play; it is only written to PlayerPrefs here.
        PlayerPrefs.SetInt("MaxScoreInfo", scoreMax);

        // The play count persists across sessions and is sent to achievements after it is
        // incremented.
        int playGameCount = PlayerPrefs.GetInt("PlayGameCount", 0);

        PlayerPrefs.SetInt("PlayGameCount", ++playGameCount);
        MonoBehaviourSingleton<GooglePlayGame>.instance.SetAchievemntGame(playGameCount);

        MonoBehaviourSingleton<GooglePlayGame>.instance.SendBoardScore(scoreCount);

        // ShowGameEndAds works as a percentage: the integer Random.Range returns 0 to 99, so a
        // value of 30 shows the ad on about 30 of every 100 game overs.
        int showAds = UnityEngine.Random.Range(0, 100);
        if(showAds < MonoBehaviourSingleton<GameConfig>.instance.ShowGameEndAds)
        {
            bool flag = false;
            bool flagExit = false;
            // Waits for the interstitial's closing callback, checking once a second.
            while(true)
            {
                if(flag == false)
                {
                    flag = true;

                    MonoBehaviourSingleton<GoogleAdmob>.instance.ShowInterstitial(delegate {
                        flagExit = true;
                    });
                }

                if (flagExit) { break; }

                yield return new WaitForSeconds(1.0f);
            }
        }
        else
        {
            // Without an ad, a fixed two second pause takes its place.
            yield return new WaitForSeconds(2.0f);
        }

        prevState = currentState;
        currentState = GameState.Result;

        StartCoroutine(PlayUIAnim(UI_Result, "Canvas_Result_In", true));

        label_ResultScore.gameObject.SetActive(false);

        btn_restart.gameObject.SetActive(false);
        label_GetGold.gameObject.SetActive(false);

        if (MonoBehaviourSingleton<GoldManager>.instance.EnableAdsGold)
        {
            btn_AdsGold.SetActive(true);
        }
        else
        {
            btn_AdsGold.SetActive(true);
        }

        if (MonoBehaviourSingleton<GoldManager>.instance.EnableFreeGold)
        {
            btn_FreeGold.SetActive(true);
        }
        else
        {
            btn_FreeGold.SetActive(true);
        }

        SetGoldBoxInfo();

        label_Criticalevent.gameObject.SetActive(false);
        MonoBehaviourSingleton<BGManager>.instance.SetMoveBG(false);
        MyCarIns.GetComponent<MyCar>().SetStart(false);

        yield return new WaitForSeconds(2.0f);

        btn_restart.gameObject.SetActive(true);

        if (bottomBannerInit == false)
        {
            MonoBehaviourSingleton<GoogleAdmob>.instance.RequestBanner();

            bottomBannerInit = true;
        }
    }

    /// <summary>
    /// Raises the critical level by one, up to criticalTable.Length. At the cap it returns before
    /// clearing the streak, so criticalCount stays at or above critical_count and every further
    /// critical hit calls this again and shows the critical label.
    /// </summary>
    void CriticalSuccess()
    {
        criticalApplyCount++;

        if (criticalApplyCount > MonoBehaviourSingleton<GameConfig>.instance.criticalTable.Length)
        {
            criticalApplyCount = MonoBehaviourSingleton<GameConfig>.instance.criticalTable.Length;
            return;
        }

        criticalCount = 0;

        MyCarIns.GetComponent<MyCar>().SetCritical(criticalApplyCount);
    }

    /// <summary>
    /// Lowers the critical level by one, stopping at zero, and applies it to the car. It runs on
    /// every normal hit and every miss.
    /// </summary>
    void CriticalCancel()
    {
        criticalApplyCount--;

        if (criticalApplyCount < 0)
        {
            criticalApplyCount = 0;
        }

        MyCarIns.GetComponent<MyCar>().SetCritical(criticalApplyCount);
    }

    /// <summary>
    /// Starts a round. It destroys leftover enemies, zeroes the counters, restores the bumper
    /// colour, restarts the spawn loop and points the camera and drift target at the current car;
    /// it reads MyCarIns, so a car must already exist.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < CreateEnemyCarList.Count; i++)
        {
            Destroy(CreateEnemyCarList[i]);
        }
        CreateEnemyCarList.Clear();

        criticalCount = 0;
        criticalApplyCount = 0;
        criticalFailCount = 0;

        failCount = 0;
        scoreCount = 0;
        IsMaxScore = false;



        label_Score.gameObject.SetActive(true);
        label_Score.text = scoreCount.ToString();

        heart.text = failCount.ToString();

        label_ResultScore.text = string.Empty;

        label_Criticalevent.gameObject.SetActive(false);

        Material mat = MyCarIns.GetComponent<MyCar>().bumper.GetComponent<MeshRenderer>().sharedMaterial;

        mat.color = new Color(1.0f, 1.0f, 1.0f);

        // gameStart is set before spawning begins so SetFail counts misses from the first enemy.
        gameStart = true;

        // Stops any earlier spawn loop so only one runs at a time.
        if (createEnemyCar != null)
        {
            StopCoroutine(createEnemyCar);
        }

        // StartCoroutine runs CreateEnemyCar up to its first yield at once, so the heart label
        // written above already shows this value when Reset returns.
        failCount = MonoBehaviourSingleton<GameConfig>.instance.heart;

        createEnemyCar = StartCoroutine(CreateEnemyCar());

        mainCamera.Reset();
        mainCamera.target = MyCarIns;

        carDriftTarget.target = MyCarIns.transform;

        MyCarIns.SetActive(true);
        MyCarIns.transform.position = Vector3.zero;

        MonoBehaviourSingleton<BGManager>.instance.SetMoveBG(true);
    }

    /// <summary>
    /// Removes the enemy from the tracking list only; the object itself is left alive.
    /// </summary>
    public void RemoveEnemyCar(GameObject enemy)
    {
        CreateEnemyCarList.Remove(enemy);
    }

    

    #endregion

    #region Button

    public void ShowReaderBoard()
    {
        MonoBehaviourSingleton<GooglePlayGame>.instance.ShowLeaderBoard();
    }

    public void ShowAchievementUI()
    {
        MonoBehaviourSingleton<GooglePlayGame>.instance.ShowAchievementUI();
    }

    #endregion

    #region Global Function

    public void PlayCamera(string name)
    {
        mainCamera.PlayCamera(name);
    }

    public void MyCarEffect(int dir)
    {
        MyCarIns.GetComponent<MyCar>().Effect(dir);
    }

    public void AddGold(int point)
    {
        MonoBehaviourSingleton<GoldManager>.instance.AddGold(point);
    }

    #endregion

    #region Score

    /// <summary>
    /// Raises the record in memory and on its label on every call; PlayerPrefs is updated only in
    /// Fail.
    /// </summary>
    public void SetMaxScore(int score)
    {
        scoreMax = score;
        label_MaxScore.text = scoreMax.ToString();

        // The new record shows once a game.
        if (IsMaxScore)
            return;
        IsMaxScore = true;

        // Stopping an earlier popup coroutine keeps its final hide step from cutting the new
        // animation short.
        if (ShowMaxScore != null)
        {
            StopCoroutine(ShowMaxScore);
        }
        ShowMaxScore = StartCoroutine(ShowNewRecord());
    }

    /// <summary>
    /// Plays the record popup and hides it again after the clip's length.
    /// </summary>
    IEnumerator ShowNewRecord()
    {
        label_NewScore.gameObject.SetActive(true);
        label_NewScore.GetComponent<Animation>().Stop();
        label_NewScore.GetComponent<Animation>().Play("UI_Highscore_Appear");

        float time = label_NewScore.GetComponent<Animation>().GetClip("UI_Highscore_Appear").length;
        yield return new WaitForSeconds(time);

        label_NewScore.gameObject.SetActive(false);
    }

    #endregion

    #region Car

    /// <summary>
    /// Shows the buy button with its Able child when gold covers carRandomBoxGoldPrice, and with
    /// its Unable child otherwise; both carry the current gold over the price. Example: 300 gold
    /// and a price of 500 show Unable with Buy Car(300/500).
    /// </summary>
    public void SetGoldBoxInfo()
    {
        if (MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint >= MonoBehaviourSingleton<GoldManager>.instance.carRandomBoxGoldPrice)
        {
            btn_BuyCar.SetActive(true);
            btn_BuyCar.transform.FindChild("Able").gameObject.SetActive(true);
            btn_BuyCar.transform.FindChild("Unable").gameObject.SetActive(false);
            btn_BuyCar.transform.FindChild("Able").GetComponent<Text>().text = "Buy Car(" + MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint + "/" + MonoBehaviourSingleton<GoldManager>.instance.carRandomBoxGoldPrice + ")";
        }
        else
        {
            btn_BuyCar.SetActive(true);
            btn_BuyCar.transform.FindChild("Able").gameObject.SetActive(false);
            btn_BuyCar.transform.FindChild("Unable").gameObject.SetActive(true);
            btn_BuyCar.transform.FindChild("Unable").GetComponent<Text>().text = "Buy Car(" + MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint + "/" + MonoBehaviourSingleton<GoldManager>.instance.carRandomBoxGoldPrice + ")";
        }
    }

    /// <summary>
    /// Opens the car inventory, but only from Main or Result. It hides the play car, the main
    /// camera and the background, plays out the panels that were shown, and brings up the showroom
    /// focused on the current car; prevState keeps the state it came from.
    /// </summary>
    public void EnterToCarInven()
    {
        if (currentState != GameState.Main && currentState != GameState.Result) { return; }

        MyCarIns.SetActive(false);

        mainCamera.gameObject.SetActive(false);

        MonoBehaviourSingleton<MyCarManager>.instance.gameObject.SetActive(true);

        MonoBehaviourSingleton<BGManager>.instance.gameObject.SetActive(false);

        if (currentState == GameState.Main)
        {
            StartCoroutine(PlayUIAnim(UI_Main, "Canvas_Main_Out", false));
            UI_mainLogo.SetActive(false);
        }
        else if (currentState == GameState.Result)
        {
            StartCoroutine(PlayUIAnim(UI_InGame, "Canvas_Play_Out", false));
            StartCoroutine(PlayUIAnim(UI_Result, "Canvas_Result_Out", false));
        }

        StartCoroutine(PlayUIAnim(UI_Inven, "Canvas_Inven_In", true));

        MonoBehaviourSingleton<MyCarManager>.instance.MoveToTarget(MyCarIns);
        MonoBehaviourSingleton<MyCarManager>.instance.UpdateMyCarInfo();

        prevState = currentState;
        currentState = GameState.Inventory;

        mainCamera.Reset();
    }

    /// <summary>
    /// Leaves the inventory for the state saved in prevState and restores that state's panels. The
    /// car goes back to the origin with unit scale and no rotation.
    /// </summary>
    public void ExitToMain()
    {
        MyCarIns.SetActive(true);

        mainCamera.gameObject.SetActive(true);

        MonoBehaviourSingleton<MyCarManager>.instance.gameObject.SetActive(false);

        MonoBehaviourSingleton<BGManager>.instance.gameObject.SetActive(true);

        StartCoroutine(PlayUIAnim(UI_Inven, "Canvas_Inven_Out", false));

        if (prevState == GameState.Main)
        {
            StartCoroutine(PlayUIAnim(UI_Main, "Canvas_Main_In", true));
            UI_mainLogo.SetActive(true);
        }
        else if (prevState == GameState.Result)
        {
            StartCoroutine(PlayUIAnim(UI_Result, "Canvas_Result_In", true));
            StartCoroutine(PlayUIAnim(UI_InGame, "Canvas_Play_In", true));
        }

        // Swaps the states: currentState returns to where the inventory was entered and prevState
        // becomes Inventory.
        currentState = prevState;
        prevState = GameState.Inventory;

        label_ResultScore.text = string.Empty;
        MyCarIns.transform.position = Vector3.zero;
        MyCarIns.transform.localScale = Vector3.one;
        MyCarIns.transform.rotation = Quaternion.Euler(Vector3.zero);

        mainCamera.Reset();
    }

    /// <summary>
    /// Does nothing without enough gold. From Result it hides the result panel, the car and the
    /// restart button for the box animation, which runs only when RandomBoxCar returns a car.
    /// </summary>
    public void BuyCar()
    {
        if (MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint < MonoBehaviourSingleton<GoldManager>.instance.carRandomBoxGoldPrice) { return; }

        if (currentState == GameState.Result)
        {
            UI_Result.SetActive(false);
            MyCarIns.SetActive(false);
            btn_restart.SetActive(false);
        }

        GameObject boxCar = MonoBehaviourSingleton<MyCarManager>.instance.RandomBoxCar();

        if (boxCar != null)
        {
            StartCoroutine(OpenMyCarRandomBox(boxCar));
        }
    }

    /// <summary>
    /// Plays the box opening with a clone of the won car inside, plays the open sound three seconds
    /// in, then waits out the rest of the clip. In Result the clone becomes the play car and the
    /// selection is saved; in Inventory the clone is destroyed and the showroom moves to the car
    /// instead.
    /// </summary>
    IEnumerator OpenMyCarRandomBox(GameObject car)
    {
        myCarRandomBox.SetActive(true);
        myCarRandomBox.transform.FindChild("RandomBoxPref").GetComponent<Animation>().Play("RNDBox_Open");
        float time = myCarRandomBox.transform.FindChild("RandomBoxPref").GetComponent<Animation>().GetClip("RNDBox_Open").length;

        GameObject newCar = Instantiate(car);
        newCar.transform.parent = myCarRandomBox.transform.FindChild("RandomBoxPref/NewCar").transform;
        newCar.transform.localPosition = Vector3.zero;

        newCar.GetComponent<MyCar>().CarIndex = car.GetComponent<MyCar>().CarIndex;

        // foreach over a Transform visits direct children only, so deeper descendants keep their
        // layer.
        foreach (Transform it in newCar.transform)
        {
            it.gameObject.layer = LayerMask.NameToLayer("RNDBox");
        }

        yield return new WaitForSeconds(3);
        MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_OpenBox);

        yield return new WaitForSeconds(time - 3);

        myCarRandomBox.SetActive(false);

        if (currentState == GameState.Result)
        {
            if (MyCarIns != null)
            {
                Destroy(MyCarIns);
            }

            MyCarIns = newCar;

            // Reparented to this object's parent, out of the box hierarchy that was deactivated
            // above.
            MyCarIns.transform.parent = gameObject.transform.parent;
            MyCarIns.transform.position = Vector3.zero;
            MyCarIns.transform.rotation = Quaternion.Euler(Vector3.zero);
            MyCarIns.transform.localScale = Vector3.one;

            SetGoldBoxInfo();

            UI_Result.SetActive(true);

            btn_restart.SetActive(true);

            label_ResultScore.text = string.Empty;

            mainCamera.Reset();

            MonoBehaviourSingleton<MyCarManager>.instance.SaveMySelectCar();
        }
        else if (currentState == GameState.Inventory)
        {
            MonoBehaviourSingleton<MyCarManager>.instance.MoveToTarget(car);
            MonoBehaviourSingleton<MyCarManager>.instance.UpdateMyCarInfo();

            Destroy(newCar);
        }
    }

    /// <summary>
    /// Inventory confirm. On the box slot it buys a random car; otherwise it replaces the play car
    /// with a fresh clone of the selected one and leaves the inventory, and a null from SelectCar
    /// changes nothing.
    /// </summary>
    public void SelectCar()
    {
        if (MonoBehaviourSingleton<MyCarManager>.instance.IsCarBox())
        {
            BuyCar();
        }
        else
        {
            GameObject myCarObj = MonoBehaviourSingleton<MyCarManager>.instance.SelectCar();

            if (myCarObj != null)
            {
                if (MyCarIns != null)
                {
                    Destroy(MyCarIns);
                }

                MyCarIns = Instantiate(myCarObj);
                MyCarIns.transform.position = Vector3.zero;
                MyCarIns.transform.localScale = Vector3.one;
                MyCarIns.transform.rotation = Quaternion.Euler(Vector3.zero);
                MyCarIns.GetComponent<MyCar>().StopAni();
                MyCarIns.GetComponent<MyCar>().CarIndex = myCarObj.GetComponent<MyCar>().CarIndex;


                ExitToMain();
            }
        }
    }

    #endregion

    #region Notification

    /// <summary>
    /// Schedules a local notification through the LocalNotification plugin with the given id and
    /// delay, a fixed title, message and colour, and the exact-while-idle mode.
    /// </summary>
    public void SendNotification(int id, int delay)
    {
        LocalNotification.LocalNotification.SendNotification(id, delay, "Bump&Crush", "Free Box is Ready", new Color32(50, 113, 158, 255), true, true, true, string.Empty, LocalNotification.LocalNotification.NotificationExecuteMode.ExactAndAllowWhileIdle);
    }

    #endregion

    #region Global Function

    /// <summary>
    /// Activates a panel and plays the named clip; when show is false, the panel is deactivated
    /// once the clip's length has passed, so it stays visible until the out animation ends.
    /// </summary>
    IEnumerator PlayUIAnim(GameObject UI, string aniName, bool show)
    {
        UI.SetActive(true);
        UI.GetComponent<Animation>().Play(aniName);
        float time = UI.GetComponent<Animation>().GetClip(aniName).length;

        yield return new WaitForSeconds(time);

        if(show == false)
        {
            UI.SetActive(false);
        }
    }

    public void AddGoldEffect(int gold)
    {
        StartCoroutine(PlayGoldEffect(gold));
    }

    /// <summary>
    /// Hides the result panel while the gold particles play, plus two more seconds during which the
    /// gold label stays up.
    /// </summary>
    IEnumerator PlayGoldEffect(int gold)
    {
        UI_Result.SetActive(false);
        
        GetGoldParticle.gameObject.SetActive(true);
        label_GetGold.gameObject.SetActive(true);
        label_GetGold.text = gold.ToString();
        MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_GetCoinBox);
        MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_OpenBox);

        yield return new WaitForSeconds(GetGoldParticle.duration);

        GetGoldParticle.gameObject.SetActive(false);

        yield return new WaitForSeconds(2.0f);

        label_GetGold.gameObject.SetActive(false);

        UI_Result.SetActive(true);
    }

    /// <summary>
    /// Only on resume, the spawn loop's wait start is reset to now, so the next measured delta
    /// leaves out the time spent paused.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if(pause)
        {
        }
        else
        {
            createEnemyCheckTime = Time.realtimeSinceStartup;
        }
    }
}
#endregion
