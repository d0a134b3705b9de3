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
    Assert.Equal("ads: started\nads: debug mode\nads: banner shown\n", Game.Ads.ToString().Replace("\r", ""));
  }
}
