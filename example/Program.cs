// The start: builds the scene, then plays frames and reads the typed commands that stand for the player and the editor.
using System;
using System.Linq;
using System.Reflection;
using QuickGolf;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Example
{
    static class Program
    {
        const float frame = 1f / 60;
        static DiContainer container;

        static void Main(string[] args)
        {
            container = Scene.Build(args.Length == 2 && args[0] == "--test-level" ? args[1] : null);
            Engine.Step(frame);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                Console.WriteLine("> " + string.Join(" ", words));
                if (words[0] == "quit") break;
                try
                {
                    if (!Run(words)) Console.WriteLine("unknown command: " + words[0]);
                }
                catch (Exception e)
                {
                    Console.WriteLine("EXCEPTION: " + (e.InnerException ?? e).Message);
                }
            }
        }

        /// <summary> Every command but wait and screen acts, then plays one frame. </summary>
        static bool Run(string[] w)
        {
            string arg = w.Length > 1 ? w[1] : null;
            switch (w[0])
            {
                case "wait":
                    for (int i = (int)Math.Round(float.Parse(arg) * 60); i > 0; i--) Engine.Step(frame);
                    return true;
                case "screen":
                    Screen();
                    return true;
                case "down":
                    Input.QueueMouseButtonDown(0);
                    break;
                case "up":
                    Input.QueueMouseButtonUp(0);
                    break;
                case "key":
                    Input.QueueKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                    break;
                case "tap":
                    Tap(arg, w.Length > 2 ? w[2] : null);
                    break;
                case "event":
                    Raise(arg, w.Length > 2 ? w[2] : null);
                    break;
                case "theme":
                    container.Resolve<ThemesController.Settings>().currentTheme =
                        (ThemesController.ThemesType)Enum.Parse(typeof(ThemesController.ThemesType), arg, true);
                    break;
                default:
                    return false;
            }
            Engine.Step(frame);
            return true;
        }

        /// <summary> A UI button's click: MenuEvent's method, handed the row's ThemeName Text for a theme button. </summary>
        static void Tap(string method, string row)
        {
            MenuEvent menuEvent = GameObject.Find("MenuEvent").GetComponent<MenuEvent>();
            MethodInfo mi = typeof(MenuEvent).GetMethod(method);
            Text themeName = row == null ? null : Scene.Canvas.GetComponentsInChildren<Transform>()
                .First(t => t.name == row).FindChild("ThemeName").GetComponent<Text>();
            mi.Invoke(menuEvent, row == null ? null : new object[] { themeName });
        }

        /// <summary> The editor's test buttons: an action of GameTestEvent, else of MenuTestEvent ("MenuTestEvent.GameOver" names one). </summary>
        static void Raise(string name, string arg)
        {
            string[] parts = name.Split('.');
            FieldInfo f = parts.Length == 2 ? (parts[0] == "MenuTestEvent" ? typeof(MenuTestEvent) : typeof(GameTestEvent)).GetField(parts[1])
                                            : typeof(GameTestEvent).GetField(name) ?? typeof(MenuTestEvent).GetField(name);
            Delegate action = (Delegate)f.GetValue(null);
            Type[] types = f.FieldType.GetGenericArguments();
            action.DynamicInvoke(types.Length == 0 ? null : new[] { Convert.ChangeType(arg, types[0]) });
        }

        static void Screen()
        {
            Print(Scene.Canvas, 0);
            Ball ball = container.Resolve<Ball>();
            Console.WriteLine("ball {0}{1}", (Vector2)ball.TransBall.position, ball.TransBall.gameObject.activeSelf ? "" : " hidden");
            Level level = container.Resolve<LevelsManager>().CurrentLevel;
            Console.WriteLine("level {0}: flag {1}{2}, coins {3} of {4} shown", level.Name, (Vector2)level.Flag.transform.position,
                              level.Flag.enabled ? "" : " (holed)", level.Coins.Count(c => c.CoinTrans.gameObject.activeSelf), level.Coins.Count);
            PunchCursor cursor = container.Resolve<PunchCursor>();
            Console.WriteLine("cursor angle {0:F1}, power {1}{2}", cursor.PunchDirHolder.localEulerAngles.z, cursor.PowerCooficient,
                              cursor.PunchDirHolder.gameObject.activeSelf ? "" : " hidden");
        }

        /// <summary> Each active UI object, indented under its parent, with its text or fill, and where a shaken one stands. </summary>
        static void Print(Transform parent, int depth)
        {
            foreach (Transform t in parent)
            {
                if (!t.gameObject.activeSelf) continue;
                Text text = t.GetComponent<Text>();
                Image image = t.GetComponent<Image>();
                Console.WriteLine(new string(' ', 2 * depth) + t.name + (text != null && !string.IsNullOrEmpty(text.text) ? ": " + text.text : "")
                                  + (image != null && image.fillAmount < 1 ? string.Format(" (fill {0:F2})", image.fillAmount) : "")
                                  + (t is RectTransform && ((Vector2)t.localPosition).magnitude > 0 ? " at " + (Vector2)t.localPosition : ""));
                Print(t, depth + 1);
            }
        }
    }
}
