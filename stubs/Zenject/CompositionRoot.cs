// Replacement for Zenject's CompositionRoot and MonoInstaller: Start runs the installers then Initialize on every IInitializable, Update calls Tick on every ITickable, OnDestroy Dispose on every IDisposable.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }

    public class CompositionRoot : MonoBehaviour
    {
        public MonoInstaller[] Installers = new MonoInstaller[0];

        private List<ITickable> tickables = new List<ITickable>();

        public DiContainer Container { get; } = new DiContainer();

        public void Start()
        {
            foreach (MonoInstaller installer in Installers)
            {
                installer.Install(Container);
            }
            // The order here is binding order only; Zenject's managers also sort by the priorities
            // its installers can bind.
            Container.ResolveAll<IInitializable>().ForEach(initializable => initializable.Initialize());
            tickables = Container.ResolveAll<ITickable>();
        }

        public void Update()
        {
            tickables.ForEach(tickable => tickable.Tick());
        }

        public void OnDestroy()
        {
            Container.ResolveAll<System.IDisposable>().ForEach(disposable => disposable.Dispose());
        }
    }
}
