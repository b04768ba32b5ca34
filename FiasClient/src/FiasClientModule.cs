namespace FiasClient
{
    using System.Windows.Forms;
    using VirtualCanvas.Common;
    using VirtualCanvas.Definitions;
    using VirtualCanvas.Expressions;
    using VirtualCanvas.Expressions.MetaExpressions;

    /// <summary>
    /// Client module of the product.
    /// </summary>
    public class FiasClientModule : FiasClientModuleBase
    {
        /// <summary>
        /// The module holds no state of its own. The starter goes straight to the base class.
        /// </summary>
        public FiasClientModule(ModuleStarter starter)
             : base(starter)
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets the name of the product
        /// </summary>
        override public string ProductName
        {
            get
            {
                return "FIAS";
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers the commands and symbols of the product
        /// </summary>
        override public void RegisterCommands()
        {
            // Only drawing symbols are registered here, against this module's Runtime. This method
            // adds no commands.
            CP.FIAS.Core.Rendering.FIASRenderingInformation.RegisterSymbols(Runtime);
        }

        /// <summary>
        /// What to do before initializing the service manager
        /// </summary>
        override public void OnPreServiceManagerInit()
        {
            // Both values go into runtime storage in this pre-init hook, each with its concrete
            // type. The command handler is given this module, so it is tied to this instance.
            Runtime.StorageSetValue(Variables.CommandUIHandler, new FIAS.Client.FIASClientCommandUIHandler(this), typeof(FIAS.Client.FIASClientCommandUIHandler));
            // A new default property rendering object is created each time this hook runs.
            Runtime.StorageSetValue(ApplicationVariables.PropertyRenderingInformation, new VirtualCanvas.Views.DefaultPropertyRenderingInformation(), typeof(VirtualCanvas.Views.DefaultPropertyRenderingInformation));
        }

        /// <summary>
        /// What to do when the module starts
        /// </summary>
        override public void OnStart()
        {

        }

        /// <summary>
        /// What to do when the module stops
        /// </summary>
        override public void OnStop()
        {

        }

        /// <summary>
        /// What to do when the module pauses
        /// </summary>
        override public void OnPause()
        {

        }

        #endregion
    }
}
