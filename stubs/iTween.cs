// Stand-in for the iTween plug-in: Hash, Stop, ScaleFrom and FadeFrom, run as tweens of the
// DOTween stand-in. Keys are read in any case.
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    static float Get(Hashtable args, string key, float value) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;

    public static void Stop(GameObject target) => Tween.all.RemoveAll(t => t.target == target);

    // From "scale" back to the object's own scale, after "delay", over "time".
    public static void ScaleFrom(GameObject target, Hashtable args) =>
        target.transform.DOScale((Vector3)args["scale"], Get(args, "time", 1)).From().SetDelay(Get(args, "delay", 0));

    // The alpha of its graphics from "a" back to their own.
    public static void FadeFrom(GameObject target, Hashtable args)
    {
        foreach (var g in target.GetComponentsInChildren<Graphic>())
            Tween.Make(target, Get(args, "time", 1), () => g.color.a, a => g.color.a = a, Get(args, "a", 0), (x, y, k) => x + (y - x) * k)
                .From().SetDelay(Get(args, "delay", 0));
    }
}
