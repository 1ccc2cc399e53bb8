// Stand-in for DOTween (DG.Tweening): only Transform.DOMove, run frame by frame on the stand-in
// player loop; the tween ends with its object.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOMove(this Transform target, Vector3 endValue, float duration) =>
            Player.StartCoroutine(target.gameObject, Move(target, endValue, duration));

        static IEnumerator Move(Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            for (float elapsed = 0; elapsed < duration;)
            {
                yield return null;
                elapsed += Time.deltaTime;
                target.position = Vector3.Lerp(start, endValue, Math.Min(1, elapsed / duration));
            }
        }
    }
}
