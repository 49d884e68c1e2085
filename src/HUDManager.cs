/*
 * Runs a timed round. After the start animation, the countdown drops by one each second from
 * maxTime, and other scripts add hits and bonus time through static methods. When time reaches
 * zero, spawning stops, the game-over panel slides in and the score is computed. The score is hits
 * times ten; it is checked against the high score saved in PlayerPrefs and reported to the
 * leaderboard when beaten. Reload resets the same state to start another round in place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HUDmanager : MonoBehaviour
{
    /// <summary>
    /// Static so AddPoints and AddTime work without an instance; Start and Reload reset these
    /// values.
    /// </summary>
    private static int hits = 0;
    private static int time;
    public int maxTime = 15;
    private int score;
    private int highScore;

    public Text timeText, hitsText;
    public InterstAdManager interstAdManager;
    public ShootManager shootManager;
    public LevelManager levelManager;
    public GameObject mainMenuPanel, gameOverPanel;
    public Text scoreText, highScoreText;
    public AudioClip timeOutClip, clickSound;
    AudioSource audioSource;
    public Animator gameStartAnim;
    Animator mainMenuAnim, gameOverAnim;

    private bool timesUp;
    /// <summary>
    /// Gates the countdown; it is set after the start delay or by Reload, and cleared at time-out.
    /// </summary>
    public static bool gameStarted;

    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        mainMenuPanel.SetActive(true);
        // Both panels are activated so their Animators can be fetched; the animators stay disabled
        // until a slide method enables them.
        gameOverPanel.SetActive(true);
        mainMenuAnim = mainMenuPanel.GetComponent<Animator>();
        gameOverAnim = gameOverPanel.GetComponent<Animator>();
        gameStartAnim.enabled = false;
        mainMenuAnim.enabled = false;
        gameOverAnim.enabled = false;
        hits = 0;
        score = 0;
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        time = maxTime;
        timeText.text = string.Empty + maxTime;

        // Ticks every second from the start, but Timer does nothing until gameStarted is set.
        InvokeRepeating("Timer", 1, 1);
    }

    void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            Application.Quit();
        }
    }

    public void SlideOutMenu()
    {
        mainMenuAnim.enabled = true;
        mainMenuAnim.Play("MainMenu SlideOut");
        StartCoroutine("PlayStartAnim");
    }

    IEnumerator PlayStartAnim()
    {
        // Waits one second for the menu slide, then four more during the start animation before
        // spawning and calibrating.
        yield return new WaitForSeconds(1f);
        gameStartAnim.enabled = true;
        gameStartAnim.Play("GameStart");
        yield return new WaitForSeconds(4);
        gameStarted = true;
        levelManager.StartSpawn();
        shootManager.CallibrateAccellerometer();
    }

    public void SlideInGameOver()
    {
        gameOverAnim.enabled = true;
        gameOverAnim.Play("GameOverPanel SlideIn");
    }

    public void SlideOutGameOver()
    {
        gameOverAnim.Play("GameOverPanel SlideOut");
    }

    public void UpdateHits()
    {
        hitsText.text = string.Empty + hits;
    }

    public void UpdateTime()
    {
        timeText.text = string.Empty + time;
    }

    public static void AddPoints(int pointsToAdd)
    {
        hits += pointsToAdd;
    }

    public static void AddTime(int timeToAdd)
    {
        time += timeToAdd;
    }

    void Timer()
    {
        if (!timesUp && gameStarted)
        {
            time--;
            // From ten seconds down, the time shows in yellow.
            if (time <= 10)
            {
                timeText.color = Color.yellow;
            }
            timeText.text = string.Empty + time;
            // Ending the round sets timesUp, so later ticks skip this block until Reload clears
            // it.
            if (time <= 0)
            {
                levelManager.CancelInvoke("SpawnTarget");
                audioSource.PlayOneShot(timeOutClip);
                timesUp = true;
                gameStarted = false;
                SlideInGameOver();
                SetScore();
            }
        }
    }

    void SetScore()
    {
        score = (hits * 10);
        // Read without a default, so a missing key gives zero.
        highScore = PlayerPrefs.GetInt("HighScore");
        highScoreText.color = Color.yellow;

        // The high score text stays yellow unless the saved record is beaten.
        if (highScore < score)
        {
            PlayerPrefs.SetInt("HighScore", score);
            highScoreText.color = Color.white;
        }

        // Example: 7 hits give 70; against a saved 50 this stores 70, turns the score yellow and
        // reports it with an empty callback.
        if (score > highScore)
        {
            PlayerPrefs.SetInt("HighScore", score);
            scoreText.color = Color.yellow;
            highScoreText.color = Color.white;
            Social.ReportScore(score, SocialManager.scoreLeaderboard, (bool success) => { });
        }

        scoreText.text = "Score: " + score.ToString();
        // Reads back from PlayerPrefs, so a record saved just above is what is displayed.
        highScoreText.text = "High Score: " + PlayerPrefs.GetInt("HighScore").ToString();
    }

    /// <summary>
    /// Starts the next round at once, without the start animation delay, and requests a fresh
    /// interstitial for the next game over.
    /// </summary>
    public void Reload()
    {
        SlideOutGameOver();
        gameStarted = true;
        hits = 0;
        UpdateHits();
        // The time text keeps showing 0 until the next Timer tick writes the new value.
        time = maxTime;
        score = 0;
        timesUp = false;
        levelManager.elapsedTime = 0;
        levelManager.StartSpawn();
        scoreText.color = Color.white;
        timeText.color = Color.white;
        shootManager.CallibrateAccellerometer();
        interstAdManager.ReloadInterst();
    }

    public void PlayClickSound()
    {
        audioSource.PlayOneShot(clickSound);
    }


    public void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ShootnHunt");
    }
}
