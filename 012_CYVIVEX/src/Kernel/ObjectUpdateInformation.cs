/*
 * Carries the settings for one object update: the session doing it, validation information, the
 * target application, whether processing is staged, and the interface execution. Application
 * starts as CYVIVEX, and StagedProcessing can only be set from within this assembly.
 */
using CYVIVEX.Injection;
using CYVIVEX.Interface;
using CYVIVEX.Kernel.Replication;

namespace CYVIVEX.Kernel
{
    public class ObjectUpdateInformation : IObjectUpdateInformation
    {
        private ReplicationConfiguration m_replConfig;

        public CYVIVEXSession UpdateSession { get; set; }

        public IValidationInformation ValidationInformation { get; set; }

        /// <summary>
        /// Defaults to CYVIVEX when no application is set.
        /// </summary>
        private TargetApplication m_application = TargetApplication.CYVIVEX;
        public TargetApplication Application
        {
            get
            {
                return m_application;
            }
            set
            {
                m_application = value;
            }
        }
        public bool StagedProcessing { get; internal set; }
        public InterfaceExecution InterfaceExecution { get; set; }
    }
}
