/*
 * Drives the menu, revive, game-over and level-complete screens with DOTween moves and coroutine
 * delays. PenguinAnimation starts a fall and, 3.5 seconds later, calls ShowReviveScreenInvoker,
 * which runs a five-second revive countdown or, once isRevive is set, goes straight to the
 * game-over popup. Screens are switched through GameManagerScript._instance.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenAnimationScript : MonoBehaviour
{
    [Header("Main Screen")]
    public GameObject MainScreenParent;

    public Transform PlayButton;
    public Transform SoundButton;
    public Transform ShopButton;
    public Transform RateusButton;
    public Transform Title;

    public Transform PosPlayButton;
    public Transform PosSoundButton;
    public Transform PosShopButton;
    public Transform PosRateusButton;
    public Transform posTitle;

    public GameObject snowParticle;

    [Header("Revive Screen")]
    public Transform ReviveScreenParent;

    public Image ReviveBg;
    public Text txt_ReviveScreen;

    [Header("GameOverScreen")]
    public Transform tran_Penguin;

    [Header("GameOverScreen")]
    public Transform tran_surfbord;

    /// <summary>
    /// Resting local positions of the penguin and surfboard, captured in Start so each
    /// PenguinAnimation run restarts them from the same place.
    /// </summary>
    private Vector3 PosPenguin;
    private Vector3 posSurfbord;

    public Text txt_GameScreen;
    public Transform FackPlayer;

    public Transform GameOverPop;
    public Transform GameOverMessagePop;
    public Transform Bear;
    public Transform PosBear;
    public Transform PosGameOverPop;
    public GameObject GameOverBg;

    [Header("Level Complet Screen")]
    public Text txt_LevelComplit;

    public Transform LevelComplitPop;
    public Transform LevelCompletMessagePop;
    public Transform Peguin;
    public Transform PosPeguin;
    public Transform PosLeveComplet;
    public GameObject LevelComplertBg;

    public List<string> GameOverTexts;
    public List<string> LevelCompliteTexts;

    private int surfboardRotationSpeed;

    int penguinRotationSpeed;
    public bool isRevive;
    bool isPenguinFallAnimation = false;
    bool isLevelCompletAnimationStart = false;

    void Start()
    {
        MainsScreenAnimationInvoker();
        PosPenguin = tran_Penguin.localPosition;
        posSurfbord = tran_surfbord.localPosition;

        // Integer Random.Range excludes the max, so each spin speed is 3 to 7 degrees per frame,
        // fixed for the object's lifetime.
        surfboardRotationSpeed = Random.Range(3, 8);
        penguinRotationSpeed = Random.Range(3, 8);
    }
    private void Update()
    {
        if (isPenguinFallAnimation)
        {

            tran_surfbord.transform.eulerAngles += new Vector3(0, 0, surfboardRotationSpeed);
            tran_Penguin.transform.eulerAngles += new Vector3(0, 0, penguinRotationSpeed);

        }

    }

    #region Main Screen
    public void MainsScreenAnimationInvoker()
    {
        StartCoroutine(MainScreenAnimation());
    }
    /// <summary>
    /// Slides the play, sound, shop and rate buttons and the title to their marker transforms with
    /// staggered starts at 0, 0.3, 0.4, 0.5 and 0.6 seconds, then pops the title to unit scale at
    /// 1.1 seconds.
    /// </summary>
    IEnumerator MainScreenAnimation()
    {
        PlayButton.DOMove(PosPlayButton.position, 0.5f);

        yield return new WaitForSeconds(0.3f);

        SoundButton.DOMove(PosSoundButton.position, 0.5f);
        yield return new WaitForSeconds(0.1f);


        ShopButton.DOMove(PosShopButton.position, 0.5f);
        yield return new WaitForSeconds(0.1f);


        RateusButton.DOMove(PosRateusButton.position, 0.5f);
        yield return new WaitForSeconds(0.1f);


        Title.DOMove(posTitle.position, 0.5f);

        yield return new WaitForSeconds(0.5f);
        Title.DOScale(Vector3.one, 0.2f);
        // Loops as long as the coroutine lives, swinging the title between -3 and 3 degrees and
        // pulsing the play button between 0.9 and 1 scale, one second per half cycle.
        while (true)
        {
            Title.DORotate(new Vector3(0, 0, -3), 1f);
            PlayButton.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 1f);
            yield return new WaitForSeconds(1f);

            PlayButton.DOScale(Vector3.one, 1f);
            Title.DORotate(new Vector3(0, 0, 3), 1f);
            yield return new WaitForSeconds(1f);

        }

    }
    #endregion
    #region revive screen

    /// <summary>
    /// Gate for the single revive chance: once isRevive is true, a fall goes directly to game over
    /// through CloseReviveScreen.
    /// </summary>
    public void ShowReviveScreenInvoker()
    {
        if (isRevive)
        {
            CloseReviveScreen(true);
        }
        else
        {
            StartCoroutine(ShowReviveScreen());
        }
    }
    IEnumerator ShowReviveScreen()
    {
        Debug.Log("Show Revive screen");
        SoundManager.instance.Play_Sfx_With_Force(GameManagerScript._instance.LevelFailClip);
            GameManagerScript._instance.ReviveScreen.SetActive(true);
            ReviveBg.gameObject.SetActive(true);
            ReviveScreenParent.transform.localScale = Vector3.zero;
            ReviveScreenParent.transform.DOScale(Vector3.one, 0.5f);
            // Counts down 5, 4, 3, 2, 1, one second per number, so the player has about five
            // seconds to revive.
            for (int i = 5; i > 0; i--)
            {
                txt_ReviveScreen.text = string.Empty + i;
                
                yield return new WaitForSeconds(1);
            }
            // Calling CloseReviveScreen(false) during the countdown sets isRevive, so this check
            // then skips the game-over screen.
            if (!isRevive)
            {
                Debug.Log("Show Game Over Screen");
                CloseReviveScreen(true);
            }
    
    }
    public void CloseReviveScreen(bool isShowGameOverScreen)
    {
        GameManagerScript._instance.ReviveScreen.SetActive(false);
        isRevive = true;
        if (isShowGameOverScreen)
        {
            ShowGameOverScreen();
        }
    }
    #endregion

    #region GameScreen

    public void ShowGameOverScreen()
    {

        Debug.Log("Show Game Over Screen");
        StartCoroutine(ShowGameOverScreenAnim());
    }
    /// <summary>
    /// Pops the game-over panel from zero scale, slides the bear in 0.3 seconds later, then 0.3
    /// seconds after that grows the message bubble and picks a random line.
    /// </summary>
    IEnumerator ShowGameOverScreenAnim()
    {
        
        GameManagerScript._instance.GameOverScreen.SetActive(true);

        GameOverBg.SetActive(true);
        GameOverMessagePop.localScale = Vector3.zero;
        GameOverPop.localScale = Vector3.zero;
        GameOverPop.DOScale(Vector3.one, 0.5f);
        yield return new WaitForSeconds(0.3f);

        Bear.DOMove(PosBear.position, 0.5f);
        yield return new WaitForSeconds(0.3f);

        GameOverMessagePop.DOScale(new Vector3(-1, 1, 1), 0.5f);
        // Random.Range(0, Count) yields a valid index as long as GameOverTexts is not empty.
        txt_GameScreen.text = string.Empty + GameOverTexts[Random.Range(0, GameOverTexts.Count)];

        GameManagerScript._instance.GameOverScreen.SetActive(true);
        yield return new WaitForSeconds(1f);
    }
    #endregion

    #region PenguinAnimation
    /// <summary>
    /// Copies the player's local position to FackPlayer, resets both pieces to their cached spots
    /// and sends them 20 units down in a random left/right split, each for 5 to 9 whole seconds.
    /// </summary>
    public void PenguinAnimation()
    {
        isPenguinFallAnimation = true;
        Debug.Log("Animation");
        FackPlayer.localPosition = GameManagerScript._instance.Player.transform.localPosition;
        tran_surfbord.gameObject.SetActive(true);
        tran_Penguin.gameObject.SetActive(true);
        tran_Penguin.localPosition = PosPenguin;
        tran_surfbord.localPosition = posSurfbord;
        if (Random.Range(0, 2) == 1)
        {
            // The penguin's target is based on the surfboard's position, which the tween has not
            // moved yet, so both share one starting base.
            tran_surfbord.DOLocalMove(tran_surfbord.localPosition + new Vector3(Random.Range(1, 15), -20, 0), Random.Range(5, 10));
            tran_Penguin.DOLocalMove(tran_surfbord.localPosition + new Vector3(Random.Range(-1, -15), -20, 0), Random.Range(5, 10));
        }
        else
        {
            tran_surfbord.DOMove(tran_surfbord.position + new Vector3(Random.Range(-1, -15), -20, 0), Random.Range(5, 10));
            tran_Penguin.DOMove(tran_surfbord.position + new Vector3(Random.Range(1, 15),-20, 0), Random.Range(5, 10));
        }
        // The revive offer appears 3.5 seconds into the fall, while the pieces are still moving.
        CallbackDelay.Instance.CallAndDelay(3.5f, () =>
        {
            ShowReviveScreenInvoker();
        });
        // Hides the pieces at 10 seconds, after the longest 9-second move has finished.
        CallbackDelay.Instance.CallAndDelay(10, () =>
        {
            tran_surfbord.gameObject.SetActive(false);
            tran_Penguin.gameObject.SetActive(false);
        });
    }
    #endregion

    #region LevelCompletScreen
    public void LevelComplitetInvoker()
    {
        StartCoroutine(LevelCompletAnimation());
    }
    /// <summary>
    /// Plays the win sound, sets a random message, pops the panel, then slides the penguin and
    /// grows the bubble at 0.3-second steps; LevelCompliteTexts must not be empty.
    /// </summary>
    IEnumerator LevelCompletAnimation()
    {
        SoundManager.instance.Play_Sfx_With_Force(GameManagerScript._instance.LevelCompletClip);

        txt_LevelComplit.text = LevelCompliteTexts[Random.Range(0, LevelCompliteTexts.Count)];
        GameManagerScript._instance.LevelCompletScreen.SetActive(true);
        LevelComplertBg.SetActive(true);
        LevelComplitPop.localScale = Vector3.zero;
        LevelCompletMessagePop.localScale = Vector3.zero;
        LevelComplitPop.localScale = Vector3.zero;
        LevelComplitPop.DOScale(Vector3.one, 0.5f);
        yield return new WaitForSeconds(0.3f);

        Peguin.DOMove(PosPeguin.position, 0.5f);
        yield return new WaitForSeconds(0.3f);

        LevelCompletMessagePop.DOScale(Vector3.one, 0.5f);
    }
    #endregion
}
