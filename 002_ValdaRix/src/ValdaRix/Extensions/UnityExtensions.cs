using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaRix.Extensions
{
    public static class UnityExtensions
    {
        // ~~~~~~~~~~~~~~~~~~~~~~~~~ Coroutines ~~~~~~~~~~~~~~~~~~~~~~~~~ //
        /// <summary>
        /// Runs the action after the given seconds of game time; stopping the returned coroutine
        /// cancels it.
        /// </summary>
        public static Coroutine WaitAndDo(this MonoBehaviour runner, float seconds, Action action)
        {
            return runner.StartCoroutine(DoAfter(new WaitForSeconds(seconds), action));
        }

        public static Coroutine WaitFrameAndDo(this MonoBehaviour runner, Action action)
        {
            return runner.StartCoroutine(DoAfter(null, action));
        }

        private static IEnumerator DoAfter(object wait, Action action)
        {
            yield return wait;
            action();
        }

        /// <summary>
        /// Swings the target sideways: `shakes` swings at `speed` radians per second, the first
        /// `magnitude` units wide and each next one `decay` times the last; then it is put back.
        /// The runner carries the coroutine, so the caller may be pooled meanwhile.
        /// </summary>
        public static Coroutine Shake(this GameObject target, MonoBehaviour runner, int shakes = 2, float magnitude = 0.2f, float speed = 50f, float decay = 0.5f)
        {
            return runner.StartCoroutine(ShakeRoutine(target.transform, shakes, magnitude, speed, decay));
        }

        private static IEnumerator ShakeRoutine(Transform target, int shakes, float magnitude, float speed, float decay)
        {
            var origin = target.localPosition;
            var duration = shakes * 2 * Mathf.PI / speed;
            for (var time = 0f; time < duration && target; time += Time.deltaTime)
            {
                var swing = Mathf.Floor(time * speed / (2 * Mathf.PI));
                target.localPosition = origin + Vector3.right * (Mathf.Sin(time * speed) * magnitude * Mathf.Pow(decay, swing));
                yield return null;
            }

            if (target)
            {
                target.localPosition = origin;
            }
        }

        // ~~~~~~~~~~~~~~~~~~~~~~~~~ Objects ~~~~~~~~~~~~~~~~~~~~~~~~~ //
        /// <summary>
        /// The direct children, copied, so the caller may re-parent them while looping.
        /// </summary>
        public static IEnumerable<GameObject> GetChildrenObjets(this GameObject parent)
        {
            var children = new List<GameObject>();
            for (var i = 0; i < parent.transform.childCount; i++)
            {
                children.Add(parent.transform.GetChild(i).gameObject);
            }

            return children;
        }

        public static T[] GetComponentsInDirectChildren<T>(this Transform parent) where T : Component
        {
            return parent.gameObject.GetChildrenObjets().Select(child => child.GetComponent<T>()).Where(component => component != null).ToArray();
        }

        /// <summary>
        /// The view on the collider's object or on its nearest parent that has one.
        /// </summary>
        public static T GetView<T>(this Collider collider) where T : ViewBase
        {
            return collider.GetComponentInParent<T>();
        }

        public static T GetRandomItem<T>(this IEnumerable<T> items)
        {
            var array = items.ToArray();
            return array[UnityEngine.Random.Range(0, array.Length)];
        }

        // ~~~~~~~~~~~~~~~~~~~~~~~~~ Audio ~~~~~~~~~~~~~~~~~~~~~~~~~ //
        /// <summary>
        /// Plays the source's own clip once, over whatever it is already playing.
        /// </summary>
        public static void PlayOneShot(this AudioSource source)
        {
            source.PlayOneShot(source.clip);
        }

        /// <summary>
        /// Varies the pitch by up to 10% either way, so repeated sounds differ.
        /// </summary>
        public static void PlayOneShotWithRandomPitch(this AudioSource source)
        {
            source.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            source.PlayOneShot();
        }

        // ~~~~~~~~~~~~~~~~~~~~~~~~~ Camera ~~~~~~~~~~~~~~~~~~~~~~~~~ //
        /// <summary>
        /// The world area an orthographic camera sees, scaled per axis (1, 1 is the view itself).
        /// </summary>
        public static Bounds OrthographicBounds(this Camera camera, Vector2 scale)
        {
            var height = camera.orthographicSize * 2;
            return new Bounds(camera.transform.position, new Vector3(height * camera.aspect * scale.x, height * scale.y, 0));
        }

        // ~~~~~~~~~~~~~~~~~~~~~~~~~ UI ~~~~~~~~~~~~~~~~~~~~~~~~~ //
        /// <summary>
        /// Puts the object on top of the first canvas with the render mode, making the canvas when
        /// there is none.
        /// </summary>
        public static void AddToCanvas(this GameObject gameObject, RenderMode mode = RenderMode.ScreenSpaceOverlay)
        {
            var canvas = UnityEngine.Object.FindObjectsOfType<Canvas>().FirstOrDefault(c => c.renderMode == mode);
            if (!canvas)
            {
                canvas = new GameObject("Canvas").AddComponent<Canvas>();
                canvas.renderMode = mode;
                canvas.worldCamera = Camera.main;
            }

            gameObject.transform.SetParent(canvas.transform, false);
            gameObject.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Anchors and pivot go to x across (the centre by default) and stretch from bottom to top,
        /// so sizeDelta.x is the real width.
        /// </summary>
        public static void CenterAnchorsAndPivot(this RectTransform rect, float x = 0.5f)
        {
            rect.anchorMin = new Vector2(x, 0);
            rect.anchorMax = new Vector2(x, 1);
            rect.pivot = new Vector2(x, 0.5f);
        }

        /// <summary>
        /// Stretches the rect over its whole parent.
        /// </summary>
        public static void Maximize(this RectTransform rect)
        {
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Eases the normalized position (horizontal for a horizontal scroll rect, otherwise
        /// vertical) toward target on unscaled time, then snaps once within threshold.
        /// </summary>
        public static IEnumerator SmoothScrollTo(this ScrollRect scrollRect, float target, float speed, float threshold)
        {
            var position = scrollRect.horizontal ? scrollRect.horizontalNormalizedPosition : scrollRect.verticalNormalizedPosition;
            while (Mathf.Abs(position - target) > threshold)
            {
                position = Mathf.Lerp(position, target, Time.unscaledDeltaTime * speed);
                SetScrollPosition(scrollRect, position);
                yield return null;
            }

            SetScrollPosition(scrollRect, target);
        }

        private static void SetScrollPosition(ScrollRect scrollRect, float position)
        {
            if (scrollRect.horizontal)
            {
                scrollRect.horizontalNormalizedPosition = position;
            }
            else
            {
                scrollRect.verticalNormalizedPosition = position;
            }
        }

        public static void SetA(this Graphic graphic, float alpha)
        {
            var color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }
}
