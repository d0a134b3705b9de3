/*
 * Runs the higher-card bonus: the casino card is revealed at start, the player reveals one of the
 * face-down Cards, and CheckWin compares them. A win doubles the carried-over credits with an
 * animated count and banks them, while a loss counts them down to zero and leaves without banking.
 * A rewarded ad, requested through the cheat button, reveals one more card without ending the
 * round. The starting credits come from the WinCredits preference.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class Bonus2Manager : MonoBehaviour
{
  public Card          Casino;
  public Card[]        Cards;
  public tk2dUIItem    TakeWinButton;
  public tk2dUIItem    CheatButton;
  public tk2dTextMesh  CreditsText;
  public WinPanel      WinPanel;

  public AudioClip     CreditsClip;
  public AudioClip     WinClip;
  public AudioSource   AudioSource;
  public AudioClip     CardClip;
  public AudioClip     LostClip;

  private int _credits;
  public bool IsCheckinWin { get; private set; }
  #region Unity's functions
  void Start()
  {
    // These are plain assignments, so they replace any ad callbacks previously stored there.
    AdsManager.RewardedAdComplete   = RewardedAdComplete;
    AdsManager.RewardedAdIncomplete = RewardedAdIncomplete;
    AdsManager.FetchRewarded();

    TakeWinButton.OnClick += OnTakeWinButtonClick;
    CheatButton.OnClick   += OnCheatButtonClick;
    Casino.ShowCard(false);

    Credits = PlayerPrefs.GetInt("WinCredits");
  }
  #endregion

  #region Public functions
  public void PlayCardClip()
  {
    AudioSource.PlayOneShot(CardClip);
  }

  /// <summary>
  /// Ties go to the player, since equal values count as a win. Setting IsCheckinWin blocks further
  /// card clicks and ad reveals for the rest of the scene, and the take-win button stops answering,
  /// so the count alone decides what is banked.
  /// </summary>
  public void CheckWin(Card card)
  {
    IsCheckinWin = true;
    TakeWinButton.OnClick -= OnTakeWinButtonClick;
    if (card.CurrentCard.Value >= Casino.CurrentCard.Value)
    {
      StartCoroutine(WinCoroutine());
    }
    else
    {
      StartCoroutine(LostCoroutine());
    }
  }

  public void OnUpdateWinText(float newValue)
  {
    // Rounds the tween value and plays the tick only when the shown count changes: tweening 100 to
    // 200, a value of 100.4 stays 100 silently, while 100.6 becomes 101 and plays the clip.
    var credits = (int)Math.Round(newValue);
    if (Math.Abs(credits - Credits) >= 1)
    {
      AudioSource.PlayOneShot(CreditsClip);
    }
    Credits = credits;
  }
  #endregion

  #region Private functions
  private int Credits
  {
    get
    {
      return _credits;
    }
    set
    {
      _credits         = value;
      CreditsText.text = _credits.ToString();
    }
  }

  private void RewardedAdIncomplete()
  {
    AdsManager.FetchRewarded();
  }
  private void RewardedAdComplete()
  {
    AdsManager.FetchRewarded();

    // Reveals the first card not yet shown, without calling CheckWin; that card stays clickable
    // because IsClicked is untouched. Once every card is shown, the ad grants nothing.
    var card = Cards.FirstOrDefault(c => !c.IsShowed);
    if (card == null)
    {
      return;
    }
    card.ShowCard(false);
  }

  private void OnCheatButtonClick()
	{
    if (IsCheckinWin)
    {
      return;
    }
    if (!AdsManager.IsRewardedAdAvailable)
    {
      AdsManager.FetchRewarded();
      return;
    }
    AdsManager.ShowRewarded();
  }

  private void OnTakeWinButtonClick()
  {
    var credits = PlayerPrefs.GetInt("Credits");
    // Adds the bonus credits to the stored balance rather than replacing it.
    credits += Credits;

    PlayerPrefs.SetInt("Credits", credits);

    var bonus = PlayerPrefs.GetInt("Bonus1") == 1;
    if (bonus)
    {
      Application.LoadLevel("Bonus1");
    }
    else
    {
      Application.LoadLevel("Main");
    }
  }

  private IEnumerator WinCoroutine()
  {
    var newCredits = Credits * 2;
    iTween.ValueTo(gameObject, iTween.Hash("from", Credits, "to", newCredits, "time", 2, "onupdate", "OnUpdateWinText" ));

    AudioSource.PlayOneShot(WinClip);
    WinPanel.Win();

    yield return new WaitForSeconds(3f);

    // The tween lasts 2 seconds, so after the 3-second wait Credits holds the doubled value; the
    // method is called directly because CheckWin unsubscribed it from the button.
    OnTakeWinButtonClick();
  }

  private IEnumerator LostCoroutine()
  {
    AudioSource.PlayOneShot(LostClip);
    iTween.ValueTo(gameObject, iTween.Hash("from", Credits, "to", 0, "time", 2, "onupdate", "OnUpdateWinText" ));

    yield return new WaitForSeconds(3f);
    var bonus = PlayerPrefs.GetInt("Bonus1") == 1;
    if (bonus)
    {
      Application.LoadLevel("Bonus1");
    }
    else
    {
      Application.LoadLevel("Main");
    }
  }
  #endregion
}
