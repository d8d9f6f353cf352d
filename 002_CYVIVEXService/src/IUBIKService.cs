/*
 * Defines the environment and Guid identity each implementing service exposes.
 */
using System;

namespace CYVIVEX.Service
{
    public interface IUBIKService
    {
         CYVIVEXServiceEnvironment Environment { get; set; }
         Guid ID {get;set;}
    }
}
