namespace CP.FIAS.Core.Rendering
{
    using VirtualCanvas.Expressions;
    using VirtualCanvas.Expressions.MetaExpressions;

    /// <summary>The product's rendering information for its drawing symbols.</summary>
    public class FIASRenderingInformation
    {
        /// <summary>Stores the product's rendering information in the runtime, with its type.</summary>
        public static void RegisterSymbols(Runtime runtime)
        {
            runtime.StorageSetValue(ApplicationVariables.SymbolRenderingInformation, new FIASRenderingInformation(), typeof(FIASRenderingInformation));
        }
    }
}
