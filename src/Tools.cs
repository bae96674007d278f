using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public static class Tools
    {
        /// <summary>
        /// Transform of the leftmost (LeftTop) or rightmost (RightTop) mesh by world x.
        /// </summary>
        public static Transform FindEdgeMeshs(MeshFilter[] meshFilters, Sides side)
        {
            Transform edge = meshFilters[0].transform;
            foreach (MeshFilter meshFilter in meshFilters)
            {
                float x = meshFilter.transform.position.x;
                if ((side == Sides.LeftTop && x < edge.position.x) || (side == Sides.RightTop && x > edge.position.x))
                    edge = meshFilter.transform;
            }
            return edge;
        }

        /// <summary> Upper bound excluded, so it can index a list. </summary>
        public static int RandomInt(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// Text between first and the next last after it: ("Assets/Resources/Textures/sky.png",
        /// "Resources/", ".") gives "Textures/sky".
        /// </summary>
        public static string Between(string str, string first, string last)
        {
            int start = str.IndexOf(first, StringComparison.Ordinal) + first.Length;
            int end = str.IndexOf(last, start, StringComparison.Ordinal);
            return str.Substring(start, end - start);
        }

        public static Color SetAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        /// <summary>
        /// Coroutine: fades the text's colour linearly to target over duration seconds.
        /// </summary>
        public static IEnumerator ChangeColor(Text text, Color target, float duration)
        {
            Color start = text.color;
            float timeElapsed = 0f;
            while (timeElapsed < duration)
            {
                timeElapsed += Time.deltaTime;
                text.color = Color.Lerp(start, target, timeElapsed / duration);
                yield return null;
            }
        }
    }
}
