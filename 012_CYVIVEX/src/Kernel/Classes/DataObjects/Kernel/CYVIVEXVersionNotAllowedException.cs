/*
 * Exception that keeps the rejected Version and builds its Message from it; when the version is
 * null, the text ends after the colon.
 */
using System;

namespace CYVIVEX.Kernel.Classes.DataObjects.Kernel
{
    class CYVIVEXVersionNotAllowedException : Exception
    {
        public CYVIVEXVersionNotAllowedException(Version version)
        {
            this.Version = version;
        }

        public Version Version { get; set; }

        public override string Message => "CYVIVEX version not allowed: " + this.Version?.ToString();
    }
}
