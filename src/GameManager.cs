/*
 * Runs the slot machine screen. Button handlers change the lines and the bet and save each setting
 * to PlayerPrefs, and a spin deducts the total bet and starts the Reel. When the Reel reports its
 * stop, each active line is scanned for a run of three or more matching icons. WinCoroutine then
 * plays the wins one by one, counting credits up through iTween callbacks. CanSpin is the shared
 * lock: a spin clears it, and besides Start only the no-win path or the end of a non-double payout
 * sets it again. Wins may instead hand off to the Bonus1 or Bonus2 scenes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public tk2dUIItem SpinButton;
    public tk2dUIItem LinesButton;
    public tk2dUIItem BetOneButton;
    public tk2dUIItem BetMaxButton;
    public tk2dUIToggleButton DoubleButton;
    public tk2dUIToggleButton AutoSpinButton;
    public tk2dUIItem ExtraCreditsButton;
    public LinesNumber[] LinesNumber;
    public Reel Reel;
    public WinPanel WinPanel;
    public tk2dSprite[] Lines;
    public tk2dTextMesh BetPerLineText;
    public tk2dTextMesh TotalBetText;
    public tk2dTextMesh CreditsText;
    public tk2dTextMesh WinText;
    public ExtraCreditsPanel ExtraCreditsPanel;

    /// <summary>
    /// Maps an icon type to a table of run length (3 to 5) and its multiplier per bet line; Start
    /// fills it for types 1 to 8.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> WinTable { get; set; }

    /// <summary>
    /// An index into LinesNumber, not a line count; the count itself is
    /// LinesNumber[LinesActive].Line.
    /// </summary>
    private int LinesActive { get; set; }

    /// <summary>
    /// Lock that keeps the spin, bet and lines buttons inert while a spin or its win presentation
    /// runs.
    /// </summary>
    private bool CanSpin { get; set; }

    private int _betPerLine;

    private int BetPerLine
    {
        get
        {
            return _betPerLine;
        }
        set
        {
            // Values outside 1 to 10 are clamped, so 0 becomes 1 and 15 becomes 10; every set also
            // saves the value and recomputes the total bet.
            _betPerLine = Mathf.Clamp(value, 1, 10);
            BetPerLineText.text = _betPerLine.ToString();
            PlayerPrefs.SetInt("BetPerLine", _betPerLine);
            UpdateTotalBet();
        }
    }

    private int _totalBet;

    /// <summary>
    /// Written only by UpdateTotalBet; a spin deducts this amount and refuses to start when Credits
    /// are below it.
    /// </summary>
    private int TotalBet
    {
        get
        {
            return _totalBet;
        }
        set
        {
            _totalBet = value;
            TotalBetText.text = _totalBet.ToString();
            PlayerPrefs.SetInt("TotalBet", _totalBet);
        }
    }

    private int _credits;

    private int Credits
    {
        get
        {
            return _credits;
        }
        set
        {
            _credits = value;
            CreditsText.text = _credits.ToString();
        }
    }

    private int _winCredits;

    private int WinCredits
    {
        get
        {
            return _winCredits;
        }
        set
        {
            _winCredits = value;
            // A zero win clears the text field instead of showing 0.
            WinText.text = _winCredits == 0 ? string.Empty : _winCredits.ToString();
        }
    }

    /// <summary>
    /// Set by OnSpinButtonClick and cleared on the first stop event, so stop events without a
    /// preceding spin from here are ignored.
    /// </summary>
    private bool IsStarted { get; set; }

    /// <summary>
    /// Saved spin counter that sets how often ads appear; see OnSpinButtonClick.
    /// </summary>
    private int _ads;

    // Sounds
    public AudioSource WinSound;
    public AudioSource CreditsSound;
    public AudioClip CreditsClip;

    private void Start()
    {
        SpinButton.OnClick += OnSpinButtonClick;
        LinesButton.OnClick += OnLinesButtonClick;
        BetOneButton.OnClick += OnBetOneButtonClick;
        BetMaxButton.OnClick += OnBetMaxButtonClick;
        DoubleButton.OnToggle += OnDoubleButtonToggle;
        AutoSpinButton.OnToggle += OnAutoSpinButtonToggle;
        Reel.OnSpinStarted += OnSpinStarted;
        Reel.OnSpinStoped += OnSpinStoped;
        ExtraCreditsButton.OnClick += OnExtraCreditsButtonClick;

        // Each ad callback fetches its ad type again so another ad is ready next time.
        AdsManager.VideoAdComplete = VideoAdComplete;
        AdsManager.VideoAdError = VideoAdError;
        AdsManager.RewardedAdComplete = RewardedAdComplete;
        AdsManager.RewardedAdIncomplete = RewardedAdIncomplete;

        AdsManager.ShowBanner();
        AdsManager.FetchVideoAd();
        AdsManager.FetchRewarded();

        _ads = PlayerPrefs.GetInt("Ads", 0);

        // Example: icon type 1 matched on 4 positions at BetPerLine 3 pays 45 * 3 = 135. Icon type
        // 9 has no entry, because WinCoroutine treats it as a bonus and never looks it up here.
        WinTable = new Dictionary<int, Dictionary<int, int>>
        {
            {
                1, new Dictionary<int, int>
                {
                    { 3, 10 },
                    { 4, 45 },
                    { 5, 120 }
                }
            },
            {
                2, new Dictionary<int, int>
                {
                    { 3, 5 },
                    { 4, 10 },
                    { 5, 15 }
                }
            },
            {
                3, new Dictionary<int, int>
                {
                    { 3, 5 },
                    { 4, 15 },
                    { 5, 20 }
                }
            },
            {
                4, new Dictionary<int, int>
                {
                    { 3, 10 },
                    { 4, 15 },
                    { 5, 20 }
                }
            },
            {
                5, new Dictionary<int, int>
                {
                    { 3, 10 },
                    { 4, 15 },
                    { 5, 20 }
                }
            },
            {
                6, new Dictionary<int, int>
                {
                    { 3, 5 },
                    { 4, 10 },
                    { 5, 15 }
                }
            },
            {
                7, new Dictionary<int, int>
                {
                    { 3, 5 },
                    { 4, 15 },
                    { 5, 20 }
                }
            },
            {
                8, new Dictionary<int, int>
                {
                    { 3, 10 },
                    { 4, 45 },
                    { 5, 120 }
                }
            }
        };
        DoubleButton.IsOn = PlayerPrefs.GetInt("DoubleIsOn", 0) == 1;
        AutoSpinButton.IsOn = PlayerPrefs.GetInt("AutoSpinIsOn", 0) == 1;
        CanSpin = true;
        // The setter's UpdateTotalBet reads LinesActive while it is still 0, so the UpdateTotalBet
        // call at the end of Start recomputes the total with the loaded lines.
        BetPerLine = PlayerPrefs.GetInt("BetPerLine", 1);
        Credits = PlayerPrefs.GetInt("Credits", 500);
        LinesActive = PlayerPrefs.GetInt("LinesActive", 0);
        LinesNumber[LinesActive].Active();

        for (int i = 0; i < Lines.Length; i++)
        {
            var lines = LinesNumber[LinesActive].Line;
            Lines[i].gameObject.SetActive(i + 1 <= lines);
        }

        // LastPlayed holds only a date, parsed as midnight, and defaults to today on first run.
        // The 100-credit gift therefore fires on the first start of any later calendar day: saved
        // yesterday, a start at 00:30 gives 24.5 hours.
        var date = System.DateTime.Parse(PlayerPrefs.GetString("LastPlayed", System.DateTime.UtcNow.ToString("yyyy-MM-dd")));
        var diff = System.DateTime.UtcNow - date;
        if (diff >= System.TimeSpan.FromDays(1))
        {
            GiveExtraCredits(100);
        }

        // Written after the check so another start on the same day cannot grant the gift again.
        PlayerPrefs.SetString("LastPlayed", System.DateTime.UtcNow.ToString("yyyy-MM-dd"));

        UpdateTotalBet();
    }

    private void VideoAdError()
    {
        AdsManager.FetchVideoAd();
    }

    private void VideoAdComplete()
    {
        AdsManager.FetchVideoAd();
    }

    private void RewardedAdIncomplete()
    {
        AdsManager.FetchRewarded();
    }

    private void RewardedAdComplete()
    {
        // Only a completed rewarded ad pays out; the incomplete callback just fetches a new ad.
        AdsManager.FetchRewarded();
        GiveExtraCredits(250);
    }

    public void OnExtraCreditsButtonClick()
    {
        // Does nothing without a loaded ad; the 250 credits arrive later through
        // RewardedAdComplete, not here.
        if (!AdsManager.IsRewardedAdAvailable)
        {
            return;
        }

        AdsManager.ShowRewarded();
    }

    public void OnAutoSpinButtonToggle(tk2dUIToggleButton tk2dUiToggleButton)
    {
        PlayerPrefs.SetInt("AutoSpinIsOn", tk2dUiToggleButton.IsOn ? 1 : 0);
    }

    public void OnDoubleButtonToggle(tk2dUIToggleButton tk2dUiToggleButton)
    {
        PlayerPrefs.SetInt("DoubleIsOn", tk2dUiToggleButton.IsOn ? 1 : 0);
        // The Double toggle doubles TotalBet, so the total has to be recomputed.
        UpdateTotalBet();
    }

    public void OnBetMaxButtonClick()
    {
        if (!CanSpin)
        {
            return;
        }

        BetPerLine = 10;
    }

    public void OnBetOneButtonClick()
    {
        if (!CanSpin)
        {
            return;
        }

        // Steps the bet up by one and wraps 10 back to 1, instead of letting the setter clamp it
        // at 10.
        var betPerLine = BetPerLine + 1;
        if (betPerLine > 10)
        {
            betPerLine = 1;
        }

        BetPerLine = betPerLine;
    }

    private void UpdateTotalBet()
    {
        // Example: 5 lines at bet 3 gives 15, or 30 with Double on.
        TotalBet = LinesNumber[LinesActive].Line * BetPerLine;
        if (DoubleButton.IsOn)
        {
            TotalBet = TotalBet * 2;
        }
    }

    private void OnSpinStoped()
    {
        if (!IsStarted)
        {
            return;
        }

        // Cleared first so a repeated stop event cannot score the same result twice.
        IsStarted = false;
        var lines = Reel.GetLines();
        var winLines = new Dictionary<int, List<SlotIcon>>();
        // Only the first Line rows returned by Reel.GetLines are scored; the key i is also the
        // index of the Lines sprite that gets highlighted later.
        for (int i = 0; i < LinesNumber[LinesActive].Line; i++)
        {
            var winLine = GetWinIconsInLine(lines[i]);
            if (winLine.Count >= 3)
            {
                winLines.Add(i, winLine);
            }
        }

        if (winLines.Any())
        {
            this.StartCoroutine(WinCoroutine(winLines));
        }
        else
        {
            // No win: unlock the controls at once, top up an empty balance, and chain the next
            // auto spin, which OnSpinButtonClick still refuses if credits are below TotalBet.
            CanSpin = true;
            DoubleButton.enabled = true;
            CheckIfCreditsEqualsZero();

            // Auto spin
            if (AutoSpinButton.IsOn)
            {
                OnSpinButtonClick();
            }
        }
    }

    private IEnumerator WinCoroutine(Dictionary<int, List<SlotIcon>> winLines)
    {
        // Records whether any win line was of icon type 9. Such a line pays nothing here and sends
        // play to the Bonus1 scene at the end.
        bool bonus = false;
        foreach (var indexPair in winLines)
        {
            // Full white highlights the line; the 0.3130 alpha set below returns it to its dim
            // resting look.
            Lines[indexPair.Key].color = Color.white;
            WinSound.Play();
            foreach (var item in winLines[indexPair.Key])
            {
                item.Win();
            }

            if (winLines[indexPair.Key][0].IconType == 9)
            {
                yield return new WaitForSeconds(3f);
                var color = Color.white;
                color.a = 0.3130f;
                Lines[indexPair.Key].color = color;
                foreach (var item in winLines[indexPair.Key])
                {
                    item.Idle();
                }

                bonus = true;
            }
            else
            {
                // WinCredits adds up across lines. Each tween starts from the current total, and
                // the 2.5 s wait outlasts the 2 s tween, so the next line starts from the finished
                // value.
                var win = GetWinCredits(winLines[indexPair.Key]);
                WinPanel.Win();
                // iTween calls OnUpdateWinText by name with each interpolated value, so renaming
                // that method silently stops the counter.
                iTween.ValueTo(this.gameObject, iTween.Hash(
                    "from", WinCredits,
                    "to", WinCredits + win,
                    "time", 2,
                    "onupdate", "OnUpdateWinText")
                );

                yield return new WaitForSeconds(2.5f);
                WinPanel.Idle();
                var color = Color.white;
                color.a = 0.3130f;
                Lines[indexPair.Key].color = color;
                foreach (var item in winLines[indexPair.Key])
                {
                    item.Idle();
                }

                yield return new WaitForSeconds(0.5f);
            }
        }

        if (WinCredits > 0)
        {
            // With Double on, the winnings and the bonus flag are saved and the Bonus2 scene takes
            // over; Credits are not increased here.
            if (DoubleButton.IsOn)
            {
                PlayerPrefs.SetInt("WinCredits", WinCredits);
                PlayerPrefs.SetInt("Bonus1", bonus ? 1 : 0);
                Application.LoadLevel("Bonus2");
            }
            else
            {
                // Credits are saved at their final value before the count-up animation, so leaving
                // the scene mid-tween keeps the payout.
                PlayerPrefs.SetInt("Credits", Credits + WinCredits);
                iTween.ValueTo(this.gameObject, iTween.Hash(
                    "from", WinCredits,
                    "to", 0,
                    "time", 2,
                    "onupdate", "OnUpdateWinText")
                );

                // Runs alongside the tween above: the win display counts down to 0 while Credits
                // count up by the same amount over 2 s.
                iTween.ValueTo(this.gameObject, iTween.Hash(
                    "from", Credits,
                    "to", Credits + WinCredits,
                    "time", 2,
                    "onupdate", "OnUpdateCreditsText")
                );

                // The 3 s wait covers both 2 s tweens before the controls unlock.
                yield return new WaitForSeconds(3f);
                WinPanel.Idle();
                CanSpin = true;
                DoubleButton.enabled = true;
                if (bonus)
                {
                    Application.LoadLevel("Bonus1");
                }
                else
                {
                    CheckIfCreditsEqualsZero();

                    // Auto spin
                    if (AutoSpinButton.IsOn)
                    {
                        OnSpinButtonClick();
                    }
                }
            }
        }
        else if (bonus)
        {
            // Only bonus lines won, so play goes straight to Bonus1 without unlocking the
            // controls.
            Application.LoadLevel("Bonus1");
        }
        yield break;
    }

    private void CheckIfCreditsEqualsZero()
    {
        // Only a zero or negative balance triggers the 10-credit top-up.
        if (Credits > 0)
        {
            return;
        }

        GiveExtraCredits(10);
    }

    private void GiveExtraCredits(int credits)
    {
        Credits += credits;
        PlayerPrefs.SetInt("Credits", Credits);
        // Each panel matches one grant size; any other amount is added and saved with no panel
        // shown.
        if (credits == 10)
        {
            ExtraCreditsPanel.Show10();
        }
        if (credits == 100)
        {
            ExtraCreditsPanel.Show100();
        }
        if (credits == 250)
        {
            ExtraCreditsPanel.Show250();
        }
    }

    private void OnUpdateWinText(float newValue)
    {
        var rounded = (int)System.Math.Round(newValue);
        // The click plays only when the rounded value rises by at least 1, so a count-down is
        // silent and frames that repeat a value don't play it again.
        if (rounded - WinCredits >= 1)
        {
            CreditsSound.PlayOneShot(CreditsClip);
        }
        WinCredits = rounded;
    }
    private void OnUpdateCreditsText(float newValue)
    {
        var rounded = (int)System.Math.Round(newValue);
        // Same rule as OnUpdateWinText, applied to the Credits display; iTween finds this method
        // by name too.
        if (rounded - Credits >= 1)
        {
            CreditsSound.PlayOneShot(CreditsClip);
        }
        Credits = rounded;
    }

    /// <summary>
    /// Calculate win credits based on winLine
    /// </summary>
    private int GetWinCredits(List<SlotIcon> winLine)
    {
        // A type with no WinTable entry, or a run longer than 5, would throw.
        var iconType = winLine[0].IconType;
        var winTable = WinTable[iconType];
        return winTable[winLine.Count] * BetPerLine;
    }

    /// <summary>
    /// Get win icons in line
    /// </summary>
    private List<SlotIcon> GetWinIconsInLine(List<SlotIcon> slotIcons)
    {
        var winIcons = new List<SlotIcon>();
        // Tries runs that start at positions 0, 1 and 2, each extended rightward while the icon
        // type matches, and keeps the first run of 3 or more. Example: [A, A, B, B, B] gives [A,
        // A], then [A], then [B, B, B]. The result may be shorter than 3, and the caller filters
        // those out.
        for (int index = 0; index < 3; index++)
        {
            // Leaving here before Clear is what keeps a run of 3 or more from an earlier start.
            if (winIcons.Count >= 3)
            {
                break; //optimization
            }

            winIcons.Clear();


            // slotIcons needs at least 3 entries, since index reaches 2.
            var firstSlotIcon = slotIcons[index];
            winIcons.Add(firstSlotIcon);
            for (int i1 = index + 1; i1 < slotIcons.Count; i1++)
            {
                var slotIcon1 = slotIcons[i1];
                // Check if icon is the same as previous one
                if (slotIcon1.IconType == firstSlotIcon.IconType)
                {
                    winIcons.Add(slotIcon1);
                }
                else
                {
                    // Not match
                    break;
                }
            }
        }

        return winIcons;
    }

    /// <summary>
    /// Event that triggers when spinning is started
    /// </summary>
    private void OnSpinStarted()
    {

    }

    /// <summary>
    /// Event that triggers when lines button is clicked
    /// </summary>
    public void OnLinesButtonClick()
    {
        if (!CanSpin)
        {
            return;
        }

        LinesNumber[LinesActive].Inactive();
        // Cycles through LinesNumber and wraps; with 5 entries, index 4 goes back to 0.
        LinesActive = (LinesActive + 1) % LinesNumber.Length;
        LinesNumber[LinesActive].Active();
        for (int i = 0; i < Lines.Length; i++)
        {
            var lines = LinesNumber[LinesActive].Line;
            Lines[i].gameObject.SetActive(i + 1 <= lines);
        }

        PlayerPrefs.SetInt("LinesActive", LinesActive);
        UpdateTotalBet();
    }

    /// <summary>
    /// Event that triggers when spin button is clicked
    /// </summary>
    public void OnSpinButtonClick()
    {
        if (!CanSpin)
        {
            return;
        }

        // A spin needs the full TotalBet; with fewer credits the click does nothing.
        if (Credits < TotalBet)
        {
            return;
        }

        _ads++;
        // Every 10th spin shows a video ad if one is loaded, or an interstitial otherwise, then
        // resets the counter. The counter is saved on each spin so the count survives restarts.
        if (_ads % 10 == 0)
        {
            _ads = 0;
            if (AdsManager.IsVideoAdAvailable)
            {
                AdsManager.ShowVideo();
            }
            else
            {
                AdsManager.ShowInterstitial();
            }
        }

        PlayerPrefs.SetInt("Ads", _ads);
        IsStarted = true;
        // The bet is deducted and saved before the reel starts, so quitting mid-spin keeps the
        // loss.
        Credits -= TotalBet;
        PlayerPrefs.SetInt("Credits", Credits);
        // Double is locked with the other controls so TotalBet cannot change until the result is
        // settled.
        DoubleButton.enabled = false;
        CanSpin = false;
        Reel.StartSpin();
    }
}
