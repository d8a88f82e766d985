/*
 * Runs the play loop of a pixel-art puzzle. The saved stage and level are read from PlayerPrefs, a
 * level string builds the tile map, and mouse swipes move the ball until every tile is painted. A
 * cleared level advances the image index within the stage. After the stage's last image the stage
 * number advances, and after the last stage progress resets to stage 1, level 1. One tap button is
 * rewired for next level, next stage or restart, and AdManager supplies interstitials between
 * levels and reward videos for retry or skip.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public enum GAME_STATE
    {
        INIT,
        PLAY,
        CLEARED
    }

    /// <summary>
    /// Stays INIT until MakeGameTile sets PLAY; OnLevelClear sets CLEARED, which stops Update from
    /// reading input.
    /// </summary>
    GAME_STATE state;

    [SerializeField] private TileManager tileManager;
    [SerializeField] private Ball ball;
    
    Vector2 touchStartPos = Vector2.positiveInfinity;
    Vector2 touchEndPos = Vector2.positiveInfinity;

    [Header("레벨 데이터")] 
    public StageDataAssets stageData;
    public LevelDataAssets levelData;
    
    UserInfo userInfo;

    /// <summary>
    /// Position of the current level inside its stage, which is also the image shown; the stage
    /// ends when it reaches the count given by the stage's gridType.
    /// </summary>
    int currentImageIndex;

    // UI
    [Header("UI")]
    public Text txtLevel;
    public Button btnTapToNext;
    public Text txtTapToNext;
    public GameObject goThanks;
    public GameObject goBtnShowAdForSkip;
    public GameObject goBtnRetry;
    public GameObject goBtnSound;
    
    public GameObject goSoundOn;
    public GameObject goSoundOff;
    
    [Header("스테이지 이미지 관련 변수들")]
    public PixelArtManager pixelArtManager;
    StageInfo currentStageInfo;
    
    
    [Header("경계 영역")]
    public Transform trBorderTop;
    public Transform trBorderBottom;
    public Transform trBorderLeft;
    public Transform trBorderRight;

    [Header("튜토리얼")] 
    public GameObject goTutorial;
    public Transform trFinger;
    
    [Header("FX 연출")]
    public GameObject goClearFX;
    
    Coroutine coNextLevel;

    /// <summary>
    /// True only between a press that began outside the UI and its release; button handlers reset
    /// it so an earlier press cannot end as a swipe after a click.
    /// </summary>
    bool userInputDown;

    void Start()
    {
        Init();
    }

    private void SaveUserInfo()
    {
        // Each level or stage change is written at once as JSON, so quitting in the middle of a
        // stage resumes at the saved level.
        PlayerPrefs.SetString(GameConstant.KEY_USER_INFO, JsonUtility.ToJson(userInfo));
    }

    private void LoadUserInfo()
    {
        // An empty or missing entry means a new player and falls back to stage 1, level 1.
        string jsonString = PlayerPrefs.GetString(GameConstant.KEY_USER_INFO, "");
        if (string.IsNullOrEmpty(jsonString) == true)
        {
            userInfo = new UserInfo();
        }
        else
        {
            userInfo = UserInfo.CreateFromJSON(jsonString);
        }
        
        RestoreStageByUserInfo();
    }

    private void RestoreStageByUserInfo()
    {
        // stage is 1-based; stage 0, or a stage past the end of the list, makes the list indexer
        // throw.
        currentStageInfo = stageData.listStages[userInfo.stage - 1];
        // The image index is the level's offset from the stage's first level ID, floored at 0. A
        // level below the stage's first (saved when the previous stage was cleared) moves up to it.
        currentImageIndex = userInfo.level - currentStageInfo.levelIDs[0];
        // For a first level ID of 11, saved level 13 gives image 2; saved level 8 gives -3, which
        // is raised to image 0 and level 11. That correction is saved only by the next
        // UpdateLevel.
        if (currentImageIndex < 0)
        {
            currentImageIndex = 0;
            userInfo.level = currentStageInfo.levelIDs[0];
        }
        
        InitStage();
    }

    /// <summary>
    /// Always jumps to the stage's first level and image 0, and saves the stage and level.
    /// </summary>
    private void SetCurrentStage(int stage)
    {
        userInfo.stage = stage;
        currentStageInfo = stageData.listStages[userInfo.stage - 1];
        UpdateLevel(currentStageInfo.levelIDs[0]);
        currentImageIndex = 0;
        InitStage();
    }

    /// <summary>
    /// 레벨 UI 갱신
    /// </summary>
    private void RefreshLevelUI()
    {
        txtLevel.text = string.Format(GameConstant.STR_LEVEL, userInfo.level);
    }
    
    /// <summary>
    /// NEXT 버튼 활성화
    /// </summary>
    private void ShowTapToNextLevel()
    {
        btnTapToNext.gameObject.SetActive(true);
        // The one tap button is shared by next level, next stage and restart, so old listeners are
        // removed first to keep a single handler.
        btnTapToNext.onClick.RemoveAllListeners();
        btnTapToNext.onClick.AddListener(OnClickTapToNextLevel);
        txtTapToNext.text = GameConstant.STR_TAP_TO_LEVEL;
    }

    /// <summary>
    /// NEXT STAGE 버튼 활성화
    /// </summary>
    private void ShowTapToNextStage()
    {
        btnTapToNext.gameObject.SetActive(true);
        btnTapToNext.onClick.RemoveAllListeners();
        btnTapToNext.onClick.AddListener(OnClickTapToNextStage);
        txtTapToNext.text = GameConstant.STR_TAP_TO_STAGE;
    }
    
    void OnClickTapToNextStage()
    {
        ShowInterstitial();
        HideTapToNext();
        // OnStageClear has already advanced userInfo.stage, so this loads the new stage at its
        // first level.
        SetCurrentStage(userInfo.stage);
        PlayLevel();
    }

    private void HideTapToNext()
    {
        SetActiveClearFX(false);
        btnTapToNext.gameObject.SetActive(false);
    }

    /// <summary>
    /// The sound, retry and ad-skip buttons are shown together during play and hidden together on
    /// clear.
    /// </summary>
    private void SetActiveSkipButton(bool bActive)
    {
        goBtnSound.SetActive(bActive);
        goBtnRetry.SetActive(bActive);
        goBtnShowAdForSkip.SetActive(bActive);
    }

    public void OnClickRetry()
    {
        userInputDown = false;
        // Does nothing when no reward video is loaded; the level restarts only on a true result,
        // which arrives after AdManager's short delay.
        if (AdManager.Instance.IsRewardVideoReady() == false)
        {
            return;
        }
        
        AdManager.Instance.ShowRewardVideo((result) =>
        {
            if(result)
            {
                PlayLevel();
            }
        });
    }
    
    public void OnClickAdClear()
    {
        userInputDown = false;
        if (AdManager.Instance.IsRewardVideoReady() == false)
        {
            return;
        }
        
        AdManager.Instance.ShowRewardVideo((result) =>
        {
            // A rewarded view clears the level as if every tile had been painted.
            if(result)
            {
                OnLevelClear();
            }
        });
    }

    public void OnClickSoundButton()
    {
        userInputDown = false;
        SoundManager.Instance.ToggleSoundState();

        // The BGM follows the new, toggled state, not the previous one.
        if (SoundManager.UseSound == true)
        {
            SoundManager.Instance.PlayBGM();
        }
        else
        {
            SoundManager.Instance.StopBGM();
        }
        UpdateSoundButton();
    }

    private void UpdateSoundButton()
    {
        goSoundOn.SetActive(!SoundManager.UseSound);
        goSoundOff.SetActive(SoundManager.UseSound);
    }

    void InitStage()
    {
        // Builds the stage image, shows the current image and sizes the borders from the stage's
        // pixel count; this runs on load, on stage change and on restart.
        pixelArtManager.Initialize(ref currentStageInfo);
        pixelArtManager.ShowImageByIndex(currentImageIndex);

        SetBorderPosition(currentStageInfo.pixelCount);
    }

    void UpdateLevel(int newLevel)
    {
        userInfo.level = newLevel;
        SaveUserInfo();
    }

    void UpdateStage(int newStage)
    {
        userInfo.stage = newStage;
        SaveUserInfo();
    }

    void Init()
    {
        // Order matters here: ads are set up before the banner hook is assigned, and LoadUserInfo
        // runs before PlayLevel because PlayLevel reads userInfo.level and the stage prepared
        // there.
        DOTween.Init();

        AdManager.Instance.Initialize();
        // Assignment replaces any earlier banner hook, so a loaded banner is shown right away.
        AdManager.Instance.OnBannerLoaded = () =>
        {
            AdManager.Instance.ShowBanner();
        };
        
        LoadUserInfo();
        HideTapToNext();
        goThanks.SetActive(false);
        SetActiveSkipButton(false);
        
        SetActiveClearFX(false);

        HideTutorial();
        UpdateSoundButton();
            
        ball.SetActive(false);
        
        SoundManager.Instance.PlayBGM();
        PlayLevel();
    }

    public void PlayLevel()
    {
        Debug.Log("PlayLevel : " + userInfo.level);
        
        RefreshLevelUI();
        tileManager.ClearMap();
        
        SetActiveSkipButton(true);
        // Levels are 1-based, so level 1 uses levelData.levels[0]; the old map is cleared before
        // the new one is built.
        MakeGameTile(userInfo.level - 1);
        pixelArtManager.ShowImageByIndex(currentImageIndex);

        // The tutorial appears once: only on level 1 and only while the saved flag is 0, and the
        // flag is set to 1 before the tutorial is shown.
        if (userInfo.level == 1 &&
            PlayerPrefs.GetInt(GameConstant.KEY_TUTORIAL, 0) == 0)
        {
            PlayerPrefs.SetInt(GameConstant.KEY_TUTORIAL, 1);
            ShowTutorial();
        }
    }

    private void MakeGameTile(int indexLevel)
    {
        TileScript startTile =  tileManager.MakeMap(levelData.levels[indexLevel]);
        ball.SetActive(true);
        ball.SetTileOnIt(startTile);
        
        state = GAME_STATE.PLAY;
        
        userInputDown = false;
    }

    private void Update()
    {
        if (state == GAME_STATE.PLAY)
        {
            InputUpdate();
        }
    }

    void InputUpdate()
    {
        // Presses and releases over the UI are ignored, so tapping a button never starts or ends a
        // swipe.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            Debug.Log("Clicked on the UI");
            return;
        }
        
        if (Input.GetMouseButtonDown(0))
        {
            userInputDown = true;
            touchStartPos = Input.mousePosition;
            return;
        }

        if (userInputDown &&
            Input.GetMouseButtonUp(0))
        {
            HideTutorial();
            
            touchEndPos = Input.mousePosition;
            HandleUserInput();
            
            userInputDown = false;
        }
    }

    void HandleUserInput()
    {
        Vector2 inputVector = touchEndPos - touchStartPos;
        // This is a squared length in screen pixels: with a threshold of 0.1, any drag of about
        // 0.32 pixels or more counts, while a tap that does not move is skipped.
        if (inputVector.sqrMagnitude < GameConstant.INPUT_THRESHOLD)
        {
            return;    
        }
        
        // 입력 방향에 따른 처리
        TileManager.DIRECTION direction = GetDirection(inputVector);
        // No destination is looked up while the ball is moving, and a null result means no move
        // and no sound.
        TileScript destination = ball.IsMoving ? null : tileManager.GetTileInDirection(direction); 
        
        if (destination != null &&
            ball.IsMoving == false)
        {
            SoundManager.Instance.PlayMoveAudio();
            ball.Move(destination, direction, OnBallMoveFinished);
        }
    }

    private void OnBallMoveFinished()
    {
        // 정답 체크
        if (IsLevelCleared())
        {
            OnLevelClear();
        }
    }

    bool IsLevelCleared()
    {
        return tileManager.IsAllTilePainted();
    }

    void OnLevelClear()
    {
        Debug.Log("OnLevelClear");
        
        // Reached from a finished move or from a rewarded skip; the CLEARED state stops swipes
        // before the map is cleared.
        state = GAME_STATE.CLEARED;
        SetActiveSkipButton(false);
        ball.SetActive(false);
        
        tileManager.ClearMap();
        SetActiveClearFX(true);

        SoundManager.Instance.PlayClearAudio();

        // 스테이지 클리어?
        if (currentImageIndex + 1 >= (int)currentStageInfo.gridType)
        {
            // gridType's integer value is used as the number of images in the stage: with a value
            // of 4, clearing image 3 gives 3 + 1 >= 4 and ends the stage.
            OnStageClear();
            return;
        }

        txtLevel.text = string.Format(GameConstant.STR_LEVEL_CLEAR, userInfo.level);
        ShowTapToNextLevel();
    }

    void OnClickTapToNextLevel()
    {
        // The interstitial check sees the level just cleared, because the level is raised
        // afterwards; ads start once that level is 5 or more.
        ShowInterstitial();
        HideTapToNext();
        
        // The new level is saved before the image animation, and PlayLevel waits until
        // MoveImageByIndex has finished.
        UpdateLevel(userInfo.level + 1);
        currentImageIndex += 1;
        pixelArtManager.MoveImageByIndex(currentImageIndex, () =>
        {
            PlayLevel();    
        });
    }

    void OnStageClear()
    {
        txtLevel.text = string.Format(GameConstant.STR_STAGE_CLEAR, userInfo.stage);
        // The next stage is saved before the clear image plays, so a restart at that point resumes
        // at the new stage; CheckAllStageCleared is passed as the clear image's callback.
        UpdateStage(userInfo.stage + 1);

        pixelArtManager.ShowClearImage(CheckAllStageCleared);
    }

    /// <summary>
    /// 남은 스테이지가 있는지 체크
    /// </summary>
    void CheckAllStageCleared()
    {
        // A stage number past the end of the list means the last stage was just cleared.
        if (userInfo.stage > stageData.listStages.Count)
        {
            ShowTapToRestart();
            return;
        }
        
        ShowTapToNextStage();
    }

    /// <summary>
    /// 모든 스테이지를 클리어했을 경우
    /// </summary>
    private void ShowTapToRestart()
    {
        goThanks.SetActive(true);
        
        // Progress is reset and saved right away, before the player taps.
        UpdateStage(1);
        UpdateLevel(1);
        
        btnTapToNext.gameObject.SetActive(true);
        btnTapToNext.onClick.RemoveAllListeners();
        btnTapToNext.onClick.AddListener(OnClickTapToRestart);
        txtTapToNext.text = GameConstant.STR_TAP_TO_RESTART;
    }

    private void OnClickTapToRestart()
    {
        goThanks.SetActive(false);
        HideTapToNext();
        SetCurrentStage(userInfo.stage);
        PlayLevel();
    }

    void ShowInterstitial()
    {
        // Interstitials are skipped before level 5 and whenever none is loaded.
        if (userInfo.level >= 5 &&
            AdManager.Instance.IsInterstitialReady() == true)
        {
            AdManager.Instance.ShowInterstitial();
        }
    }

    TileManager.DIRECTION GetDirection(Vector2 inputVector)
    {
        // Ties go vertical, so (10, 10) is TOP and (30, -10) is RIGHT; screen y grows upward, so a
        // positive y means TOP.
        if (Math.Abs(inputVector.x) > Math.Abs(inputVector.y))
        {
            if (inputVector.x > 0)
            {
                return TileManager.DIRECTION.RIGHT;
            }
            
            return TileManager.DIRECTION.LEFT;
        }
        
        if (inputVector.y > 0)
        {
            return TileManager.DIRECTION.TOP;
        }
        
        return TileManager.DIRECTION.DOWN;
    }

    /// <summary>
    /// 경계선 위치
    /// </summary>
    void SetBorderPosition(PixelCount pixelCount)
    {
        // The four borders sit symmetrically around the origin at one shared distance, chosen by
        // whether the stage uses PIXEL_7.
        float distance = pixelCount == PixelCount.PIXEL_7 ? 67.5f : 72.5f;
        float z = -7.5f;
        
        trBorderTop.localPosition = new Vector3(0, +distance, z);
        trBorderBottom.localPosition = new Vector3(0, -distance, z);
        trBorderLeft.localPosition = new Vector3(-distance, 0, z);
        trBorderRight.localPosition = new Vector3(distance, 0, z);
    }

    void SetActiveClearFX(bool bActive)
    {
        goClearFX.SetActive(bActive);
    }

    void ShowTutorial()
    {
        goTutorial.SetActive(true);

        // The finger moves from its start to y 0 and loops forever (-1); HideTutorial only
        // deactivates the object.
        trFinger.DOLocalMoveY(0, 1f).SetLoops(-1);
    }

    void HideTutorial()
    {
        goTutorial.SetActive(false);
    }
}
