using System.Collections.Generic;

/// <summary>
/// Runs tweens, at most one per key. The forms without a key use the tween's element as the key.
/// Removing or replacing a tween is silent: no finished(), no onComplete.
/// </summary>
public class Tweener
{
    List<Tween> _tweens = new List<Tween>();
    Dictionary<object, Tween> _keys = new Dictionary<object, Tween>();

    public void addTween(Tween tween)
    {
        addTween(tween.element, tween);
    }

    /// <summary>
    /// A key that already holds a tween keeps it, and the new one is not added.
    /// </summary>
    public void addTween(object key, Tween tween)
    {
        if (_keys.ContainsKey(key))
            return;

        tween._key = key;
        _keys[key] = tween;
        _tweens.Add(tween);
    }

    public Tween addTweenRemoveLast(Tween tween)
    {
        return addTweenRemoveLast(tween.element, tween);
    }

    /// <summary>
    /// Puts tween in place of the key's old tween and returns the old one, or null.
    /// </summary>
    public Tween addTweenRemoveLast(object key, Tween tween)
    {
        Tween last;
        tween._key = key;
        if (_keys.TryGetValue(key, out last))
            _tweens[_tweens.IndexOf(last)] = tween;
        else
            _tweens.Add(tween);
        _keys[key] = tween;
        return last;
    }

    public void removeByKey(object key)
    {
        Tween last;
        if (_keys.TryGetValue(key, out last))
        {
            _keys.Remove(key);
            _tweens.Remove(last);
        }
    }

    public bool hasTween(object key)
    {
        return _keys.ContainsKey(key);
    }

    bool holds(Tween tween)
    {
        Tween t;
        return _keys.TryGetValue(tween._key, out t) && t == tween;
    }

    /// <summary>
    /// Works on a snapshot, because callbacks add and remove tweens while it runs. finished() is
    /// called only after animate() returned true, since TweenLoop uses up a pass on each call.
    /// </summary>
    public void update(float dt)
    {
        foreach (Tween t in _tweens.ToArray())
        {
            if (!holds(t))
                continue;

            if (t.start(dt) && t.onStart != null)
                t.onStart();

            if (!t.animate(dt))
            {
                if (t.onUpdate != null)
                    t.onUpdate();
            }
            else if (t.finished())
            {
                if (holds(t))
                {
                    _keys.Remove(t._key);
                    _tweens.Remove(t);
                }
                if (t.onComplete != null)
                    t.onComplete();
            }
        }
    }
}
