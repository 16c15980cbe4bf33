/*
 * Runs the game's screen flow as a scene singleton. After the splash it shows the main menu, then
 * builds a level by instantiating a LevelManager prefab. It switches between the pause, success
 * and failure panels. LevelManager reads the level index and assigns map during its
 * InitializeLevel, then reports counts and outcomes back through the counter and result methods.
 * Time.timeScale works as the shared pause switch: it is 0 while a menu freezes play, and
 * ClearLevel resets it to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private PawnScript pawnPrefab;
    [SerializeField]
    private ForcePanelScript forcePanel;
    [SerializeField]
    private LevelManager levelManagerPrefab;
    [SerializeField]
    private GameObject levelUI;
    [SerializeField]
    private GameObject menuPause;
    [SerializeField]
    private GameObject menuLevelFail;
    [SerializeField]
    private GameObject menuLevelDone;
    [SerializeField]
    private GameObject mainMenu;
    [SerializeField]
    private GameObject splashScreen;
    [SerializeField]
    private GameObject credits;
    [SerializeField]
    private Camera mainCamera;
   
    public Text safePilgrims;
    public Text alivePilgrims;

    private static GameManager _instance = null;
    public static GameManager Instance
    {
        get { return _instance; }
    }

    private ForceType activeForce;
    private LevelManager levelManagerHolder;

    [SerializeField]
    private AudioClip fireAudio, waterAudio;
    [SerializeField]
    private AudioSource buttonEffectAudio;
    // Map information
    public MapGrid map;
    [HideInInspector]
    public int level = 0;

    void Awake()
    {
        // Set in Awake so LevelManager and PawnScript can reach this object through Instance.
        _instance = this;
        StartCoroutine(RemoveSplashScreen());

    }

    IEnumerator RemoveSplashScreen()
    {
        yield return new WaitForSeconds(3);
        RemoveSplashScreenNow();
    }
    public void RemoveSplashScreenNow()
    {
        // Prevents showing the menu twice when RemoveSplashScreenNow was already called before the
        // 3-second coroutine finishes.
        if (splashScreen.activeInHierarchy)
        {
            splashScreen.SetActive(false);
            ShowMainMenu();
        }
    }

    void Update()
    {
        // Escape only toggles pause while the level UI is visible; on the menus and result panels
        // it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape) && levelUI.activeInHierarchy)
        {
            PauseGame(!menuPause.activeInHierarchy);
        }
    }

    public void ShowMainMenu()
    {
        mainMenu.SetActive(true);
		MusicManager.instance.PlayIntroMusic ();
    }

    public void StartGame()
    {
		InitializeLevel();
    }




    public void ForceActivated(ForceType force)
    {
        // The previous force is deactivated on the map first, so only one force is active at a
        // time.
        if (activeForce != null)
        {
            map.ForceDeactivated(activeForce);
        }
        map.ForceActivated(force);
        activeForce = force;
        forcePanel.ButtonClicked(force);
		MusicManager.instance.PlayForceMusic (force);

        if (force == ForceType.Fire)
        {
            buttonEffectAudio.PlayOneShot(fireAudio);
        }
            else if (force == ForceType.Water)
        {
            buttonEffectAudio.PlayOneShot(waterAudio);
        }

    }

    



    public void InitializeLevel()
    {
        mainMenu.SetActive(false);

        // The old LevelManager, with its child tiles and pawns, must be gone before the new one
        // builds its level.
        ClearLevel();

        levelManagerHolder = Instantiate(levelManagerPrefab);
        levelManagerHolder.InitializeLevel();

        
            
            // Runs after LevelManager.InitializeLevel because the text reads
            // LevelManager.instance.goalSafePilgrims, which that call parses from the level file.
            UpdateSafeCounter(0);
            levelUI.SetActive(true);
            ForceType[] forces = { ForceType.Fire, ForceType.Water };
            forcePanel.Initialize(forces);    
        

        // map was assigned during LevelManager.InitializeLevel above; the camera moves to the
        // map's camera position, then backs off along its own forward axis by CameraDistance.
        mainCamera.transform.position = map.CameraPosition;
        mainCamera.transform.Translate(Vector3.back * map.CameraDistance, Space.Self);


    }

    public void ResetLevel()
    {
        InitializeLevel();
    }

    public void NextLevel()
    {
        level++;
        InitializeLevel();
    }

    void ClearLevel()
    {
        if (levelManagerHolder != null)
        {
            // DestroyImmediate removes the object at once, unlike the end-of-frame Destroy, so
            // LevelManager.instance already compares equal to null when the next LevelManager
            // initializes and claims the instance.
            DestroyImmediate(levelManagerHolder.gameObject);
        }
        Time.timeScale = 1;
        menuLevelDone.SetActive(false);
        menuLevelFail.SetActive(false);
        levelUI.SetActive(false);
        menuPause.SetActive(false);
    }

    #region Counters

    public void UpdateSafeCounter(int num)
    {

        safePilgrims.text = $"{num}/{LevelManager.instance.goalSafePilgrims}";

    }

    public void UpdateAliveCounter(int num)
    {
        alivePilgrims.text = $"{num}";

    }

    #endregion

    public void PauseGame(bool toPause)
    {

        // Pausing passes true, so !toPause is false and timeScale becomes 0; resuming gives 1.
        Time.timeScale = Convert.ToInt32(!toPause);
        menuPause.SetActive(toPause);
    }

    public void LevelSucceeded()
    {
        buttonEffectAudio.Stop();
        MusicManager.instance.PlaySuccessMusic();
        // A zero timeScale halts pawn movement, which scales by deltaTime, and the spawn waits,
        // which run on scaled time.
        Time.timeScale = 0;
        menuLevelDone.SetActive(true);
        menuLevelFail.SetActive(false);
        menuPause.SetActive(false);
        levelUI.SetActive(false);

    }

    public void LevelFailed()
    {
        buttonEffectAudio.Stop();
        MusicManager.instance.PlayFailMusic();
        Time.timeScale = 0;
        menuLevelDone.SetActive(false);
        menuLevelFail.SetActive(true);
        menuPause.SetActive(false);
        levelUI.SetActive(false);
    }

    public void ExitLevel()
    {
        buttonEffectAudio.Stop();
        MusicManager.instance.StopMusic();
        ClearLevel();
        ShowMainMenu();
    }

    public void LoadLevel(int levelSelected)
    {
        level = levelSelected;

        StartGame();

    }

    public void ExitGame()
    {
        StartCoroutine(ShowCreditsAndQuit());

    }

    IEnumerator ShowCreditsAndQuit()
    {
        credits.SetActive(true);
        yield return new WaitForSeconds(3);
        Application.Quit();
    }

}
