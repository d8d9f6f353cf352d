/*
 * Declares the table naming contract: five prefix strings and a name builder for a meta class,
 * whose optional live-mode flag defaults to null.
 */
using System;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    /// <summary>
    /// 
    /// Provides table name creation upon code satellities
    /// 
    /// </summary>
    public interface ITableNameManager
    {
        String SystemPrefix { get; }
        String ContentPrefix { get; }
        String RelationPrefix { get; }
        String ProxyPrefix { get; }
        String SandboxPrefix { get; }

        String CreateName(MetaClass mClass, bool? liveMode = null);
    }

}
