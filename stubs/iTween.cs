// Stand-in for iTween: ValueTo and MoveBy add a tween to the target object that runs over game time, sends
// "onupdate" with the value each frame and the exact end value last, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
  private float _from;
  private float _to;
  private float _time;
  private float _elapsed;
  private string _onUpdate;
  private float _moveY;
  private float _movedY;

  public static Hashtable Hash(params object[] args)
  {
    var hash = new Hashtable();
    for (var i = 0; i < args.Length; i += 2)
    {
      hash[args[i]] = args[i + 1];
    }
    return hash;
  }

  public static void ValueTo(GameObject target, Hashtable args)
  {
    var tween       = Add(target, args);
    tween._from     = Convert.ToSingle(args["from"]);
    tween._to       = Convert.ToSingle(args["to"]);
    tween._onUpdate = (string)args["onupdate"];
  }

  public static void MoveBy(GameObject target, Hashtable args)
  {
    Add(target, args)._moveY = Convert.ToSingle(args["y"]);
  }

  private static iTween Add(GameObject target, Hashtable args)
  {
    var tween   = target.AddComponent<iTween>();
    tween._time = Convert.ToSingle(args["time"]);
    return tween;
  }

  void Update()
  {
    _elapsed += Time.deltaTime;
    var t = Math.Min(_elapsed / _time, 1f);

    var position = transform.localPosition;
    position.y += _moveY * t - _movedY;
    transform.localPosition = position;
    _movedY = _moveY * t;

    if (_onUpdate != null)
    {
      SendMessage(_onUpdate, t < 1f ? _from + (_to - _from) * t : _to);
    }
    if (t >= 1f)
    {
      Player.Remove(this);
    }
  }
}
