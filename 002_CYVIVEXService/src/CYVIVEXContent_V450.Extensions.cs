/*
 * Reports V450 and, for callers at V450 or later, adds a data point's own live value attributes to
 * the live value's attributes.
 */
using System.Linq;
using System.ServiceModel;
using System.Web;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using System.ServiceModel.Description;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Service.DTO.V264;
using CYVIVEX.Service.Tool;
using System.Runtime.CompilerServices;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO.V360;
using System.Drawing.Imaging;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Service
{
	/// <summary>
	/// Represents an interface implementation of IUBIKContent up to version 4.5.0. For more information on certain methods see <see cref="CYVIVEXContent_V362">CYVIVEXContent_V362 implementation</see>.
	/// </summary>
	public class CYVIVEXContent_V450 : CYVIVEXContent_V362
	{
		/// <summary>
		/// see <see cref="CYVIVEXContent_V470.ServiceVersion"/>
		/// </summary>
		/// <returns>V450</returns>
		protected override ServiceVersions ServiceVersion()
		{
			return ServiceVersions.V450;
		}

		protected override DTO.V264.LiveValueAttribute[] GetLiveValueAttributes(CYVIVEX.Interface.LiveValues.ILiveValueInformationV264 liveValue,
			CYVIVEX.Interface.LiveValues.LiveValueDataPoint dataPoint, ServiceVersions serviceVersion)
		{
			// A null live value yields null. Without a data point, or below V450, only the live
			// value's own attributes are returned; otherwise the two sets are joined.
			if (liveValue != null)
			{
				var set = (new CYVIVEX.Interface.LiveValues.LiveValueAttributeSet(liveValue.Attributes));

				if (dataPoint != null && serviceVersion >= ServiceVersions.V450)
				{
					set = set.Join(new CYVIVEX.Interface.LiveValues.LiveValueAttributeSet(dataPoint.GetLiveValueAttributes()));
				}
				return set.Attributes.ToArray();
			}
			return null;
		}

	}
}
