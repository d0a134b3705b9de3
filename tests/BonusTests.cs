/*
 * Drives the two bonus levels with text commands and checks the screen lines and the saved
 * Credits. Each test resets, seeds Credits or WinCredits in PlayerPrefs and loads a bonus level.
 * It then clicks and waits, and reads lines such as "CreditsText: 120". SetCasino fixes the casino
 * card's value before a pick, and Prize reads a vine's amount from its screen line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests
{
  private static void SetCasino(int value)
  {
    GameObject.Find("Casino").GetComponent<Card>().CurrentCard = new Card.CardValue { Value = value };
  }

  /// <summary>
  /// Reads a line such as "Prize2: 250", where the amount is the second word. Single requires
  /// exactly one Prize line.
  /// </summary>
  private static string Prize(string[] screen)
  {
    return screen.Single(l => l.StartsWith("Prize")).Split(' ')[1];
  }

  [Fact]
  public void AVineDropsItsCoconutAndBanksItsPrize()
  {
    Game.Reset();
    PlayerPrefs.SetInt("Credits", 100);
    Game.Load("Bonus1");

    Assert.Contains("Coconut2 falls", Game.Do("click Vine2"));
    Assert.DoesNotContain("Coconut1 falls", Game.Do("click Vine1"));
    var prize = int.Parse(Prize(Game.Do("wait 1.6")));
    Assert.Contains(prize, new[] { 50, 100, 250, 500, 1000 });
    Game.Do("wait 0.5");
    // The prize is banked half a second later: with 250, Credits goes from 100 to 350.
    Assert.Equal(100 + prize, PlayerPrefs.GetInt("Credits"));
    var screen = Game.Do("wait 1");
    Assert.Equal("level: Main", screen[0]);
    Assert.Contains("CreditsText: " + (100 + prize), screen);
  }

  [Fact]
  public void AHigherCardDoublesTheCarriedWin()
  {
    Game.Reset();
    PlayerPrefs.SetInt("Credits", 100);
    PlayerPrefs.SetInt("WinCredits", 10);
    var screen = Game.Load("Bonus2");
    Assert.Contains("CreditsText: 10", screen);
    Assert.DoesNotContain("Casino: Back", screen);
    Assert.Contains("Card1: Back", screen);

    SetCasino(2);
    Assert.DoesNotContain("Card1: Back", Game.Do("click Card1"));
    Assert.Contains("Card2: Back", Game.Do("click Card2"));
    // A win doubles the carried 10 to 20, and back in Main the total shows 100 + 20 = 120.
    Assert.Contains("CreditsText: 20", Game.Do("wait 2.1"));
    screen = Game.Do("wait 1");
    Assert.Equal("level: Main", screen[0]);
    Assert.Contains("CreditsText: 120", screen);
  }

  [Fact]
  public void TakeWinBanksTheCarriedWin()
  {
    Game.Reset();
    PlayerPrefs.SetInt("Credits", 100);
    PlayerPrefs.SetInt("WinCredits", 10);
    Game.Load("Bonus2");

    var screen = Game.Do("click TakeWinButton");
    Assert.Equal("level: Main", screen[0]);
    Assert.Contains("CreditsText: 110", screen);
  }

  [Fact]
  public void TheAdTurnsTheFirstHiddenCardUntilACardIsPicked()
  {
    Game.Reset();
    PlayerPrefs.SetInt("WinCredits", 10);
    Game.Load("Bonus2");

    var screen = Game.Do("click CheatButton");
    Assert.DoesNotContain("Card1: Back", screen);
    Assert.Contains("Card2: Back", screen);
    Assert.Contains("CreditsText: 10", Game.Do("wait 3.5"));
    Assert.Equal("level: Bonus2", Game.Do("click Card2")[0]);
    Assert.Contains("Card3: Back", Game.Do("click CheatButton"));
  }

  [Theory]
  [InlineData(false, 0, "Main", 0)]
  [InlineData(false, 1, "Bonus1", 0)]
  [InlineData(true, 0, "Main", 20)]
  public void TheGambleLosesOnALowerCardWinsATieIgnoresTakeWinAndTheBonusFlagLeadsToTheVines(bool tie, int bonus, string level, int credits)
  {
    Game.Reset();
    PlayerPrefs.SetInt("WinCredits", 10);
    PlayerPrefs.SetInt("Bonus1", bonus);
    Game.Load("Bonus2");

    SetCasino(15);
    if (tie)
    {
      Game.Do("click CheatButton");
      SetCasino(GameObject.Find("Card1").GetComponent<Card>().CurrentCard.Value);
    }
    Game.Do("click Card1");
    Game.Do("wait 0.5");
    // After a pick, TakeWinButton has no effect and the level stays Bonus2.
    Assert.Equal("level: Bonus2", Game.Do("click TakeWinButton")[0]);
    Assert.Contains("CreditsText: " + credits, Game.Do("wait 1.6"));
    Assert.Equal("level: " + level, Game.Do("wait 1")[0]);
    Assert.Equal(credits, PlayerPrefs.GetInt("Credits"));
  }
}
