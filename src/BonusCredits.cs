/*
 * Shows a randomly chosen bonus amount that floats upward while fading out.
 */
using UnityEngine;

public class BonusCredits : MonoBehaviour
{
  private int _credits;
  private readonly int[] _bonus = new[] { 50, 100, 250, 500, 1000};

  #region Unity's functions
  void Start()
  {
    Text    = GetComponent<tk2dTextMesh>();
    // Text must be fetched first, because the Credits setter writes to it. Range with int bounds
    // excludes the maximum, so any of the five amounts can be picked.
    Credits = _bonus[UnityEngine.Random.Range(0, _bonus.Length)];

    iTween.MoveBy(gameObject, iTween.Hash("y", 2.5, "time", 2));
    iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1.5, "onupdate", "OnColorUpdate"));
  }

  void Update()
  {
  }
  #endregion

  private void OnColorUpdate(float newValue)
  {
    var color = Color.white;
    color.a = newValue;

    Text.color = color;
  }

  private tk2dTextMesh Text { get; set; }
  
  public int Credits
  {
    get
    {
      return _credits;
    }
    set
    {
      _credits    = value;
      Text.text   = _credits.ToString();
    }
  }
}
