/*
 * Plays a liana's one-shot bonus: a click or gamepad press animates the liana, drops the coconut,
 * reveals the BonusCredits amount, adds it to the stored credits and loads the Main scene about 3
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

public class BonusLian : MonoBehaviour
{
  public Lian          Lian;
  public GameObject    Coconut;
  public GameObject    Leaves;
  public BonusCredits  BonusCredits;
  public AudioSource   AudioSource;

  public AudioClip     LianaTouchClip;
  public AudioClip     CoconutClip;
  public AudioClip     WinClip;

  public event Action OnClicked;
  public bool        IsClicked { get; set; }

  #region Public unity's functions
  public void SimulateClick()
  {
    OnMouseDown();
  }
  #endregion

  #region Unity's functions
  private void OnMouseDown()
  {
    if (IsClicked)
    {
      return;
    }

    // Raised before IsClicked is set, so a listener can mark every liana clicked, this one
    // included, before the coroutine starts.
    if (OnClicked != null)
    {
      OnClicked();
    }

    IsClicked = true;
    StartCoroutine(BonusCoroutine());
  }
  #endregion

  public IEnumerator BonusCoroutine()
  {
    AudioSource.PlayOneShot(LianaTouchClip);
    Lian.Active();
    Leaves.SetActive(true);
    Coconut.SetActive(true);

    yield return new WaitForSeconds(0.4f);
    AudioSource.PlayOneShot(CoconutClip);
    yield return new WaitForSeconds(1.1f);
    AudioSource.PlayOneShot(WinClip);

    // Activating BonusCredits lets its Start pick the amount, which has happened by the time
    // Credits is read after the wait.
    BonusCredits.gameObject.SetActive(true);
    yield return new WaitForSeconds(0.5f);
    Lian.Idle();

    // Defaults to 1500 when no balance is stored yet.
    var credits = PlayerPrefs.GetInt("Credits", 1500);
    credits += BonusCredits.Credits;
    PlayerPrefs.SetInt("Credits", credits);

    yield return new WaitForSeconds(1f);
    Application.LoadLevel("Main");
    yield return null;
  }
}
