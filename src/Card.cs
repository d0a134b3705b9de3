/*
 * Models one playing card in the higher-card bonus. A static table maps 52 face cards to values 2
 * to 14, and a static list of drawn indexes is shared by every Card, so the cards in one scene
 * never repeat. ShowCard draws an unused entry, sets the sprite frame to match and, when asked,
 * hands the card to Bonus2Manager.CheckWin; OnMouseDown and SimulateClick are the player's paths
 * into it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Card : MonoBehaviour
{
  public enum CardEnum
  {
    /// <summary>
    /// Frame 0, shown from Awake until a face is drawn, lines up with Back; each face's enum value
    /// equals its index in Cards plus one, which is also its sprite frame.
    /// </summary>
    Back = 0,
    Clover_2, Clover_3, Clover_4, Clover_5, Clover_6, Clover_7, Clover_8, Clover_9, Clover_10, Clover_J, Clover_Q, Clover_K, Clover_A,
    Diam_2, Diam_3, Diam_4, Diam_5, Diam_6, Diam_7, Diam_8, Diam_9, Diam_10, Diam_J, Diam_Q, Diam_K, Diam_A,
    Heart_2, Heart_3, Heart_4, Heart_5,Heart_6, Heart_7, Heart_8, Heart_9, Heart_10, Heart_J, Heart_Q, Heart_K, Heart_A,
    Pike_2, Pike_3, Pike_4, Pike_5, Pike_6, Pike_7, Pike_8, Pike_9, Pike_10, Pike_J, Pike_Q, Pike_K, Pike_A
  }

  public class CardValue
  {
    public CardEnum Card;
    public int      Value;
  }

  public Bonus2Manager        Bonus2Manager;

  /// <summary>
  /// Four suits of 2 to 14 in the same order as CardEnum; an ace counts 14, above the king, and
  /// equal ranks of different suits have equal values.
  /// </summary>
  private static List<CardValue> Cards;
  /// <summary>
  /// Indexes into Cards already drawn; static, so it outlives a scene load until an Awake clears
  /// it.
  /// </summary>
  private static List<int> UsedCards;

  #region Unity's functions
  static Card() 
  {
    Cards     = new List<CardValue>();
    Cards.Add(new CardValue() { Card = CardEnum.Clover_2,    Value = 2 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_3,    Value = 3 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_4,    Value = 4 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_5,    Value = 5 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_6,    Value = 6 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_7,    Value = 7 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_8,    Value = 8 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_9,    Value = 9 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_10,   Value = 10 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_J,    Value = 11 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_Q,    Value = 12 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_K,    Value = 13 } );
    Cards.Add(new CardValue() { Card = CardEnum.Clover_A,    Value = 14 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_2,      Value = 2 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_3,      Value = 3 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_4,      Value = 4 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_5,      Value = 5 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_6,      Value = 6 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_7,      Value = 7 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_8,      Value = 8 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_9,      Value = 9 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_10,     Value = 10 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_J,      Value = 11 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_Q,      Value = 12 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_K,      Value = 13 } );
    Cards.Add(new CardValue() { Card = CardEnum.Diam_A,      Value = 14 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_2,     Value = 2 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_3,     Value = 3 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_4,     Value = 4 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_5,     Value = 5 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_6,     Value = 6 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_7,     Value = 7 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_8,     Value = 8 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_9,     Value = 9 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_10,    Value = 10 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_J,     Value = 11 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_Q,     Value = 12 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_K,     Value = 13 } );
    Cards.Add(new CardValue() { Card = CardEnum.Heart_A,     Value = 14 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_2,      Value = 2 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_3,      Value = 3 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_4,      Value = 4 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_5,      Value = 5 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_6,      Value = 6 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_7,      Value = 7 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_8,      Value = 8 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_9,      Value = 9 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_10,     Value = 10 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_J,      Value = 11 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_Q,      Value = 12 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_K,      Value = 13 } );
    Cards.Add(new CardValue() { Card = CardEnum.Pike_A,      Value = 14 } );
    
    UsedCards = new List<int>();
  }

  void Awake()
  {
    // Every Card clears the shared draw list when it wakes, resetting the history each time the
    // bonus scene loads; this precedes Bonus2Manager.Start revealing the casino card, since Unity
    // runs Awake on loaded objects before any Start.
    UsedCards.Clear();
    Animator = GetComponent<tk2dSpriteAnimator>();
    Animator.SetFrame(0);
  }
  #endregion

  #region Public functions
  public void SimulateClick()
  {
    OnMouseDown();
  }
  #endregion

  #region Private functions
  private void OnMouseDown()
  {
    // The click sound plays before the guards, so ignored clicks are still heard.
    Bonus2Manager.PlayCardClip();

    if (IsClicked)
    {
      return;
    }

    // Once any card has been compared, no other card can be revealed.
    if (Bonus2Manager.IsCheckinWin)
    {
      return;
    }

    IsClicked = true;

    ShowCard(true);
  }

  /// <summary>
  /// A card already shown keeps its face, yet still goes to CheckWin when checkWin is true: a card
  /// revealed by the ad and then clicked is compared using the face drawn for the ad.
  /// </summary>
  public void ShowCard(bool checkWin = true)
  {
    if (!IsShowed)
    {
      IsShowed = true;
      var exists = true;
      int index = 0;
      // Redraws until it finds an index no other card has used. Example: index 13 gives Diam_2
      // with value 2 and sets frame 14.
      while (exists)
      {
        index  = UnityEngine.Random.Range(0, Cards.Count);
        exists = UsedCards.Contains(index);
      }
      UsedCards.Add(index);
      CurrentCard = Cards[index];

      Animator.SetFrame(index + 1);
    }

    if (checkWin)
    {
      Bonus2Manager.CheckWin(this);
    }
  }
  #endregion

  /// <summary>
  /// Null until ShowCard draws a face; CheckWin reads it from both this card and the casino card.
  /// </summary>
  public CardValue CurrentCard { get; set; }
  /// <summary>
  /// Set only by the player's click, unlike IsShowed, which ShowCard also sets for the casino card
  /// and ad reveals.
  /// </summary>
  public bool   IsClicked { get; private set; }
  public bool   IsShowed { get; private set; }
  private tk2dSpriteAnimator Animator { get; set; }
}
