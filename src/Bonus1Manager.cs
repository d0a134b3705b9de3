/*
 * Subscribes to every liana's click and, on the first one, marks all lianas clicked so no other
 * liana can start its bonus.
 */
using UnityEngine;

public class Bonus1Manager : MonoBehaviour
{
  public BonusLian[] Lianes;

#region Unity's functions
  void Start()
  {
    foreach (var lian in Lianes)
    {
      lian.OnClicked += OnLianaClicked;
    }
  }
#endregion 

  #region Private functions
  private void OnLianaClicked()
  {
    foreach (var lian in Lianes)
    {
      lian.IsClicked = true;
    }
  }
#endregion
}
