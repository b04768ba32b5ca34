namespace FiasClient
{
    using VirtualCanvas.Common;
    using VirtualCanvas.Expressions;

    /// <summary>
    /// Base of the product's client module: keeps the runtime that the host's starter hands on,
    /// and declares the hooks that the host calls.
    /// </summary>
    public abstract class FiasClientModuleBase
    {
        protected FiasClientModuleBase(ModuleStarter starter)
        {
            Runtime = starter.Runtime;
        }

        public Runtime Runtime { get; private set; }

        public abstract string ProductName { get; }

        public abstract void RegisterCommands();

        public abstract void OnPreServiceManagerInit();

        public abstract void OnStart();

        public abstract void OnStop();

        public abstract void OnPause();
    }
}
