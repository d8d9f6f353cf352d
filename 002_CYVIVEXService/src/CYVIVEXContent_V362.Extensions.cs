/*
 * Adds exclusive-access check-out and release for contents. Both public entry points log the call
 * with app, context and authentication, then run one shared routine with opposite flags. The
 * routine initializes, validates the token into a session, and resolves the application and
 * context. Contents that exist, are exclusive-access items and grant the user at least write are
 * sent to the check-out manager and then re-read, and the re-read copies become the result data.
 * result.OK is the AND of all attempted operations; contents that fail the rights check are
 * skipped and do not affect OK. An invalid token sets HTTP 401, and the current session is cleared
 * in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using AccessRight = CYVIVEX.Kernel.UserRights;
using System.ServiceModel.Description;
using CYVIVEX.Service.Tool;
using System.Runtime.CompilerServices;
using System.Reflection;
using CYVIVEX.Content.ACM;
using System.Net;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Kernel.ExclusiveAccess;
using CYVIVEX.DataExchange;

namespace CYVIVEX.Service
{
	public class CYVIVEXContent_V362 : CYVIVEXContent_V360, IUBIKContent_V362, IUBIKContent_V244, IUBIKContent_V243, IUBIKContent_V240, IUBIKContent_V213, IUBIKContent_V212, IUBIKContent_V211, IUBIKContent_V210
	{
		protected override ServiceVersions ServiceVersion()
		{
			return ServiceVersions.V362;
		}
		/// <summary>
		/// Checkout for an exclusive access on an item
		/// </summary>
		public virtual BCDataShipments CheckOut(string appName, string contextName, string authentication, CyvivexContent[] contents, string version)
		{
			CyvivexServiceLogger.LogServiceCall(-99,
				MethodBase.GetCurrentMethod(),
				new object[] { appName, contextName, authentication }, null);
			return InternExclusiveAccessManagement(true, false, appName, contextName, authentication, contents, version);
		}
		/// <summary>
		/// Release from an exclusive access on an item
		/// </summary>
		public virtual BCDataShipments Release(string appName, string contextName, string authentication, CyvivexContent[] contents, string version)
		{
			CyvivexServiceLogger.LogServiceCall(-99,
				MethodBase.GetCurrentMethod(),
				new object[] { appName, contextName, authentication }, null);
			return InternExclusiveAccessManagement(false, true, appName, contextName, authentication, contents, version);
		}

		private BCDataShipments InternExclusiveAccessManagement(bool tryToCheckOut, bool tryToRelease, string appName, string contextName, string authentication, CyvivexContent[] contents, string version)
		{
			// Receives the check-out outcome on each attempt; each call overwrites it and the
			// routine does not read it.
			CheckOutStatus status = default(CheckOutStatus);

			var result = new BCDataShipments();
			// If initialization fails, the result is returned as that call filled it.
			if (InitializeIfNecessary(result))
			{
				try
				{
					CYVIVEXSession currentSession;
					if (Environment.ValidTokenID(authentication, result, out currentSession))
					{
						ApplicationContext application;
						Context context;
						if (!GetApplicationAndContext(appName, contextName, out application, out context, result))
						{
							// This early return still passes through the finally block, so the
							// session is cleared.
							return result;
						}

						List<CyvivexContent> ucList = new List<CyvivexContent>();
						// OK starts true so that the AND below works; an empty contents array
						// gives OK true and empty Data.
						result.OK = true;
						foreach (var uc in contents)
						{
							ContentClass cObject;
							if (HasExclusiveAccessRight(context, uc, currentSession, version, out cObject))
							{
								bool managementSuccess = false;
								if (tryToCheckOut)
								{
									managementSuccess = Environment.GetCheckOutManager().TryToCheckOut((IExclusiveAccessItem)cObject, CreateObjectUpdateInfo(currentSession, uc), out status);
								}
								else if (tryToRelease)
								{
									managementSuccess = Environment.GetCheckOutManager().TryToRelease((IExclusiveAccessItem)cObject, CreateObjectUpdateInfo(currentSession, uc));
								}
								CyvivexContent userContent;
								// Re-reads the object after check-out or release so the returned
								// data shows the new state; the returned rights value is ignored.
								GetUserRightForContentObject(context, cObject.ID, currentSession, ConvertVersion(version), out userContent);
								ucList.Add(userContent);
								// For example, with three eligible items where one operation
								// fails, OK is false but all three still appear in Data.
								result.OK &= managementSuccess;
							}
						}
						result.Data = ucList.ToArray();

					}
					else
					{
						WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
					}
				}
				finally
				{
					Environment.ClearCurrentSession();
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the UID resolves to an object that is an IExclusiveAccessItem and
		/// the user holds at least write. contentObject may be set even when the method returns
		/// false, and callers use it only on true.
		/// </summary>
		private bool HasExclusiveAccessRight(Context context, CyvivexContent content, CYVIVEXSession session, string version, out ContentClass contentObject)
		{
			contentObject = null;
			if (content != null)
			{
				contentObject = Environment.CYVIVEXDataFactory().ContentObject(content.UID);
				if (contentObject != null)
				{
					if (contentObject is IExclusiveAccessItem)
					{
						CyvivexContent cyvivexContent;
						return GetUserRightForContentObject(context, contentObject.ID, session, ConvertVersion(version), out cyvivexContent) >= AccessRight.Write;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Passes straight through to the base implementation.
		/// </summary>
		public override DTO.V211.BCHierarchyDeltaShipments GetHierarchyDeltasV212(string appName, string contextName, DTO.V211.HierarchyDeltaArguments args,
																				  string authentication, string version)
		{
			return base.GetHierarchyDeltasV212(appName, contextName, args, authentication, version);
		}

		protected void FireSerializedEvent()
		{
		}
	}
}
