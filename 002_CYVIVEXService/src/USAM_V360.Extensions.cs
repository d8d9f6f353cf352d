/*
 * Selects the authentication processor from the request headers. When the headers yield SSO data,
 * an SSO processor is used; otherwise the base logic is used. Authenticate_V223 runs the chosen
 * processor, or returns a result that carries only the error code. The service also returns login
 * details for a session token and invalidates a token by deregistering its session.
 */
using System;
using CYVIVEX.Kernel;
using System.Reflection;
using CYVIVEX.Service.Tool;
using CYVIVEX.Service.DTO.V223;
using CYVIVEX.Service.DTO.V360;
using LoginDetails = CYVIVEX.Service.DTO.V360.LoginDetails;
using CYVIVEX.Content.ACM;
using System.ServiceModel.Web;

namespace CYVIVEX.Service
{
	public class USAM_V360 : USAM_V250, IUSAM_V360, IUSAM_V250, IUSAM_V223, IUSAM_V220
	{
		protected override ServiceVersions ServiceVersion()
		{
			return ServiceVersions.V362;
		}

		/// <summary>
		/// When the headers yield SSO data but the application and context do not resolve, it
		/// returns null with SSO_WRONG_CONTEXT. If the context has no SSO processor for the token,
		/// it returns null with SSO_NO_PROCESSOR. On success the processor wraps this service, the
		/// SSO data and the context's processor, together with a new archon handler.
		/// </summary>
		internal override AuthenticationProcessor CreateAuthenticationProcessor(out AuthenticationErrorCode errorCode)
		{
			SSOAuthenticationData ssoAuthData;

			if (SSOAuthenticationData.TryInitializeInstance(WebOperationContext.Current.IncomingRequest.Headers, out ssoAuthData))
			{
				CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 30069, "Processing SSOAuthenticationData.", this);

				ApplicationContext applicationContext;
				Context context;
				if (Environment.ContextProvider.GetApplicationAndContext(ssoAuthData.Application, ssoAuthData.Context, out applicationContext, out context))
				{
					var processor = context.GetSSOProcessor(ssoAuthData.Token);
					if (processor != null)
					{
						errorCode = AuthenticationErrorCode.AUTHENTICATION_SUCCESSFUL;
						return new SSOAuthenticationProcessor(this, ssoAuthData, processor) { ArchonHandler = CreateArchonHandler() };
					}
					else
					{
						errorCode = AuthenticationErrorCode.SSO_NO_PROCESSOR;
					}
				}
				else
				{
					errorCode = AuthenticationErrorCode.SSO_WRONG_CONTEXT;
				}
				return null;
			}
			else
			{
				return base.CreateAuthenticationProcessor(out errorCode);
			}
		}

		/// <summary>
		/// Header login through the processor that fits the request's headers (single sign-on token, or login
		/// name and password).
		/// </summary>
		public override AuthenticationResult Authenticate_V223()
		{
			AuthenticationErrorCode errorCode;
			AuthenticationProcessor processor = CreateAuthenticationProcessor(out errorCode);
			if (processor != null)
			{
				return processor.Authenticate();
			}
			// A failure result is created for this service's version, and only ErrorCode is set,
			// from the cause the factory reported.
			AuthenticationResult result = DataFactory.CreateAuthenticationResult(ServiceVersion());
			result.ErrorCode = (int)errorCode;
			return result;
		}

		/// <summary>
		/// An unknown token gives WRONG_TOKEN. A session without a LoginID, or a login that cannot
		/// be loaded, gives USER_NOT_FOUND. On success it fills the ID, display strings, login name
		/// and icon with SYSTEM_OK. Exceptions give EXCEPTION_THROWN with the message and are
		/// logged with code 91.
		/// </summary>
		public LoginDetails LoginDetails(string token, string version)
		{
			var resultDto = new LoginDetails();
			try
			{
				var sessionInfo = TokenValidity(token);
				if (sessionInfo != null)
				{
					Login login = null;
					if (sessionInfo.Session != null)
					{
						if (sessionInfo.Session.LoginID.HasValue)
						{ 
							   // The login is loaded as a base object of the system Login meta
							   // class; the as-cast leaves login null when the object is of
							   // another type.
							   login = Environment.CYVIVEXDataFactory()
												  .GetBaseObject(Login.SystemMetaClass(Environment), sessionInfo.Session.LoginID.Value) as Login;
						}
					}
					if (login != null)
					{
						resultDto.ID = login.UID;
						resultDto.DisplayStrings = login.DisplayStrings;
						resultDto.LoginName = login.LoginName;
						resultDto.Image = GetCustomIcon(login);
						resultDto.SetErrorCode(BroadcastErrorCodes.SYSTEM_OK, null);
					}
					else
					{
						resultDto.SetErrorCode(BroadcastErrorCodes.USER_NOT_FOUND, "No session or Login information.");
					}
				}
				else
				{
					resultDto.SetErrorCode(BroadcastErrorCodes.WRONG_TOKEN, "Invalid or unknown token.");
				}
			}
			catch (Exception ex)
			{
				resultDto.SetErrorCode(BroadcastErrorCodes.EXCEPTION_THROWN, ex.Message);
				CYVIVEXKernel.LogException(91, this, ex);
			}
			return resultDto;
		}

		/// <summary>
		/// Reading CustomIcon is guarded, so an exception there is logged with code 5121 and yields
		/// null instead of failing the whole LoginDetails call.
		/// </summary>
		private byte[] GetCustomIcon(Login login)
		{
			if (login != null)
			{
				try
				{
					return login.CustomIcon;
				}
				catch (Exception ex)
				{
					CYVIVEXKernel.LogException(5121, this, ex);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns whatever DeRegisterSession reports for the token.
		/// </summary>
		public bool Invalidate(string token)
		{
			return DeRegisterSession(token);
		}

	}
}
