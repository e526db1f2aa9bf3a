/*
 * Drives a loading screen. Start copies the saved MusicOn and SoundOn settings into PlayerState
 * and hides the progress sprites. It then starts an asynchronous load of "home" when
 * GameState.Instance.bHome is set, or of "GamePlay" after resetting nLevelState. Update turns the
 * load's progress into a percentage, lights that share of the child sprites under ProgressObj, and
 * checks Escape, which returns through ReturnToMainMenu. Update reads async, so a load must have
 * been started first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Cytania.ProjectAircraft {
public class GameLoadingPanel : MonoBehaviour {

    public bool bFirst = true;
    public GameObject Panel_This;
    public GameObject ParentPanel;

    int nState;

    public UISprite spStart;
    public UISprite spEnd;

    UISprite[] spProgress = new UISprite[0];
    public GameObject ProgressObj;

    float fTimeElasped;
	public bool bHome;

    float fTimeLimit = 1.0f;

	public bool bChgScene;

    AsyncOperation async;
    int progress=-1;

	// Use this for initialization
	public void Start () {
		fTimeLimit=1.0f;
        bFirst = true;

		int gameMusicOn = GameState.Instance.PlayerState.musicon;
		if (GameState.Instance.bHome)
		{
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so with no saved setting both music and
		// sound are stored as 0.
		int musicOn = PlayerPrefs.GetInt("MusicOn");
		GameState.Instance.PlayerState.musicon = musicOn;

		int soundOn = PlayerPrefs.GetInt("SoundOn");
		GameState.Instance.PlayerState.soundon = soundOn;

		Panel_This.gameObject.SetActive(true);

		nState = 0;

        if (ProgressObj != null)
        {
            // Every child sprite starts fully transparent and is lit in the order
            // GetComponentsInChildren returns as loading advances.
            spProgress = ProgressObj.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < spProgress.Length; i++)
            {
                spProgress[i].alpha = 0f;
            }
        }

        if (spEnd != null)
        {
            spStart.alpha = 0f;
        }

		// nLevelState is zeroed only on the way to GamePlay.
		if (!GameState.Instance.bHome)
		{
			GameState.Instance.nLevelState = 0;
			Debug.Log("Loading --- GameLoadingPanel.cs --- Start()----LoadLevel(GamePlay)");
			bChgScene = true;
            StartCoroutine(loadSceneGame());
		}
		else
		{
			Debug.Log("Loading --- GameLoadingPanel.cs --- Start()----LoadLevel(home)");
			bChgScene = true;
            StartCoroutine(loadSceneHome());
		}
	}

    public IEnumerator loadSceneGame()
    {
        // StartCoroutine runs this body up to its first yield at once, so async is set inside
        // Start, before the first Update reads it.
        async = Application.LoadLevelAsync("GamePlay");
        Debug.Log("Loading --- GameLoadingPanel.cs --- Start()----loadSceneGame");
        yield return async;
    }

    public IEnumerator loadSceneHome()
    {
        async = Application.LoadLevelAsync("home");
        Debug.Log("Loading --- GameLoadingPanel.cs --- Start()----loadSceneHome");
        yield return async;
    }
	
	// Update is called once per frame
	public void Update () {
        // update progress
        progress = (int)(async.progress * 100);

        if (progress < 100)
        {
            if (progress >= 1 && spEnd != null)
            {
                spStart.alpha = 1f;
            }

            if (progress < 100)
            {
                if (spEnd != null)
                {
                    spEnd.alpha = 0f;
                }
            }
            else
            {
                if (spEnd != null)
                {
                    spEnd.alpha = 1f;
                }
            }


            if (progress >= 0)
            {
                // The product is computed in integers before it becomes a float. Example: progress
                // 45 with 10 sprites gives 450 / 100 = 4, lighting sprites 0 to 3. Progress below
                // 100 keeps every index under spProgress.Length.
                float fNum = progress * spProgress.Length / 100;
                for (int i = 0; i < fNum; i++)
                {
                    spProgress[i].alpha = 1f;
                }
            }
        }

		// update esc
		CheckESC();
	}

	void CheckESC()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			nState = 2;
			Return();
		}
	}

	public void Return()
	{
		GameState.Instance.ReturnToMainMenu();
	}

	public void Restart()
	{
		GameState.Instance.PlayerState.levelcur = GameState.Instance.Level.ID;
		GameState.Instance.RestartGame();
	}

	public void ClosePanel()
	{
		if (ParentPanel != null)
		{
			ParentPanel.SetActive(true);
		}
		nState = 0;
	}
}
}
