using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Resolves assemblies embedded in this assembly when an assembly request for one of them comes in.
/// </summary>
internal static class AssemblyResolver
{
    /// <summary>Our assembly</summary>
    private static readonly Assembly _self;

    /// <summary>
    /// The assemblies we want to resolve.
    /// Each entry is the assembly to load followed by the pipe-delimited names that map to it.
    /// The entries are separated by a colon. For instance, Foo|FooAssemblyName:Bar|BarAssemblyName.
    /// </summary>
    private static readonly string EMBEDDED_ASSEMBLIES =
        "SetupClient|SetupClient.Lib:" +
        "Syrenor.Zaldevex|Syrenor.Zaldevex,Version=3.37.0.0,Culture=neutral,PublicKeyToken=78cbe06f7a4c5d54:" +
        "Zaldevex.Common|Syrenor.Zaldevex.Common,Version=3.37.0.0,Culture=neutral,PublicKeyToken=78cbe06f7a4c5d54:" +
        "Client.Lib|Syrenor.Zaldevex.Client.Lib,Version=3.37.0.0,Culture=neutral,PublicKeyToken=78cbe06f7a4c5d54:" +
        "Lib.Common|Syrenor.Lib.Common,Version=3.37.0.0,Culture=neutral,PublicKeyToken=78cbe06f7a4c5d54:" +
        "AppConfig.Models|Syrenor.AppConfig.Models,Version=3.37.0.0,Culture=neutral,PublicKeyToken=78cbe06f7a4c5d54:" +
        "Docx|DocumentFormat.OpenXml,Version=2.20.0.0,Culture=neutral,PublicKeyToken=8fb06cb64d019a17:" +
        "Adal|Microsoft.Identity.Client:" +
        "Azure.Functions|Syrenor.Zaldevex.Azure.Functions:" +
        "NEmail|Syrenor.Lib.Email,Version=3.37.0.0,Culture=neutral,PublicKeyToken=78cbe06f7a4c5d54";

    /// <summary>Lookup from a requested name to its lazily loaded assembly</summary>
    private static volatile Dictionary<string, LazyAssembly> _lookup;

    /// <summary>Set while a request is being resolved on the current thread.</summary>
    [ThreadStatic]
    private static bool _resolving;

    /// <summary>Initializes static members of the <see cref="AssemblyResolver"/> class.</summary>
    static AssemblyResolver()
    {
        // This is captured once so the check in OnAssemblyResolve is a plain reference comparison.
        _self = Assembly.GetExecutingAssembly();
    }

    /// <summary>
    /// Tell the application domain to resolve assembly requests for assemblies embedded in this assembly.
    /// </summary>
    internal static void RegisterResolveHandler()
    {
        // Each call adds another subscription, so calling this twice runs the handler twice per
        // request.
        AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
    }

    /// <summary>
    /// <see cref="AppDomain.AssemblyResolve"/> handler.
    /// Resolves an assembly request made by this assembly.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Assembly OnAssemblyResolve(object source, ResolveEventArgs args)
    {
        // Requests from other assemblies return null so other handlers or the runtime can answer
        // them.
        if (args.RequestingAssembly != _self)
        {
            return null;
        }

        // Loading can raise AssemblyResolve again on this thread, so nested requests return null
        // instead of recursing.
        if (_resolving)
        {
            return null;
        }

        return Resolve(args.Name);
    }

    /// <summary>Looks up the requested name and loads the matching assembly.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Assembly Resolve(string name)
    {
        // The flag is per thread, so other threads can still resolve while this one loads.
        _resolving = true;
        try
        {
            EnsureAssemblyLookup();

            // Names match exactly and ordinally, so a name that differs in case or version text is
            // not resolved.
            if (!_lookup.TryGetValue(name, out var assembly))
            {
                return null;
            }

            return assembly.GetAssembly();
        }
        finally
        {
            // This resets even when loading throws, so later requests on this thread are still
            // handled.
            _resolving = false;
        }
    }

    /// <summary>Ensures the assembly lookup.</summary>
    private static void EnsureAssemblyLookup()
    {
        // The lookup is built into a local and published whole, so lock-free readers never see a
        // half-filled dictionary.
        if (_lookup == null)
        {
            lock (_self)
            {
                if (_lookup == null)
                {
                    var entries = EMBEDDED_ASSEMBLIES.Split(':');
                    var lookup = new Dictionary<string, LazyAssembly>(8, StringComparer.Ordinal);

                    for (var i = 0; i != entries.Length; i++)
                    {
                        var parts = entries[i].Split('|');
                        var assembly = new LazyAssembly(parts[0]);

                        for (var j = 1; j != parts.Length; j++)
                        {
                            // A name listed twice makes Add throw. _lookup then stays null, so
                            // every later request throws again.
                            lookup.Add(parts[j], assembly);
                        }
                    }

                    _lookup = lookup;
                }
            }
        }
    }

    /// <summary>An assembly that is loaded on first use.</summary>
    private sealed class LazyAssembly
    {
        private readonly string _name;

        private volatile Assembly _assembly;

        internal LazyAssembly(string name)
        {
            _name = name;
        }

        internal Assembly GetAssembly()
        {
            if (_assembly == null)
            {
                lock (this)
                {
                    if (_assembly == null)
                    {
                        // A failed load leaves _assembly null, so the next request retries.
                        _assembly = Load(_name);
                    }
                }
            }

            return _assembly;
        }

        private static Assembly Load(string name)
        {
            // The embedded copy is tried first. If that yields null, Assembly.Load probes normally
            // and throws when nothing is found.
            return EmbeddedAssemblyLoader.Load(name) ?? Assembly.Load(name);
        }
    }
}
