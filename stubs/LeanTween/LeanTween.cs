// Stand-in for the LeanTween asset's LeanTween class (no asset here): tweens run over frames and call their callbacks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static tween API. The tweens live on a hidden runner object, kept across scene loads and made
/// on first use, whose Update advances them all by Time.deltaTime. A tween whose object has been
/// destroyed is dropped, and all are dropped if the runner itself is destroyed.
/// </summary>
public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTween runner;

    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = new LTDescr(LTDescr.Kind.Value, gameObject, null, time);
        d.from = new Vector3(from, 0f, 0f);
        d.to = new Vector3(to, 0f, 0f);
        d.hasFrom = true;
        return Add(d);
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        LTDescr d = new LTDescr(LTDescr.Kind.Move, rectTrans.gameObject, rectTrans, time);
        d.to = to;
        return Add(d);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        LTDescr d = new LTDescr(LTDescr.Kind.MoveLocalX, gameObject, null, time);
        d.to = new Vector3(to, 0f, 0f);
        return Add(d);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        LTDescr d = new LTDescr(LTDescr.Kind.MoveLocalY, gameObject, null, time);
        d.to = new Vector3(to, 0f, 0f);
        return Add(d);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = new LTDescr(LTDescr.Kind.Scale, gameObject, null, time);
        d.to = to;
        return Add(d);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = new LTDescr(LTDescr.Kind.RotateLocal, gameObject, null, time);
        d.to = to;
        return Add(d);
    }

    /// <summary>
    /// Stops every tween on the object at once; their onComplete is not called.
    /// </summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
        {
            if ((object)d.target != null && d.target == gameObject)
            {
                d.cancelled = true;
            }
        }
        tweens.RemoveAll(d => d.cancelled);
    }

    private static LTDescr Add(LTDescr d)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        tweens.Add(d);
        return d;
    }

    // The runner goes only when every object does (a host reset): its tweens go with it.
    private void OnDestroy()
    {
        if ((object)runner == (object)this)
        {
            runner = null;
            tweens.Clear();
        }
    }

    private void Update()
    {
        if (runner != this)
        {
            return;
        }
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.cancelled)
            {
                continue;
            }
            // A tween made with an object stops when that object is destroyed.
            if ((object)d.target != null && d.target == null)
            {
                d.cancelled = true;
                continue;
            }
            if (d.Advance(dt))
            {
                d.cancelled = true;
                tweens.Remove(d);
                if (d.onComplete != null)
                {
                    d.onComplete();
                }
            }
        }
        tweens.RemoveAll(d => d.cancelled);
    }
}
