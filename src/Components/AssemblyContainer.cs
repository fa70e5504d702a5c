/*
 * Holds the application assembly plus any additional assemblies. A null application assembly
 * throws ArgumentNullException, while a null additional list becomes an empty array.
 */
namespace JalreZa.WasmClient.Components;

using System;
using System.Reflection;
using System.Runtime.CompilerServices;

public sealed class AssemblyContainer
{
    public Assembly AppAssembly { get; private set; }
    public IEnumerable<Assembly> AdditionalAssemblies { get; private set; }

    public AssemblyContainer(Assembly appAssembly, params Assembly[] additionalAssemblies)
    {
        AppAssembly = appAssembly ?? throw new ArgumentNullException(nameof(appAssembly));
        AdditionalAssemblies = additionalAssemblies ?? Array.Empty<Assembly>();
    }
}
