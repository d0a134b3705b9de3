/*
 * Checks the main screen end to end by driving it with click, wait and pad commands and asserting
 * on the printed screen lines, the saved PlayerPrefs and the captured ad log. Every test calls
 * Game.Reset first, and any value a test presets has to be saved between Reset and Start.
 * Game.Spin forces the icon type of each slot, so every payout is fixed. The opening bet is one
 * credit on one line, so a single spin leaves 499 of the 500 that start after a Reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests
{
  [Fact]
  public void StartOpensMainWithTheDefaults()
  {
    Game.Reset();
    var screen = Game.Start(debug: true);

    Assert.Equal("level: Main", screen[0]);
    Assert.Contains("CreditsText: 500", screen);
    Assert.Contains("BetPerLineText: 1", screen);
    Assert.Contains("TotalBetText: 1", screen);
    Assert.Contains("paylines: 1", screen);
    // Carriage returns are stripped so the expected ad log matches on any newline convention.
    Assert.Equal("ads: started\nads: debug mode\nads: banner shown\n", Game.Ads.ToString().Replace("\r", ""));
  }

  [Fact]
  public void SpinChargesTheBetAndStopsTheReelsOnThreeRows()
  {
    Game.Reset();
    Game.Start();

    // The bet is taken and saved as soon as Spin is clicked, before any reel stops.
    Assert.Contains("CreditsText: 499", Game.Do("click SpinButton"));
    Assert.Equal(499, PlayerPrefs.GetInt("Credits"));
    // Two seconds in, the reels still turn. The click inside Game.Spin below then lands mid-spin
    // and is ignored, and it only waits for the rows to print.
    Assert.DoesNotContain(Game.Do("wait 2"), l => l.StartsWith("reels"));
    var reels = Game.Spin().Where(l => l.StartsWith("reels")).ToList();
    Assert.Equal(3, reels.Count);
    // Each row splits into six space-separated fields.
    Assert.All(reels, row => Assert.Equal(6, row.Split(' ').Length));
  }

  [Fact]
  public void AWinningLineLightsAndPaysIntoTheCredits()
  {
    Game.Reset();
    Game.Start();

    // Three type-1 icons from the left win 10. The lit line shows as "1*".
    var screen = Game.Spin(1, 1, 1, 2, 3);
    Assert.Contains("paylines: 1*", screen);
    Assert.Contains("WinPanel: Win", screen);
    Assert.Contains("WinText: 10", Game.Do("wait 2.2"));
    Game.Do("wait 1");
    // The win is saved one second after WinText shows, so 499 + 10 = 509.
    Assert.Equal(509, PlayerPrefs.GetInt("Credits"));
    screen = Game.Do("wait 3");
    Assert.Contains("CreditsText: 509", screen);
    Assert.Contains("WinText: ", screen);
    Assert.Contains("paylines: 1", screen);
    // The next spin charges the one-credit bet again: 509 - 1 = 508.
    Assert.Contains("CreditsText: 508", Game.Do("click SpinButton"));
  }

  [Fact]
  public void LinesCycleThroughTheLineOptions()
  {
    Game.Reset();
    Game.Start();

    // The first click takes the line count to 3 and the fourth to 9. The fifth wraps back to one
    // line.
    Assert.Contains("TotalBetText: 3", Game.Do("click LinesButton"));
    Game.Do("click LinesButton");
    Game.Do("click LinesButton");
    var screen = Game.Do("click LinesButton");
    Assert.Contains("TotalBetText: 9", screen);
    Assert.Contains("paylines: 1 2 3 4 5 6 7 8 9", screen);
    screen = Game.Do("click LinesButton");
    Assert.Contains("TotalBetText: 1", screen);
    Assert.Contains("paylines: 1", screen);
  }

  [Fact]
  public void BetOneStepsAndWrapsAndBetMaxSetsTen()
  {
    Game.Reset();
    Game.Start();

    // Nine clicks take the bet per line from 1 to 10. "wait 0" then reads the screen without
    // pressing anything.
    for (var i = 0; i < 9; i++) Game.Do("click BetOneButton");
    Assert.Contains("BetPerLineText: 10", Game.Do("wait 0"));
    Assert.Contains("BetPerLineText: 1", Game.Do("click BetOneButton"));
    var screen = Game.Do("click BetMaxButton");
    Assert.Contains("BetPerLineText: 10", screen);
    Assert.Contains("TotalBetText: 10", screen);
  }

  [Fact]
  public void DoubleDoublesTheBetAndCarriesAWinIntoTheGamble()
  {
    Game.Reset();
    Game.Start();

    // Double makes the one-credit total 2, so 500 - 2 = 498 stays saved while the win of 10 moves
    // into Bonus2 as its credits.
    Assert.Contains("TotalBetText: 2", Game.Do("click DoubleButton"));
    Game.Spin(1, 1, 1, 2, 3);
    var screen = Game.Do("wait 3.5");
    Assert.Equal("level: Bonus2", screen[0]);
    Assert.Contains("CreditsText: 10", screen);
    Assert.Equal(498, PlayerPrefs.GetInt("Credits"));
  }

  [Fact]
  public void AutoSpinStartsTheNextSpinByItself()
  {
    Game.Reset();
    Game.Start();

    Game.Do("click AutoSpinButton");
    Game.Spin(1, 2, 1, 2, 1);
    // The losing spin ends, and within 0.1 s the next spin charges another credit: 499 - 1 = 498.
    Assert.Contains("CreditsText: 498", Game.Do("wait 0.1"));
  }

  [Fact]
  public void ExtraCreditsPlayAnAdAndGive250()
  {
    Game.Reset();
    Game.Start();

    var screen = Game.Do("click ExtraCreditsButton");
    Assert.Contains("CreditsText: 750", screen);
    Assert.Contains("ExtraCreditsPanel: Credits250", screen);
    Assert.Contains("ads: rewarded video shown", Game.Ads.ToString());
    Assert.DoesNotContain(Game.Do("click CloseButton"), l => l.StartsWith("ExtraCreditsPanel"));
  }

  [Fact]
  public void TopUpsForADayAwayAndForAnEmptyBalance()
  {
    Game.Reset();
    // A LastPlayed value long past adds 100 at start, giving 600.
    PlayerPrefs.SetString("LastPlayed", "2000-01-01");
    var screen = Game.Start();
    Assert.Contains("CreditsText: 600", screen);
    Assert.Contains("ExtraCreditsPanel: Credits100", screen);

    Game.Reset();
    PlayerPrefs.SetInt("Credits", 1);
    Game.Start();
    // A spin from 1 credit leaves 0, which is topped up to 10 and shows the Credits10 panel.
    screen = Game.Spin(1, 2, 1, 2, 1);
    Assert.Contains("CreditsText: 10", screen);
    Assert.Contains("ExtraCreditsPanel: Credits10", screen);
  }

  [Fact]
  public void EveryTenthSpinShowsAVideoAd()
  {
    Game.Reset();
    // The counter moves 8 to 9 on the first spin. On the tenth it shows a video and resets to 0.
    PlayerPrefs.SetInt("Ads", 8);
    Game.Start();

    Game.Spin();
    Assert.Equal(9, PlayerPrefs.GetInt("Ads"));
    Assert.DoesNotContain("video", Game.Ads.ToString());
    Game.Spin();
    Assert.Equal(0, PlayerPrefs.GetInt("Ads"));
    Assert.Contains("ads: video shown", Game.Ads.ToString());
  }

  [Fact]
  public void SettingsComeBackAtTheNextStart()
  {
    Game.Reset();
    Game.Start();
    Game.Do("click BetOneButton");
    Game.Do("click LinesButton");
    Game.Do("click DoubleButton");
    Game.Do("click AutoSpinButton");
    Game.Do("click ExtraCreditsButton");

    // Start runs again without Reset, so the saved settings reload: bet 2 × 3 lines × 2 for Double
    // = 12. The 750 comes from the 250 extra credits.
    var screen = Game.Start();
    Assert.Contains("BetPerLineText: 2", screen);
    Assert.Contains("TotalBetText: 12", screen);
    Assert.Contains("DoubleButton: on", screen);
    Assert.Contains("AutoSpinButton: on", screen);
    Assert.Contains("CreditsText: 750", screen);
  }

  [Fact]
  public void ABonusLineOpensTheVines()
  {
    Game.Reset();
    Game.Start();

    // Three type-9 icons lead to Bonus1, and the one-credit bet stays charged.
    Game.Spin(9, 9, 9, 1, 2);
    Assert.Equal("level: Bonus1", Game.Do("wait 3.1")[0]);
    Assert.Equal(499, PlayerPrefs.GetInt("Credits"));
  }

  [Theory]
  [InlineData(new[] { 2, 1, 1, 1, 3 }, 10)]
  [InlineData(new[] { 2, 3, 1, 1, 1 }, 10)]
  [InlineData(new[] { 1, 1, 1, 1, 2 }, 45)]
  [InlineData(new[] { 1, 1, 1, 1, 1 }, 120)]
  [InlineData(new[] { 1, 1, 2, 1, 1 }, 0)]
  public void PaylineRuns(int[] types, int win)
  {
    Game.Reset();
    Game.Start();

    Game.Spin(types);
    // Three in a row anywhere on the line pays 10, four pays 45 and five pays 120. Runs of two
    // split by another type pay 0. The 7-second wait covers the whole win sequence.
    Assert.Contains("CreditsText: " + (499 + win), Game.Do("wait 7"));
  }

  [Fact]
  public void SpinRefusedWhenTheCreditsAreShort()
  {
    Game.Reset();
    PlayerPrefs.SetInt("Credits", 5);
    Game.Start();

    // A total bet of 10 exceeds 5 credits, so the spin is refused. The reels stay standing and
    // keep printing.
    Game.Do("click BetMaxButton");
    var screen = Game.Do("click SpinButton");
    Assert.Contains("CreditsText: 5", screen);
    Assert.Contains(screen, l => l.StartsWith("reels"));
  }

  [Fact]
  public void ButtonsIgnoredDuringASpin()
  {
    Game.Reset();
    Game.Start();

    Game.Do("pad connect");
    // This puts the highlight on DoubleButton. The later "pad a" would press it if input were not
    // blocked during the spin.
    Game.Do("pad left");
    Game.Do("click SpinButton");
    Game.Do("click LinesButton");
    Game.Do("click BetOneButton");
    Game.Do("click BetMaxButton");
    Game.Do("click DoubleButton");
    Game.Do("pad a");
    var screen = Game.Do("click SpinButton");
    Assert.Contains("CreditsText: 499", screen);
    Assert.Contains("BetPerLineText: 1", screen);
    Assert.Contains("TotalBetText: 1", screen);
    Assert.DoesNotContain("DoubleButton: on", screen);
  }
}
