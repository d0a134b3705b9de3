/*
 * Checks pad navigation. Left and right move a single highlight through each screen's controls and
 * wrap at both ends, and "pad a" presses whatever is highlighted. The screens covered are the main
 * screen, the vines of Bonus1 and the cards of Bonus2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PadTests
{
  private static string Highlight(string[] screen)
  {
    // SingleOrDefault gives null when no highlight prints and throws if two lines claim it.
    return screen.SingleOrDefault(l => l.StartsWith("pad: "));
  }

  [Fact]
  public void MainByPad()
  {
    Game.Reset();
    Game.Start();

    Assert.Equal("pad: SpinButton", Highlight(Game.Do("pad connect")));
    Assert.Equal("pad: DoubleButton", Highlight(Game.Do("pad left")));
    Assert.Equal("pad: BetMaxButton", Highlight(Game.Do("pad left")));
    Assert.Contains("BetPerLineText: 10", Game.Do("pad a"));
  }

  [Fact]
  public void TheMainHighlightWrapsToTheCloseButtonOnlyWhileThePanelShows()
  {
    Game.Reset();
    Game.Start();
    Game.Do("pad connect");

    // Moving right from SpinButton wraps to ExtraCreditsButton.
    Assert.Equal("pad: ExtraCreditsButton", Highlight(Game.Do("pad right")));
    Assert.Equal("pad: SpinButton", Highlight(Game.Do("pad left")));
    Assert.Equal("pad: ExtraCreditsButton", Highlight(Game.Do("pad right")));
    Assert.Contains("ExtraCreditsPanel: Credits250", Game.Do("pad a"));
    // While the panel shows, CloseButton sits between ExtraCreditsButton and SpinButton. Once
    // closed, the ring is back to its normal order.
    Assert.Equal("pad: CloseButton", Highlight(Game.Do("pad left")));
    Assert.Equal("pad: SpinButton", Highlight(Game.Do("pad left")));
    Assert.Equal("pad: CloseButton", Highlight(Game.Do("pad right")));
    Assert.DoesNotContain(Game.Do("pad a"), l => l.StartsWith("ExtraCreditsPanel"));

    // Disconnecting drops the highlight, and reconnecting starts again at SpinButton.
    Assert.Null(Highlight(Game.Do("pad disconnect")));
    Assert.Equal("pad: SpinButton", Highlight(Game.Do("pad connect")));
  }

  [Fact]
  public void VinesByPad()
  {
    Game.Reset();
    Game.Load("Bonus1");

    Assert.Equal("pad: Vine1", Highlight(Game.Do("pad connect")));
    Assert.Equal("pad: Vine3", Highlight(Game.Do("pad left")));
    Assert.Equal("pad: Vine1", Highlight(Game.Do("pad right")));
    Assert.Equal("pad: Vine2", Highlight(Game.Do("pad right")));
    Assert.Contains("Coconut2 falls", Game.Do("pad a"));
  }

  [Fact]
  public void CardsByPad()
  {
    Game.Reset();
    // Bonus2 is loaded directly here, so the win it would normally carry in is preset.
    PlayerPrefs.SetInt("WinCredits", 10);
    Game.Load("Bonus2");

    Assert.Equal("pad: Card1", Highlight(Game.Do("pad connect")));
    Assert.Equal("pad: TakeWinButton", Highlight(Game.Do("pad left")));
    Assert.Equal("pad: Card1", Highlight(Game.Do("pad right")));
    Assert.Equal("pad: Card2", Highlight(Game.Do("pad right")));
    // No screen line reads "Card2: Back" after pressing it.
    Assert.DoesNotContain("Card2: Back", Game.Do("pad a"));
  }
}
