/*
 * Checks that FiasClientModule, given a ModuleStarter over a fresh Runtime, fills the host storage
 * in two steps: OnPreServiceManagerInit stores the command handler and the default property
 * rendering, then RegisterCommands stores the symbol rendering. Each stored value is checked
 * together with the Type kept beside it.
 */
using FIAS.Client;
using FiasClient;
using VirtualCanvas.Common;
using VirtualCanvas.Definitions;
using VirtualCanvas.Expressions;
using VirtualCanvas.Expressions.MetaExpressions;
using VirtualCanvas.Views;
using Xunit;

public class FiasClientModuleTests
{
    [Fact]
    public void HooksLeaveTheHandlerTheRenderingInformationAndTheSymbolsInTheRuntime()
    {
        var runtime = new Runtime();
        var module = new FiasClientModule(new ModuleStarter(runtime));
        Assert.Equal("FIAS", module.ProductName);

        module.OnPreServiceManagerInit();
        // The stored handler must point back at the module that created it.
        var handler = Assert.IsType<FIASClientCommandUIHandler>(runtime.StorageGetValue(Variables.CommandUIHandler));
        Assert.Same(module, handler.Module);
        Assert.Equal(typeof(FIASClientCommandUIHandler), runtime.StorageGetType(Variables.CommandUIHandler));
        Assert.IsType<DefaultPropertyRenderingInformation>(runtime.StorageGetValue(ApplicationVariables.PropertyRenderingInformation));
        Assert.Equal(typeof(DefaultPropertyRenderingInformation), runtime.StorageGetType(ApplicationVariables.PropertyRenderingInformation));

        // Symbol rendering is checked only after this call; before it, StorageGetValue would throw
        // KeyNotFoundException, because the runtime reads its dictionary by indexer.
        module.RegisterCommands();
        Assert.IsType<CP.FIAS.Core.Rendering.FIASRenderingInformation>(runtime.StorageGetValue(ApplicationVariables.SymbolRenderingInformation));
        Assert.Equal(typeof(CP.FIAS.Core.Rendering.FIASRenderingInformation), runtime.StorageGetType(ApplicationVariables.SymbolRenderingInformation));
    }
}
