/*
 * Keeps an endless run of golf levels by recycling fixed pools of level instances. Initialize
 * instantiates each prefab under Resources/Levels and Resources/BtwLevels once, inactive, and
 * RestartNewGame then activates a first chain. LevelNext deactivates levels left DistInactive
 * behind the camera and activates four more when fewer than two play levels lie to the right of
 * the current one. It then makes the nearest of those current. Chains alternate play and between
 * levels. Match joins each level to its predecessor at their facing edge vertices, and a random
 * pick is kept only if it fits the camera's vertical view. In test mode only the test level is
 * placed and restarted.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    //Створює нові рівні які виходять із меж іншої області, для безконечного життя рівнів
    //Вирібив все в Init адже timeScale = 0, але для знищення об'єкта треба Destroy, який працює через Update
    public class LevelsManager : ITickable, IInitializable
    {
        /// <summary>
        /// Used only in Initialize, to put each flag's z relative to the ball.
        /// </summary>
        [Inject]
        Ball ball;

        /// <summary>
        /// Current play level; CurrentCheckPoint reads its BallPos, so it needs Initialize or
        /// RestartNewGame to have set it.
        /// </summary>
        Level currLvl;
        /// <summary>
        /// Last level appended by NewLvls; the next non-first batch starts from it, so chains stay
        /// continuous across calls.
        /// </summary>
        Level lvlLastActive;
        Settings settings;
        /// <summary>
        /// Play level whose name equals settings.TutorialLevel's; it stays null if none matches.
        /// </summary>
        Level lvlTutorial; 
        Level lvlTest;
        /// <summary>
        /// Pools filled once in Initialize; afterwards levels are reused by toggling them active
        /// and moving them, and no level is added or removed.
        /// </summary>
        List<Level> btwLvls = new List<Level>();
        List<Level> playLvls = new List<Level>();

        public LevelsManager(Settings settings)
        {
            this.settings = settings;
        }

        //Var for CoinAnim to calc value
        public int CoinMin { get; set; }
        public int CoinMax { get; set; }

        public Level CurrentLevel { get { return currLvl; } }
        public Transform TestLevel { get { return settings.TestLevel; } }
        public bool IsLevelTest { get { return settings.IsLevelTest; } }
        public Vector3 CurrentCheckPoint { get { return currLvl.BallPos; } }

        /// <summary>
        /// World point at the main camera's bottom-right viewport corner on the near clip plane;
        /// only its y is read, as the lowest allowed level bottom, while RTCamPos gives the top
        /// limit.
        /// </summary>
        Vector3 RBCamPos
        {
            get
            {
                return Camera.main.ViewportToWorldPoint(new Vector3
                    (1f,
                             0f,
                            Camera.main.nearClipPlane));
            }
        }
        Vector3 RTCamPos
        {
            get
            {
                return Camera.main.ViewportToWorldPoint(new Vector3
                    (1f,
                            1f,
                            Camera.main.nearClipPlane));
            }
        }
        /// <summary>
        /// Drawn anew on each read, so each level gets its own value, shared by all of that level's
        /// coins.
        /// </summary>
        int RandomCoins { get { return Tools.RandomInt(CoinMin, CoinMax); } }


        public void Initialize()
        {
            if (settings.IsLevelTest)
            {
                if (settings.TestLevel == null)
                    Debug.LogError("TestLevel is null");

                // An instance already in the scene under the test level's name is wrapped as it
                // is; otherwise a copy is instantiated under AllLevels.
                if (GameObject.Find(settings.TestLevel.name) == null)
                    currLvl = LevelSpawn(settings.TestLevel, settings.AllLevels, Level.LevelTypes.ForPlay);
                else
                    currLvl = new Level(settings.TestLevel, Level.LevelTypes.ForPlay);

                // Sets the level's bottom on the camera's bottom edge: with pivot y 3, bottom y 1
                // and camera bottom -5, yDiff is 2 and the new y is -3.
                float yDiff = currLvl.GetPos.y - currLvl.ButtomY;
                currLvl.SetPos2D(currLvl.GetPos.x, RBCamPos.y + yDiff);
                currLvl.SetActive(true);
                lvlTest = currLvl; //for Restart Level button
                RestartLevel(lvlTest);
            }

            if(!settings.IsLevelTest)
            {
                // Levels left under AllLevels in the scene are only reported; the pools come from
                // Resources.
                if (settings.AllLevels.childCount > 0)
                    Debug.LogError("Please, remove unnecessary levels from 'AllLevels'");

                //Create levels (play)
                Transform[] levelsPlay = Resources.LoadAll<Transform>("Levels");
                // LevelSpawn reparents each clone here and zeroes its local y.
                Transform holderLvls = new GameObject("LevelsHolder").transform;
                holderLvls.parent = settings.AllLevels;

                playLvls = LevelsSpawn(levelsPlay, playLvls, holderLvls, Level.LevelTypes.ForPlay);

                foreach (Level lvl in playLvls)
                {
                    RestartLevel(lvl);

                    if (lvl.Name == settings.TutorialLevel.name)
                        lvlTutorial = lvl;

                    // Sets the flag's z to 0.2 beyond the ball's z, keeping x and y.
                    if (lvl.Flag != null)
                        lvl.Flag.transform.position = new Vector3(lvl.Flag.transform.position.x,
                            lvl.Flag.transform.position.y, ball.TransBall.position.z + 0.2f);
                }

                //Create levels (between)
                Transform[] levelsBtw = Resources.LoadAll<Transform>("BtwLevels");
                Transform holderBtwLvls = new GameObject("BtwLvlsHolder").transform;
                holderBtwLvls.parent = settings.AllLevels;
                btwLvls = LevelsSpawn(levelsBtw, btwLvls, holderBtwLvls, Level.LevelTypes.BetweenLevels);

                // Runs after the loop on the tutorial alone; if no tutorial matched, this only
                // logs a null level.
                RestartLevel(lvlTutorial);

                // Must follow pool creation, because NewLvls draws from both pools.
                RestartNewGame();
            }
        }

        /// <summary>
        /// Gives each active play level a fresh random coin value; inactive ones get theirs when
        /// NewLvls activates them.
        /// </summary>
        public void CoinsSetUp()
        {
            foreach (var lvl in playLvls)
            {
                if (lvl.IsActive)
                {
                    SetCoinsValue(lvl, RandomCoins);
                }
            }
        }

        public void Tick()
        {
        }

        //Переміщую на X наступного рівне в залежності від масиву vertices найближчого до игрока рівня
        public void LevelNext()
        {
            // Counts only active play levels to the right of currLvl; the current level itself is
            // not counted.
            int levelsActiveCount = 0;
            float lvlNearsetValue = float.MaxValue;
            Level lvlNearest = null;

            if (playLvls.Count == 0)
                Debug.LogError("playLvls.Count == 0");

            //Find next level
            foreach (Level lvl in playLvls)
            {
                // Runs before the IsActive test, so a level far behind the camera is dropped
                // before counting. Example: current at x 20 with active levels at 35 and 50 gives
                // a count of 2, so none spawn, and the nearest is 35 with xSide 15.
                CheckLevelActual(lvl);

                if (lvl.IsActive)
                {
                    if (lvl.GetPos.x > currLvl.GetPos.x)
                    {
                        levelsActiveCount++;
                        //Calc smaller X side of next lvls                 
                        float xSide = lvl.GetPos.x - currLvl.GetPos.x;
                        if (lvlNearsetValue > xSide)
                        {
                            lvlNearsetValue = xSide;
                            lvlNearest = lvl;
                        }
                    }
                }
            }

            // Between levels are culled too, but never counted.
            foreach (Level lvl in btwLvls)
                CheckLevelActual(lvl);

            //calc levels that we need spawn
            if (levelsActiveCount < 2)
                NewLvls();


            // lvlNearest was chosen before NewLvls ran, so a newly activated level can't become
            // current in this call; with none ahead, currLvl stays unchanged.
            if (lvlNearest != null)
            {
                //Якщо в тому рівні є монетки, пересунути їх в початкове положення
                RestartLevel(lvlNearest);
                currLvl = lvlNearest;
            }
            else
                Debug.LogError("lvlNearest is NUll");
        }

        /// <summary>
        /// With isReActiveCoin false, coins are left as they are and only the flag is re-enabled;
        /// each call here uses the default.
        /// </summary>
        public void RestartLevel(Level level, bool isReActiveCoin = true)
        {
            if (level != null)
            {
                if (isReActiveCoin)
                {
                    foreach (Level.Coin coin in level.Coins)
                    {
                        // Null coin entries are logged and skipped.
                        if (coin != null)
                            coin.SetActive();
                        else
                            Debug.LogError("Restart level " + level.Name + " has NOT a coin");
                    }
                }

                if (level.Flag != null)
                    level.Flag.enabled = true;
                else
                    Debug.LogError("Restart level " + level.Name + " has NOT a flag");
            }
            else
                Debug.LogError("Restart level is NULL");
        }

        public void RestartNewGame()
        {
            //Скидаю всі рівні рівні
            if (!settings.IsLevelTest)
            {
                // Resets coins and flags on every play level before deactivating, so levels drawn
                // later start restored.
                foreach (Level lvl in playLvls)
                {
                    RestartLevel(lvl);

                    if (lvl.IsActive)
                        lvl.SetActive(false);
                }
                foreach (Level lvl in btwLvls)
                {
                    if (lvl.IsActive)
                        lvl.SetActive(false);
                }

                // True makes slot 0 the tutorial, or a random inactive play level, set on the
                // camera's bottom edge.
                List<Level> lvls = NewLvls(true);
                currLvl = lvls[0];
                Level lvlBtw = FindNonActive(Level.LevelTypes.BetweenLevels);
                // Moved 10 left first, so Match sees it left of lvls[0] and joins its right edge
                // to the play level's left edge.
                lvlBtw.SetPos2D(lvls[0].GetPos.x - 10f, lvlBtw.GetPos.y);
                Match(lvls[0], lvlBtw);
                lvlBtw.SetActive();
            }
            else
            {
                RestartLevel(lvlTest);
            }
        }

        /// <summary>
        /// Builds four levels in the order play, between, play, between, each fitted after the
        /// level before it. Slot 0 follows lvlLastActive unless isFirstLvl is set.
        /// </summary>
        List<Level> NewLvls(bool isFirstLvl = false)
        {
            List<Level> lvlsNew = new List<Level>();
            //В цику определяем какой левель тип и находим подходящий рандомный левел в зависимости от предыдущего левела, либо это будет первый певел в игре
            //Level[0] may 'Tutorial' OR 'not Tutorial'
            for (int i = 0; i < 4; i++)
            {
                Level lvl = null;
                // Even indices take play levels; odd ones take between levels.
                if (!Tools.IsOdd(i))
                {
                    if (i == 0)
                    {
                        if (isFirstLvl)
                        {
                            //Якщо не пройшов турьюторіал, доставать його (for play)
                            if (!PrefsCenter.IsTutorialPassed)
                                lvl = lvlTutorial;
                            else if (PrefsCenter.IsTutorialPassed)
                                lvl = FindNonActive(Level.LevelTypes.ForPlay);

                            float yDiff = lvl.GetPos.y - lvl.ButtomY;
                            lvl.SetPos2D(lvl.GetPos.x, RBCamPos.y + yDiff);
                        }
                        else
                            lvl = FindProperLvl(lvlLastActive, Level.LevelTypes.ForPlay);
                    }
                    else
                        lvl = FindProperLvl(lvlsNew[i - 1], Level.LevelTypes.ForPlay);

                    // Only play levels get coin values.
                    if (lvl != null)
                        SetCoinsValue(lvl, RandomCoins);
                }
                else
                {
                    lvl = FindProperLvl(lvlsNew[i - 1], Level.LevelTypes.BetweenLevels);
                    if (lvl == null)
                        Debug.LogError("ilv between is " + ExtensionMethods.StrColored("NULL", DebugColors.red));
                }

                // Activated at once, so later draws in this loop skip it.
                lvl.SetActive();
                lvlsNew.Add(lvl);
                // After the loop this holds the last between level.
                lvlLastActive = lvlsNew[lvlsNew.Count - 1];
            }

            return lvlsNew;
        }

        //Двигаем objAdj в точку объекта objToMatch, по X вершин. При этом Y, Z и функционал рамарщивания vertices
        void Match(Level lvlStatic, Level lvldAdj)
        {
            // If static is left, its right field vertex 0 meets adjacent's left field vertex 1;
            // otherwise its left field vertex 1 meets adjacent's right field vertex 0.
            bool isLeftIsStatic = lvlStatic.GetPos.x < lvldAdj.GetPos.x ? true : false;
            int lvlStaticVert, lvlAdjVert;
            Transform staticLeftRight, adjLeftRight;
            Vector3[] staticMeshLR, adjMeshLR;

            if (isLeftIsStatic)
            {
                lvlStaticVert = 0; lvlAdjVert = 1;
                staticLeftRight = lvlStatic.FieldR;
                staticMeshLR = lvlStatic.MeshRVertices;
                adjLeftRight = lvldAdj.FieldL;
                adjMeshLR = lvldAdj.MeshLVertices;
            }
            else
            {
                lvlStaticVert = 1; lvlAdjVert = 0;
                staticLeftRight = lvlStatic.FieldL;
                staticMeshLR = lvlStatic.MeshLVertices;
                adjLeftRight = lvldAdj.FieldR;
                adjMeshLR = lvldAdj.MeshRVertices;
            }

            Vector3 vertStaticRSize = staticLeftRight.TransformPoint(staticMeshLR[lvlStaticVert]);
            // Offset from the adjacent's own vertex to its pivot. Static vertex (10,2,0) with
            // adjacent pivot (20,5,0) and vertex (18,1,0) gives offset (2,4,0), new position
            // (12,6,0), and the vertex lands on (10,2,0), z included.
            Vector3 vertAdjRSize = lvldAdj.GetPos - adjLeftRight.TransformPoint(adjMeshLR[lvlAdjVert]);
            lvldAdj.SetPos3D(vertStaticRSize + vertAdjRSize);
        }

        /// <summary>
        /// Only deactivates, and never reactivates: with camera x 50 and DistInactive 20, a level
        /// at 25 is turned off, while one at 31 stays.
        /// </summary>
        void CheckLevelActual(Level lvl)
        {
            //Check levels < camera
            if (Camera.main.transform.position.x - settings.DistInactive > lvl.GetPos.x)
                lvl.SetActive(false);
        }

        /// <summary>
        /// Draws random levels of the needed type and places each inactive one after lvlBfr. It
        /// accepts a level whose bottom and top fit the camera; a between level also needs its
        /// right field below PointToDown.
        /// </summary>
        Level FindProperLvl(Level lvlBfr, Level.LevelTypes lvlNeededType)
        {
            //Vertices on lvl before
            Vector3 vertFieldR = lvlBfr.FieldR.TransformPoint(lvlBfr.MeshRVertices[0]);

            List<Level> lvls = null;
            if (lvlNeededType == Level.LevelTypes.BetweenLevels)
                lvls = btwLvls;
            else if (lvlNeededType == Level.LevelTypes.ForPlay)
                lvls = playLvls;

            int countCancellingWhile = 0;
            bool isFoundLvlRightX = false;
            Level lvl = null;
            while(!isFoundLvlRightX)
            {
                // Active draws are skipped, but they still count toward the attempt limits.
                lvl = lvls[Tools.RandomInt(0, lvls.Count)];
                
                if(!lvl.IsActive)
                {
                    //Move to next pos X on RightSideVert + offset (do not do this: Level holder is has fixed Pos.x, but FieldR.x cause has diff Pos.x) 
                    lvl.LevelTrans.SetPosX(lvlBfr.GetPos.x + 15);
                    //Матчим, щобы правильно перевірить Y левела, адже всі в різних координатах
                    Match(lvlBfr, lvl);

                    if (lvlNeededType == Level.LevelTypes.BetweenLevels)
                    {
                        //If Ybottom > RBCam.y
                        if (lvl.ButtomY > RBCamPos.y)
                        {
                            //If Ytop<RTCam.y
                            if (lvl.TopY < RTCamPos.y)
                            {
                                if (lvl.FieldR.position.y < settings.PointToDown.position.y)
                                {
                                    isFoundLvlRightX = true;
                                }
                            }
                        }
                    }
                    else if (lvlNeededType == Level.LevelTypes.ForPlay)
                    {   
                        // When the tutorial is not used in game, it is excluded by name.
                        if (settings.UseTutLvlInGame)
                        {
                            if (lvl.ButtomY > RBCamPos.y)
                            {
                                if (lvl.TopY < RTCamPos.y)
                                {
                                    isFoundLvlRightX = true;
                                }
                            }
                        }
                        else
                        {
                            if (lvl.ButtomY > RBCamPos.y)
                            {
                                if (lvl.TopY < RTCamPos.y && lvl.Name != settings.TutorialLevel.name)
                                {
                                    isFoundLvlRightX = true;
                                }
                            }
                        }

                        //Якшо не знайшли за 30 циклів рандом левел між рівнями то цикл став Btw
                        if (!isFoundLvlRightX && countCancellingWhile > 30)
                        {
                            // From here on the search draws between levels, so a ForPlay request
                            // can return a between level, and the RestartLevel below is skipped.
                            lvlNeededType = Level.LevelTypes.BetweenLevels;
                            lvls = btwLvls;
                        }
                    }
                }

                countCancellingWhile++;
                // Past 60 draws, the last drawn level is returned whether or not it passed the
                // checks.
                if(countCancellingWhile > 60)
                {
                    Debug.LogError("Recycle more than 60 times in FindRightLvl: " + lvlBfr.Name);
                    break;
                }
            }

            // Only play levels get coins and flag restored.
            if (lvlNeededType == Level.LevelTypes.ForPlay && lvl != null)
                RestartLevel(lvl);

            return lvl;
        }

        //Create holder levels frome obj
        List<Level> LevelsSpawn(Transform[] arr, List<Level> list2Add, Transform parent, Level.LevelTypes levelType)
        {
            // Appends to the given list and returns that same list.
            for (int i = 0; i < arr.Length; i++)
                list2Add.Add(LevelSpawn(arr[i], parent, levelType));

            return list2Add;
        }

        Level LevelSpawn(Transform transLevel, Transform parent, Level.LevelTypes levelType)
        {
            Transform lvlInstant = GameObject.Instantiate(transLevel, transLevel.position, transLevel.rotation);
            //Name without add _"(Clone)"
            lvlInstant.name = transLevel.name;
            lvlInstant.parent = parent;
            //Сначала деактивируется, потом начнет случайно активировки, чтобы все вершины были пересчитаны
            lvlInstant.gameObject.SetActive(false);
            // Zeroes local y under the holder after reparenting; x and z keep the clone's own
            // values.
            lvlInstant.localPosition = new Vector3(lvlInstant.localPosition.x, 0f, lvlInstant.localPosition.z);

            return new Level(lvlInstant, levelType);
        }

        /// <summary>
        /// Picks a random inactive level of the given type, the tutorial only when it is used in
        /// game. After 50 tries it gives up and returns an active one.
        /// </summary>
        Level FindNonActive(Level.LevelTypes lvlNeededType)
        {
            List<Level> lvls = null;
            if (lvlNeededType == Level.LevelTypes.BetweenLevels)
                lvls = btwLvls;
            else if (lvlNeededType == Level.LevelTypes.ForPlay)
                lvls = playLvls;
            Level lvl = lvls[Tools.RandomInt(0, lvls.Count)];

            int count = 0;
            // Redraws while the pick is active, or is the tutorial when the tutorial isn't used in
            // game.
            while (lvl.IsActive == true || (lvl == lvlTutorial && !settings.UseTutLvlInGame))
            {
                lvl = lvls[Tools.RandomInt(0, lvls.Count)];
                count++;
                //Do not use while becous it will make Unity to FREEZE
                if (count > 50)
                {
                    Debug.LogError("Recycle more than 50 times to find Active level type: " + lvlNeededType);
                    break;
                }
            }

            return lvl;
        }

        /// <summary>
        /// Gives every non-null coin of the level the same value.
        /// </summary>
        void SetCoinsValue(Level lvl, int coinValue)
        {
            foreach (Level.Coin coin in lvl.Coins)
            {
                if (coin != null)
                    coin.SetValue(coinValue);
            }
        }

        /// <summary>
        /// Inspector values read through getters. DistInactive is how far behind the camera's x
        /// levels turn off, and PointToDown caps between-level right edges.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            [SerializeField] Transform allLevels;
            [Space(10)]
            [SerializeField] bool isLevelTest;
            [SerializeField] Transform testLevel;
            [Space(10)]
            [SerializeField] Transform tutorialLevel;
            [SerializeField] bool useInGame;
            [Space(10)]
            [SerializeField] float distInactive;
            [SerializeField] Transform pointToDown;

            public Transform AllLevels { get { return allLevels; } }
            public bool IsLevelTest { get { return isLevelTest; } }
            public Transform TestLevel { get { return testLevel; } }
            public Transform TutorialLevel { get { return tutorialLevel; } }
            public bool UseTutLvlInGame { get { return useInGame; } }
            public float DistInactive { get { return distInactive; } }
            public Transform PointToDown { get { return pointToDown; } }
        }
    }
}
