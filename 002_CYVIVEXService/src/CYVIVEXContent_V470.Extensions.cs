/*
 * Adds a token-guarded operation that recycles an IIS application pool by name through
 * ServerManager from Microsoft.Web.Administration. The call only has an effect on a pool that
 * exists and is in the Started state, and it reports success through result.OK. Errors are logged
 * and the result is still returned, with the current session cleared afterwards.
 */
using System;
using System.ServiceModel;
using System.Web;
using CYVIVEX.Service.Tool;
using System.Runtime.CompilerServices;
using System.Reflection;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V470;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Service.DTO.V211;
using CYVIVEX.Content.ACM;
using CYVIVEX.Content;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Service.DTO.V262;
using Microsoft.Web.Administration;

namespace CYVIVEX.Service
{
	/// <summary>
	/// Represents the implementation of IUBIKContent up to version V470. For more information on certain methods see <see cref="CYVIVEXContent_V450">CYVIVEXContent_V450 implementation</see>.
	/// </summary>
	public class CYVIVEXContent_V470 : CYVIVEXContent_V450, IUBIKContent_V470, IUBIKContent_V362, IUBIKContent_V244, IUBIKContent_V243, IUBIKContent_V240, IUBIKContent_V213, IUBIKContent_V212, IUBIKContent_V211, IUBIKContent_V210
	{
		/// <summary>
		/// Gets the service version.
		/// </summary>
		/// <returns>V470</returns>
		protected override ServiceVersions ServiceVersion()
		{
			return ServiceVersions.V470;
		}

		/// <summary>
		/// Recycles an application pool.
		/// </summary>
		/// <param name="appName"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public ApplicationPoolRecycleInfo ReycleApplication(string appName, string token)
		{
			var result = new ApplicationPoolRecycleInfo();
			if (InitializeIfNecessary(result))
			{
				try
				{
					if (Environment.ValidTokenID(token, result))
					{
						// The using block disposes the ServerManager on every path.
						using (ServerManager serverManager = new ServerManager())
						{
							// Environment information is filled before the pool lookup, so it is
							// included even when no pool is recycled.
							result.SetEnvironmentInformation(Environment);
							ApplicationPool appPool = serverManager.ApplicationPools[appName];
							if (appPool != null && appPool.State == ObjectState.Started)
							{
								CYVIVEXKernel.LogInformation(MethodBase.GetCurrentMethod(), 30019, "Recycling of " + appName + " Application Pool started", this);
								appPool.Recycle();
								result.OK = true;
								CYVIVEXKernel.LogInformation(MethodBase.GetCurrentMethod(), 30019, "Recycling of " + appName + " Application Pool was successful", this);
								result.StopExecution();
							}
						}
					}
				}
				catch (Exception ex)
				{
					CYVIVEXKernel.LogException(92, this, ex);
				}
				finally
				{
					Environment.ClearCurrentSession();
				}
			}
			return result;
		}
	}
}
