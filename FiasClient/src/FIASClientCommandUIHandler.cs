namespace FIAS.Client
{
    using FiasClient;

    /// <summary>The product's command handler, tied to the module that created it.</summary>
    public class FIASClientCommandUIHandler
    {
        public FIASClientCommandUIHandler(FiasClientModuleBase module)
        {
            Module = module;
        }

        public FiasClientModuleBase Module { get; private set; }
    }
}
