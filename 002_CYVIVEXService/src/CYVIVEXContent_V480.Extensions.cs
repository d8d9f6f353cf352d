/*
 * Reports the view cache state for one application and context. With a valid token and a context
 * that resolves, it returns ViewStateInformation. When a cache exists, that information has Online
 * true plus object and relation counts and evaluation timings. When no cache exists, it has Online
 * false. LastUpdateTriggered is read from the shared static
 * CYVIVEXContent_V262.LastViewCacheTrigger in both cases. It returns null when Environment is
 * null, the token is invalid, the context does not resolve, or an exception is thrown.
 */
using System;
using System.ServiceModel;
using System.Web;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using System.ServiceModel.Description;
using CYVIVEX.Service.Tool;
using System.Runtime.CompilerServices;
using CYVIVEX.Content.ACM;
using System.Reflection.Emit;
using System.Collections.Concurrent;
using CYVIVEX.Service.DTO.V480;

namespace CYVIVEX.Service
{
	/// <summary>
	/// Represents the implementation for IUBIKContent up to version V480.
	/// </summary>
	public class CYVIVEXContent_V480 : CYVIVEXContent_V470, IUBIKContent_V480, IUBIKContent_V470, IUBIKContent_V362, IUBIKContent_V244, IUBIKContent_V243, IUBIKContent_V240, IUBIKContent_V213, IUBIKContent_V212, IUBIKContent_V211, IUBIKContent_V210
	{
		/// <summary>
		/// Overrides <see cref="CYVIVEXContent_V470.ServiceVersion"/>
		/// </summary>
		/// <returns></returns>
		protected override ServiceVersions ServiceVersion()
		{
			return ServiceVersions.V480;
		}

		/// <summary>
		/// Returns information about the current view cache state. 
		/// </summary>
		/// <returns></returns>
		public ViewStateInformation GetViewStateInformationV480(string appName, string contextName, string authentication, string version)
		{
			// Serves only as the error container for token validation; it is never returned.
			var resultContent = new BCDataShipment();
			if (Environment != null)
			{
				try
				{
					if (Environment.ValidTokenID(authentication, resultContent))
					{
						ApplicationContext app;
						Context context;
						// null is passed as the error container, so a failure to resolve is not
						// recorded anywhere and the method falls through to return null.
						if (GetApplicationAndContext(appName, contextName, out app, out context, null))
						{
							var viewCache = Environment.ViewProvider.GetViewCache(context);
							if (viewCache != null)
							{
								return new ViewStateInformation()
								{
									Application = appName,
									Context = contextName,
									CachedObjects = viewCache.GetObjectCount(),
									CachedRelations = viewCache.GetRelationCount(),
									OnlineSince = viewCache.OnlineSince,
									EvaluationScheduled = viewCache.EvaluationScheduled,
									EvaluationStarted = viewCache.EvaluationStarted,
									Online = true,
									LastUpdateTriggered = CYVIVEXContent_V262.LastViewCacheTrigger
								};
							}
							else
							{
								return new ViewStateInformation()
								{
									Application = appName,
									Context = contextName,
									Online = false,
									LastUpdateTriggered = CYVIVEXContent_V262.LastViewCacheTrigger
								};
							}
						}
					}
				}
				catch (Exception ex)
				{
					// The exception is logged with code 50034 and the method returns null.
					CYVIVEXKernel.LogException(50034, this, ex);
				}
				finally
				{
					// Runs on the early returns inside try as well, so the session is cleared on
					// every path past the Environment check.
					Environment.ClearCurrentSession();
				}
			}
			return null;
		}
	}
}
