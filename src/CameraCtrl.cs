/*
 * Keeps the main camera lined up with the level the player is on. Initialize finds the world x of
 * the screen's right edge and puts the right bound one unit past it. It then places the camera at
 * the current level's ball x plus OffSetX. MoveToCurrentLevel tweens the camera to the current
 * checkpoint and arms a check. Tick runs that check each frame and raises GameEvent.OnNewSpot once
 * the camera is close enough. SetToCurrentLevel jumps straight to the checkpoint and raises no
 * event. Initialize must run first, because it sets cam.
 */
using DG.Tweening;
using UnityEngine;
using System;
using Zenject;

namespace QuickGolf
{
    public class CameraCtrl : IInitializable, ITickable
    {
        [Serializable]
        public class Settings
        {
            [SerializeField]
            private Transform boundRight;
            public Transform BoundRight
            {
                get { return boundRight; }
            }

            [SerializeField]
            private float offSetX;
            public float OffSetX
            {
                get { return offSetX; }
            }
        }

        private Settings settings;
        private Transform cam;
        private LevelsManager levels;
        private Vector3 desirePos;
        /// <summary>
        /// Arms the arrival check in Tick. MoveToCurrentLevel sets it, and Tick clears it after
        /// firing, so each move raises OnNewSpot once.
        /// </summary>
        private bool canCheck;

        public CameraCtrl(LevelsManager levels, Settings settings)
        {
            this.levels = levels;
            this.settings = settings;
        }

        public void Initialize()
        {
            cam = Camera.main.transform;
            // Viewport x = 1 is the right edge of the screen, so pos is that edge in world units.
            float pos = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane)).x;
            settings.BoundRight.SetPosX(pos + 1);
            if (levels.CurrentLevel == null)
            {
                Debug.LogError("CurrentLevel is NULL");
            }
            cam.SetPosX(levels.CurrentLevel.BallPos.x + settings.OffSetX);
        }

        public void MoveToCurrentLevel()
        {
            // Only x changes. The camera keeps its current y and z, so the tween is a pure
            // horizontal pan.
            desirePos = new Vector3(levels.CurrentCheckPoint.x + settings.OffSetX, cam.position.y, cam.position.z);
            cam.DOMove(desirePos, 1.4f, false);
            canCheck = true;
        }

        public void SetToCurrentLevel()
        {
            Camera.main.transform.position = new Vector3(levels.CurrentCheckPoint.x + settings.OffSetX, cam.position.y, cam.position.z);
        }

        public void Tick()
        {
            // Example: desirePos.x is 20 and the camera is at 19.8. The gap is 0.2, below 0.3, so
            // the event fires about when the 1.4 s tween is nearly done.
            if (Math.Abs(cam.position.x - desirePos.x) < 0.3f && canCheck)
            {
                GameEvent.OnNewSpot();
                canCheck = false;
            }
        }
    }
}
