using System;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Turns content objects into the content a client receives (in the model version it asks for) and describes
    /// the updates the service makes on a client's behalf.
    /// </summary>
    public static class CYVIVEXContent
    {
        /// <summary>
        /// The content object as the context hands it to clients of the given version; null for no object.
        /// </summary>
        public static CyvivexContent ToCyvivexContent(Context context, ContentClass content, int version)
        {
            if (context == null || content == null)
            {
                return null;
            }
            return context.SerializeContent(content, DataEvaluator.ConvertToServiceVersion(version));
        }

        /// <summary>
        /// The content object of a sorted view entry as the context hands it to clients of the given version.
        /// </summary>
        public static CyvivexContent ToCyvivexContent(Context context, ViewSortInformation entry, int version)
        {
            return entry != null ? ToCyvivexContent(context, entry.ContentObject as ContentClass, version) : null;
        }

        /// <summary>
        /// An update made by the service for the session; a client's validation stamp on the content goes with it.
        /// </summary>
        public static IObjectUpdateInformation CreateObjectUpdateInfo(CYVIVEXSession session, CyvivexContent content)
        {
            ObjectUpdateInformation result = new ObjectUpdateInformation()
            {
                UpdateSession = session,
                Application = TargetApplication.Services
            };
            DTO.V240.CyvivexContent validated = content as DTO.V240.CyvivexContent;
            if (validated != null && (validated.ValidationTS.HasValue || validated.ValidationUser.HasValue))
            {
                result.ValidationInformation = new ValidationInformation(validated.ValidationTS, validated.ValidationUser);
            }
            return result;
        }

        private class ValidationInformation : IValidationInformation
        {
            public ValidationInformation(DateTime? timeStamp, Guid? login)
            {
                ValidationTimeStamp = timeStamp;
                ValidationLogin = login;
            }

            public DateTime? ValidationTimeStamp { get; }

            public Guid? ValidationLogin { get; }
        }
    }
}
