/*
 * Animates the power bar by changing one cursor dot every 0.1 seconds of Time.time. Dots are
 * filled to full alpha from first to last, then dimmed to 0.6 from last to first, and the cycle
 * repeats. Each step writes the changed dot's index plus one to PowerCooficient.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class PunchStatePower : PunchState
    {
        Settings settings;

        //0.6f is max alpha of transparent cursolDots
        const float alphaCursorDot = .6f;
        bool isPowerUp;

        const float interval = .1f;
        /// <summary>
        /// Starts at 0 and each ChangeState builds a new instance, so the first Update steps at
        /// once.
        /// </summary>
        float nextTime = 0;
 
        public PunchStatePower(Settings settings, PunchCursor punchCursor) : base(punchCursor)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            isPowerUp = true;
        } 

        public override void Update()
        {
            //use for delay power animation
            if (Time.time >= nextTime)
            {
                nextTime = Time.time + interval;
                AnimPower();
            }
        }

        //Change power bar animation
        void AnimPower()
        {
            //Up
            if (isPowerUp)
            {
                int coutStop = 0;

                for (int i = 0; i < punchCursor.CursorDots.Count; i++)
                {
                    SpriteRenderer dots = punchCursor.CursorDots[i];

                    //Находим первый не шоу дот и подсвечиваем его. (но при старте шоу)
                    if (dots.color.a != 1f)
                    {
                        coutStop++;
                        dots.ColorSetAlpha(1f);
                        punchCursor.PowerCooficient = i + 1;

                        break;
                    }
                }

                // No dot changed because all are full, so the next step starts dimming; with 5
                // dots the values run 1 to 5, then 5 down to 1.
                if (coutStop == 0)
                    isPowerUp = false;
            }
            //Down
            else if (!isPowerUp)
            {
                int coutStop = 0;

                for (int i = punchCursor.CursorDots.Count - 1; i >= 0; i--)
                {
                    SpriteRenderer dots = punchCursor.CursorDots[i];

                    //Находим первый шоу дот и скрываем его. (но при старте !шоу)
                    if (dots.color.a != alphaCursorDot)
                    {
                        coutStop++;
                        dots.ColorSetAlpha(alphaCursorDot);
                        punchCursor.PowerCooficient = i + 1;

                        break;
                    }
                }

                // No dot changed because all are already dimmed, so the next step fills again from
                // the first dot.
                if (coutStop == 0)
                    isPowerUp = true;
            }
        }

        [System.Serializable]
        public class Settings
        {

        }
    }
}
