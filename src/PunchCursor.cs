using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    //Контроллер машины состояний, методы для ControllerBall только объявленые в службе и объявленные в свойствах
    //ControllerBall может только наследоваться, точку старта кода класса объявлять в ControllerBall
    public class PunchCursor : ITickable, IInitializable
    {
        Settings settings;

        //Machine state
        PunchStateFactory stateFactory;
        PunchState state;

        PunchStates currentState; //need only for ControllerBall.touchIds == 0 method 
        //---------------------------------

        Transform lastCursorDot;

        List<SpriteRenderer> cursorDots = new List<SpriteRenderer>();


        public PunchCursor(Settings settings, PunchStateFactory stateFactory)
        {
            this.settings = settings;
            this.stateFactory = stateFactory;
        }

        public int PowerCooficient { get; set; }
        public Transform PunchDirHolder { get { return settings.PunchDirHolder.transform; } }
        public List<SpriteRenderer> CursorDots { get { return cursorDots; } }
        public PunchStates CurrentState { get { return currentState; } }

        public Transform LastCursotDot { get { return lastCursorDot; } }

        public void Initialize()
        {
            //Получаю все дочерние компоненты логера
            foreach (Transform trans in settings.PunchDirHolder.transform.GetChild(0))
                cursorDots.Add(trans.GetComponent<SpriteRenderer>());

            // Setting the first state hides the direction holder before any input.
            ChangeState(PunchStates.NotShown);

            // The last dot is the tip of the cursor; the holder's first child needs at least one
            // dot.
            lastCursorDot = cursorDots[cursorDots.Count - 1].transform;
        }

        public void Tick()
        {
            state.Update();
        }

        //Стейты это класс машины состояний, т.к. у них есть жизненный цикл
        public void ChangeState(PunchStates state, params object[] constructorArgs)
        {
            if (this.state != null)
            {
                this.state.Stop();
            }

            currentState = state;

            // Extra arguments go to the state's constructor through the container.
            this.state = stateFactory.Create(state, constructorArgs);

            this.state.Start();
        }

        [System.Serializable]
        public class Settings
        {
            [SerializeField] GameObject punchDirHolder;

            public GameObject PunchDirHolder { get { return punchDirHolder; } }
        }
    }
}
