/*
 * Resolves assemblies the runtime cannot find, first among assemblies already loaded in the
 * current domain, then among .dll and .exe files beside the executing assembly. The constructor
 * captures both sources and subscribes the handler; Dispose unsubscribes it, so the handler stays
 * attached until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TaldaTix.Helper.AssemblyLoader
{
    public class AssemblyLoader : IDisposable
    {
        /// <summary>
        /// Static, so each new instance overwrites the location seen by every instance's handler.
        /// </summary>
        static string assemblyLocation;
        public AssemblyName _assemblyName;
        DirectoryInfo _directoryInfo;
        readonly AppDomain _currentDomain = AppDomain.CurrentDomain;
        IEnumerable<string> _libraryPaths;
        IEnumerable<Assembly> _loadedAssemblies;

        public AssemblyLoader()
        {

            assemblyLocation = Assembly.GetExecutingAssembly().Location;
            _directoryInfo = new FileInfo(assemblyLocation).Directory;

            // Deferred query: the directory is enumerated again on each resolve, so files added
            // later can still match.
            _libraryPaths = _directoryInfo.EnumerateFiles()
                                          .Where(o => o.Name.EndsWith("dll") || o.Name.EndsWith("exe"))
                                          .Select(x => x.FullName);
            // Uses the assemblies present at construction; assemblies loaded afterwards are not
            // found by this match.
            _loadedAssemblies = _currentDomain.GetAssemblies().Where(a => !a.IsDynamic);
            AppDomain.CurrentDomain.AssemblyResolve += LoadApplicationAssemblies;
        }

        public Assembly LoadApplicationAssemblies(object sender, ResolveEventArgs args)
        {


            if (string.IsNullOrEmpty(assemblyLocation))
            {
                return null;

            }

            try
            {
                var anyLoadedAssembly = _loadedAssemblies.FirstOrDefault(a => a.FullName == args.Name);

                if (args.Name.Contains("resources"))
                {
                    return null;
                }
                if (anyLoadedAssembly != null)
                {
                    return anyLoadedAssembly;
                }

                var assemblyName = args.Name.Split(',')[0];
                var requiredPath = _libraryPaths.Where(a => string.Equals(Path.GetFileNameWithoutExtension(a), assemblyName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                // With no matching file, requiredPath is null and LoadFrom throws; the catch turns
                // that into a null result.
                return Assembly.LoadFrom(requiredPath);
            }
            catch (Exception) { }
            return null;
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= LoadApplicationAssemblies;
        }

    }
}
