// Stand-in for 2D Toolkit (tk2d): sprites, text meshes, the sprite animator and the UI items that the scripts use.
// Nothing is drawn; each keeps what it would show, so the start can tell it.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
  public Color color = Color.white;
}

public class tk2dTextMesh : MonoBehaviour
{
  public string text = string.Empty;
  public Color color = Color.white;
}

/// <summary>Keeps the clip it plays and the frame it shows.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
  public string Clip { get; private set; }
  public int Frame { get; private set; }

  public void Play(string clip)
  {
    Clip  = clip;
    Frame = 0;
  }

  public void SetFrame(int frame)
  {
    Frame = frame;
  }
}

/// <summary>A click on the object is SimulateClick, which raises OnClick.</summary>
public class tk2dUIItem : MonoBehaviour
{
  public event Action OnClick;

  public void SimulateClick()
  {
    if (OnClick != null)
    {
      OnClick();
    }
  }
}

/// <summary>Flips IsOn on its object's click while enabled; a change of IsOn raises OnToggle.</summary>
public class tk2dUIToggleButton : MonoBehaviour
{
  private bool _isOn;

  public event Action<tk2dUIToggleButton> OnToggle;

  public bool IsOn
  {
    get
    {
      return _isOn;
    }
    set
    {
      if (_isOn == value)
      {
        return;
      }
      _isOn = value;
      if (OnToggle != null)
      {
        OnToggle(this);
      }
    }
  }

  void Awake()
  {
    GetComponent<tk2dUIItem>().OnClick += OnClick;
  }

  private void OnClick()
  {
    if (enabled)
    {
      IsOn = !IsOn;
    }
  }
}
