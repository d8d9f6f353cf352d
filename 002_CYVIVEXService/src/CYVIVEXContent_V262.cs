using System;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    /// <summary>
    /// CYVIVEXContent_V262: rights of a session on a single content object, the live value attributes handed out
    /// with a value, and the time of the last view cache refresh requested through the service.
    /// </summary>
    public class CYVIVEXContent_V262 : CYVIVEXContent_V260
    {
        protected override ServiceVersions ServiceVersion()
        {
            return ServiceVersions.V262;
        }

        /// <summary>
        /// When a view cache refresh was last requested through any content service instance; null before the
        /// first one.
        /// </summary>
        public static DateTime? LastViewCacheTrigger
        {
            get { return m_lastViewCacheTrigger; }
        }

        /// <summary>
        /// The right the session's login has on the content object in the context, with the object as the client
        /// receives it. Objects that carry no group rights are open to everyone (write); an unknown object gives no
        /// right and no content.
        /// </summary>
        protected UserRights GetUserRightForContentObject(Context context, string id, CYVIVEXSession session, int version, out CyvivexContent content)
        {
            content = null;
            Guid uid;
            ContentClass contentObject = Guid.TryParse(id, out uid) ? Environment.CYVIVEXDataFactory().ContentObject(uid) : null;
            if (contentObject == null)
            {
                return UserRights.NoRight;
            }
            content = CYVIVEXContent.ToCyvivexContent(context, contentObject, version);
            if (content is DTO.V240.IRightsRestrictable)
            {
                return context.GetGroupRightsEvaluator().EvaluateRight((DTO.V240.IRightsRestrictable)content, session != null ? session.Login : null);
            }
            return content != null ? UserRights.Write : UserRights.NoRight;
        }

        /// <summary>
        /// The attributes a live value is handed out with: those the live value server reports.
        /// </summary>
        protected virtual DTO.V264.LiveValueAttribute[] GetLiveValueAttributes(CYVIVEX.Interface.LiveValues.ILiveValueInformationV264 liveValue,
            CYVIVEX.Interface.LiveValues.LiveValueDataPoint dataPoint, ServiceVersions serviceVersion)
        {
            if (liveValue != null && liveValue.Attributes != null)
            {
                return liveValue.Attributes.ToArray();
            }
            return null;
        }
    }
}
