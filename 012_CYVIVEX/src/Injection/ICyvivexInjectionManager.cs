/*
 * Declares the plugin registry that the environment initializer drives: it registers injection
 * folders, then calls Compose, then lists and loads the plugin assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace CYVIVEX.Injection
{
    /// <summary>
    /// Finds plugins in registered folders and hands out those fitting the running kernel.
    /// </summary>
    public interface ICyvivexInjectionManager
    {
        /// <summary>
        /// The initializer sets isProbingPath to true for the local plugin folder and leaves it
        /// false for the application's injection folder.
        /// </summary>
        void AddInjectionFolders(DirectoryInfo[] directories, Boolean isProbingPath = false);

        DirectoryInfo[] InjectionFolders();

        ICyvivexInjectionMetaData[] Compose();

        List<T> Plugins<T>(TargetApplication application = TargetApplication.None);

        List<Type> PluginTypes<T>(TargetApplication application = TargetApplication.None);

        List<String> PluginAssemblies(TargetApplication application = TargetApplication.None);

        List<Assembly> LoadPluginAssemblies();

        void Terminate();
    }
}
