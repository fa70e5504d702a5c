/*
 * Maps a form code to the exported type with that simple name that derives from FormBase. It
 * searches the app assembly first and then the additional assemblies in order, and the first match
 * wins. Results are cached per code under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JalreZa.WasmClient.Components;

public class FormBaseContainer
    {
    private readonly AssemblyContainer _assemblyContainer;
    private readonly Type _formBaseType = typeof(FormBase);
    private readonly Dictionary<string, Type> _typeCache = new();

    public FormBaseContainer(AssemblyContainer assemblyContainer)
        {
        _assemblyContainer = assemblyContainer;
        }

    public Type GetFormBaseType(string code)
        {
        lock (_typeCache)
            {
            if (!_typeCache.TryGetValue(code, out Type type))
                _typeCache[code] = type = GetType(code);
            return type;
            }
        }

    private Type GetType(string code)
        {
        return GetType(_assemblyContainer.AppAssembly, code) ?? GetType(_assemblyContainer.AdditionalAssemblies, code) ?? throw new ArgumentException($"Form {code} not found.");
        }

    private Type GetType(Assembly assembly, string code)
        {
        return assembly.ExportedTypes.FirstOrDefault(i => i.Name == code && i.IsAssignableTo(_formBaseType));
        }

    private Type GetType(IEnumerable<Assembly> assemblies, string code)
        {
        return assemblies.Select(i => GetType(i, code)).FirstOrDefault(i => i != null);
        }
    }
