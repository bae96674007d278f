using UnityEngine;

namespace QuickGolf
{
    public static class ExtensionMethods
    {
        /// <summary> Wraps the text in a rich-text colour tag for the console. </summary>
        public static string StrColored(this string str, DebugColors color)
        {
            return "<color=" + color + ">" + str + "</color>";
        }

        /// <summary> Moves in world x and y, keeping z. </summary>
        public static void SetPos2D(this Transform t, Vector2 pos)
        {
            t.position = new Vector3(pos.x, pos.y, t.position.z);
        }

        public static void SetPos2D(this Transform t, float x, float y)
        {
            t.position = new Vector3(x, y, t.position.z);
        }

        public static void SetPosX(this Transform t, float x)
        {
            t.position = new Vector3(x, t.position.y, t.position.z);
        }

        /// <summary> Sets the local z angle in degrees. </summary>
        public static void SetAngleZ(this Transform t, float angle)
        {
            t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, angle);
        }

        public static void ColorSetAlpha(this SpriteRenderer sr, float alpha)
        {
            sr.color = Tools.SetAlpha(sr.color, alpha);
        }
    }
}
