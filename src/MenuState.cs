/*
 * Abstract base for menus: subclasses must implement Start and may override Update, ticked by
 * MenuHandler, and Stop, called before the next state replaces this one.
 */
using UnityEngine;

namespace QuickGolf
{
    public abstract class MenuState
    {
        protected MenuHandler menuHandler;

        public abstract void Start();

        public MenuState(MenuHandler menuHandler)
        {
            this.menuHandler = menuHandler;
        }

        /// <summary> for StartMenu </summary>
        public virtual void StartWithCoroutine()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Stop()
        {
        }
    }
}
