using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Runtime.Serialization.Json;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using CYVIVEX.Kernel.Content.Service;
using System.Diagnostics;

namespace CYVIVEX.Service
{
	/// <summary>
	///
	/// </summary>
	public class CyvivexWebRequest
	{
		/// <summary>
		/// Milliseconds, as used for HttpWebRequest.Timeout.
		/// </summary>
		private const int DEFAULT_TIMEOUT = 100000; // 100 seconds
		private const int DEFAULT_READWRITE_TIMEOUT = 300000; // 5 minutes
		private const bool PRE_AUTH_DEFAULT = true;
		/// <summary>
		/// The certificate callback is process-wide, so it is installed once under dolock by the
		/// first instance.
		/// </summary>
		private static bool certInit = false;
		private static object dolock = new object();

		public const string REGISTER_SESSION = "RegisterSessionV250"; // after initial authentication or TokenRefresh, the application wraps the Tokens into a session
		public const string DEREGISTER_SESSION = "DeRegisterSession"; // removes a session from the permitted session list
		public const string AUTHENTICATE = "Authenticate_V223";

		public const string TERMINATE_SESSION = "TerminateSession";
		public const string TERMINATE_ALL_SESSIONS = "TerminateAllSession";
		public const string TOKEN_VALIDITY = "TokenValidity";
		public const string SESSION_INFORMATION = "SessionInformation";

		public enum MethodType
		{
			GET,
			POST,
			PATCH,
			DELETE,
			PUT
		}

		public class ServiceMethodParameter
		{
			/// <summary>
			/// Gets the name.
			/// </summary>
			/// <value>The name.</value>
			public string Name { get; set; }

			/// <summary>
			/// Gets the parameters.
			/// </summary>
			/// <value>The parameters.</value>
			public string[] Parameters { get; set; }

			/// <summary>
			/// Gets the headers.
			/// </summary>
			/// <value>The headers.</value>
			public Dictionary<string, string> Headers { get; set; }

			/// <summary>
			/// Gets the query parameters.
			/// </summary>
			/// <value>The query parameters.</value>
			public Dictionary<string, string> QueryParameters { get; set; }
		}

		public class WebServiceEventsArgs : EventArgs
		{
			/// <summary>
			/// Gets a value indicating whether [ok].
			/// </summary>
			/// <value><c>true</c> if [ok]; otherwise, <c>false</c>.</value>
			public bool OK { get; set; }

			/// <summary>
			/// Gets the path.
			/// </summary>
			/// <value>The path.</value>
			public CyvivexWebRequest.ServiceMethodParameter Method { get; set; }

			/// <summary>
			/// Gets the response.
			/// </summary>
			/// <value>The response.</value>
			public string Response { get; set; }

			/// <summary>
			/// Gets the error.
			/// </summary>
			/// <value>The error.</value>
			public string Error { get; set; }

			/// <summary>
			/// Gets the HTTP status code.
			/// </summary>
			/// <value>The HTTP status code.</value>
			public HttpStatusCode HttpStatusCode { get; set; }

			/// <summary>
			/// Gets the TS.
			/// </summary>
			/// <value>The TS.</value>
			public DateTime TS { get; set; }

			/// <summary>
			/// Gets the duration.
			/// </summary>
			/// <value>The duration.</value>
			public TimeSpan Duration { get; set; }
		}

		/// <summary>
		/// Class PostWebServiceEventsArgs
		/// </summary>
		public class PostWebServiceEventsArgs : WebServiceEventsArgs
		{
			/// <summary>
			/// Gets the type of the body.
			/// </summary>
			/// <value>The type of the body.</value>
			public Type BodyType { get; set; }

			/// <summary>
			/// Gets the body.
			/// </summary>
			/// <value>The body.</value>
			public string Body { get; set; }

			public string ContentType { get; set; }
		}

		public delegate void WebServicePostHandler(CyvivexWebRequest sender, PostWebServiceEventsArgs e);

		public delegate void WebServiceGetHandler(CyvivexWebRequest sender, WebServiceEventsArgs e);

		public delegate void WebServiceDeleteHandler(CyvivexWebRequest sender, WebServiceEventsArgs e);

		private int m_timeout = DEFAULT_TIMEOUT;
		private int m_readWriteTimeout = DEFAULT_READWRITE_TIMEOUT;

		/// <summary>
		/// Occurs when [on post].
		/// </summary>
		public event WebServicePostHandler OnPost;

		public event WebServiceGetHandler OnGet;

		public event WebServiceDeleteHandler OnDelete;

		#region getter/setter

		/// <summary>
		/// Gets or sets the timeout.
		/// </summary>
		/// <value>The timeout.</value>
		public int Timeout
		{
			get { return m_timeout; }
			set { m_timeout = value; }
		}

		/// <summary>
		/// Gets or sets the timeout.
		/// </summary>
		/// <value>The timeout.</value>
		public int ReadWriteTimeout
		{
			get { return m_readWriteTimeout; }
			set { m_readWriteTimeout = value; }
		}

		/// <summary>
		/// Gets the URL.
		/// </summary>
		/// <value>The URL.</value>
		public string Url
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [pre authenticate].
		/// </summary>
		/// <value><c>true</c> if [pre authenticate]; otherwise, <c>false</c>.</value>
		public bool PreAuthenticate { get; set; } = PRE_AUTH_DEFAULT;

		#endregion getter/setter

		/// <summary>
		/// Initializes a new instance of the <see cref="CyvivexWebRequest"/> class.
		/// </summary>
		/// <param name="url">The URL.</param>
		public CyvivexWebRequest(string url)
		{
			lock (dolock)
			{
				if (!certInit)
				{
					// Accepts a server certificate only when there are no SSL policy errors.
					ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) =>
					{
						return ValidateCert(sender, cert, chain, errors);
					};
					certInit = true;
				}
			}

			// Sets the process-wide protocol set on every construction, affecting all other
			// ServicePointManager users.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

			if (String.IsNullOrEmpty(url))
			{
				throw new ArgumentNullException("Url must not be empty");
			}

			Url = url;
		}

		/// <summary>
		/// Gets or sets the credentials.
		/// </summary>
		/// <value>The credentials.</value>
		public ICredentials Credentials { get; set; }

		protected static bool ValidateCert(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
		{
			// check certification
			return errors == SslPolicyErrors.None;
		}

		/// <summary>
		/// Generic helper for event arguments that records the start time and starts timing.
		/// </summary>
		private T CreateWebServiceEventsArgs<T>(ServiceMethodParameter method, out Stopwatch stopwatch)
			where T : WebServiceEventsArgs, new()
		{
			var eventsArgs = new T();
			eventsArgs.Method = method;
			eventsArgs.TS = DateTime.Now;
			stopwatch = Stopwatch.StartNew();
			return eventsArgs;
		}

		/// <summary>
		/// Gets the specified object.
		/// </summary>
		/// <param name="method">The method.</param>
		/// <param name="response">The response.</param>
		/// <param name="error">The error.</param>
		/// <returns><c>true</c> if XXXX, <c>false</c> otherwise.</returns>
		public bool Get(ServiceMethodParameter method, out string response, out string error)
		{
			// Timing starts before the request is built, so Duration includes request creation.
			var startTS = DateTime.Now;
			var stopwatch = Stopwatch.StartNew();

			var ok = false;
			error = null;
			response = null;
			var statusCode = HttpStatusCode.OK;
			try
			{
				var request = CreateRequest(Url, method, MethodType.GET);
				ok = TryGetResponseString(request, out response, out error, out statusCode);
			}
			catch (Exception ex)
			{
				error = ex.Message;
				if (ex is WebException)
				{
					// Reads the status code only when the WebException carries an HTTP response.
					statusCode = (((WebException)ex).Response as HttpWebResponse).StatusCode;
				}
			}
			FireOnGet(startTS, method, ok, response, error, statusCode, stopwatch);
			return ok;
		}

		private void FireOnGet(DateTime startTS, ServiceMethodParameter method, bool ok, string response, string error, HttpStatusCode statusCode, Stopwatch stopwatch)
		{
			stopwatch.Stop();

			if (OnGet != null)
			{
				// create the web service even args
				var eventsArgs = new CyvivexWebRequest.WebServiceEventsArgs
				{
					Method = method,
					TS = startTS,
					Duration = stopwatch.Elapsed,
					Response = response,
					Error = error,
					HttpStatusCode = statusCode,
				};

				OnGet(this, eventsArgs);
			}
		}

		public bool Delete(ServiceMethodParameter method, out string response, out string error, out HttpStatusCode statusCode)
		{
			var startTS = DateTime.Now;
			var stopwatch = Stopwatch.StartNew();

			var ok = false;
			error = null;
			response = null;
			// Zero means no HTTP response was received.
			statusCode = 0;

			try
			{
				var request = CreateRequest(Url, method, MethodType.DELETE);
				ok = TryGetResponseString(request, out response, out error, out statusCode);
			}
			catch (Exception ex)
			{
				error = ex.Message;
			}

			FireOnDelete(startTS, method, ok, response, error, statusCode, stopwatch);
			return ok;
		}

		private void FireOnDelete(DateTime startTS, ServiceMethodParameter method, bool ok, string response, string error, HttpStatusCode statusCode, Stopwatch stopwatch)
		{
			stopwatch.Stop();

			if (OnDelete != null)
			{
				// create the web service even args
				var eventsArgs = new CyvivexWebRequest.WebServiceEventsArgs
				{
					Method = method,
					TS = startTS,
					Duration = stopwatch.Elapsed,
					Response = response,
					Error = error,
					HttpStatusCode = statusCode,
				};

				OnDelete(this, eventsArgs);
			}
		}

		/// <summary>
		/// Posts the specified object.
		/// </summary>
		/// <param name="method">The method.</param>
		/// <param name="response">The response.</param>
		/// <param name="error">The error.</param>
		/// <returns><c>true</c> if XXXX, <c>false</c> otherwise.</returns>
		public bool Post(ServiceMethodParameter method, out string response, out string error)
		{
			// A null body sends no content. ContentLength stays 0 from CreateRequest.
			return Post<string>(method, null, out response, out error);
		}

		/// <summary>
		/// Posts the specified object.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="method">The method.</param>
		/// <param name="body">The body.</param>
		/// <param name="response">The response.</param>
		/// <param name="error">The error.</param>
		/// <returns><c>true</c> if XXXX, <c>false</c> otherwise.</returns>
		public bool Post<T>(ServiceMethodParameter method, T body, out string response, out string error, string contentType = "application/json")
		{
			return CreateRequestReceiveResponse(method, body, MethodType.POST, contentType, out response, out error);
		}

		public bool Post(MultipartFormDataContent bodyContent, ServiceMethodParameter methodParameter, out string response, out string error)
		{
			return CreateRequestReceiveResponse(bodyContent, methodParameter, out response, out error);
		}

		/// <summary>
		/// Posts the specified object.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="method">The method.</param>
		/// <param name="body">The body.</param>
		/// <param name="response">The response.</param>
		/// <param name="error">The error.</param>
		/// <returns><c>true</c> if XXXX, <c>false</c> otherwise.</returns>
		private bool CreateRequestReceiveResponse<T>(ServiceMethodParameter method, T body, MethodType type, string contentType, out string response, out string error, bool bodyAsIs = false)
		{
			var startTS = DateTime.Now;
			var stopwatch = Stopwatch.StartNew();

			var ok = false;
			error = null;
			response = null;
			var statusCode = HttpStatusCode.OK;
			try
			{
				var request = CreateRequest(Url, method, type);

				if (body != null)
				{

					byte[] rawBody = null;

					// JSON and multipart form-data bodies are serialized with
					// DataContractJsonSerializer, unless the body goes as is (a posted file). Other
					// content types send an array body as is and any other body as its UTF-8 text.
					if (!bodyAsIs && (contentType == GetDisplayValue(ContentType.json) || contentType.Contains(GetDisplayValue(ContentType.form_data))))
					{
						request.ContentType = contentType;
						// Overwrites the Accept-Encoding header for serialized bodies.
						request.Headers["Accept-Encoding"] = "gzip, deflate"; //iOS only supports these two formats, not sure about Android and Windows
						request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

						var serializer = new DataContractJsonSerializer(typeof(T));
						var stream1 = new MemoryStream();
						serializer.WriteObject(stream1, body);
						rawBody = stream1.ToArray();
						stream1.Close();
					}
					else
					{
						request.ContentType = contentType;

						if (body.GetType().IsArray)
						{
							rawBody = (byte[])Convert.ChangeType(body, typeof(T));
						}
						else
						{
							rawBody = Encoding.UTF8.GetBytes(body.ToString());
						}
					}

					request.Accept = "application/json";
					// Must be set before GetRequestStream. Once the stream is opened the length
					// can no longer change.
					request.ContentLength = rawBody.Length;

					using (var postStream = request.GetRequestStream())
					{
						postStream.Write(rawBody, 0, rawBody.Length);
					}
				}

				ok = TryGetResponseString(request, out response, out error, out statusCode);
			}
			catch (Exception ex)
			{
				error = ex.Message;
			}

			// The event fires on success and on failure alike, with typeof(T) as the declared body
			// type.
			FireOnPost(startTS, method, ok, response, error, statusCode, typeof(T), body, contentType, stopwatch);

			return ok;
		}

		private void FireOnPost<T>(DateTime startTS, ServiceMethodParameter method, bool ok, string response, string error, HttpStatusCode statusCode, Type bodyType, T body, string contentType, Stopwatch stopwatch)
		{
			stopwatch.Stop();

			if (OnPost != null)
			{
				// create the web service even args
				var eventsArgs = new CyvivexWebRequest.PostWebServiceEventsArgs
				{
					Method = method,
					TS = startTS,
					Duration = stopwatch.Elapsed,
					Response = response,
					Error = error,
					HttpStatusCode = statusCode,
					BodyType = bodyType,
					ContentType = contentType
				};

				// serialize the body for access during event firing
				if (body != null)
				{
					// Strings pass through unchanged. Other bodies are re-serialized to JSON, and
					// the Body field stays null if that fails.
					if (body is string)
					{
						eventsArgs.Body = body.ToString();
					}
					else
					{
						// let the deserializer do its thing
						string json = null;
						if (JsonDeserializer.TrySerialize(body, out json))
						{
							eventsArgs.Body = json;
						}
					}
				}

				OnPost(this, eventsArgs);
			}
		}

		/// <summary>
		/// Reads the whole response into memory. No event is fired, and on an HTTP error the
		/// server's response body becomes the error text.
		/// </summary>
		public bool GetFile(ServiceMethodParameter method, ContentType contentType, out byte[] response, out string error)
		{
			error = null;
			response = null;

			try
			{
				var request = CreateRequest(Url, method, MethodType.GET);
				request.ContentType = GetDisplayValue(contentType);
				using (WebResponse httpResponse = request.GetResponse())
				{
					using (Stream responseStream = httpResponse.GetResponseStream())
					{
						var memoryStream = new MemoryStream();
						responseStream.CopyTo(memoryStream);
						response = memoryStream.ToArray();
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				if (ex is WebException && ((WebException)ex).Response != null)
				{
					HttpStatusCode statusCode;
					ProcessingHttpException(out error, out statusCode, (WebException)ex);
				}
				else
				{
					error = ex.Message;
				}
			}

			return false;
		}

		public bool Patch<T>(ServiceMethodParameter method, T body, out string response, out string error)
		{
			return CreateRequestReceiveResponse(method, body, MethodType.PATCH, GetDisplayValue(ContentType.json), out response, out error);
		}

		public bool Put(ServiceMethodParameter method, out string response, out string error)
		{
			return Put<string>(method, null, out response, out error);
		}


		public bool Put<T>(ServiceMethodParameter method, T body, out string response, out string error, string contentType = "application/json")
		{
			return CreateRequestReceiveResponse(method, body, MethodType.PUT, contentType, out response, out error);
		}

		/// <summary>
		/// Posts the specified object.
		/// </summary>
		/// <param name="method">The method.</param>
		/// <param name="stream">The body.</param>
		/// <returns></returns>
		public bool PostFile(ServiceMethodParameter method, byte[] stream, Enum contentType, out string response, out string error)
		{
			// Passes a ContentType value's display string as the content type; other enums pass
			// their type name. The file's bytes are sent as they are, whatever the content type.
			return CreateRequestReceiveResponse(method, stream, MethodType.POST, contentType is ContentType ? GetDisplayValue((ContentType)contentType) : contentType.GetType().Name, out response, out error, true);
		}

		/// <summary>
		/// Tries the get response string.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="response">The response.</param>
		/// <param name="error">The error.</param>
		/// <returns><c>true</c> if XXXX, <c>false</c> otherwise.</returns>
		protected virtual bool TryGetResponseString(HttpWebRequest request, out string response, out string error, out HttpStatusCode statusCode)
		{
			error = null;
			response = null;
			statusCode = 0;
			if (request == null)
			{
				throw new ArgumentNullException("request must not be empty");
			}

			try
			{
				using (WebResponse wresponse = request.GetResponse())
				{
					if (wresponse is HttpWebResponse)
						statusCode = ((HttpWebResponse)wresponse).StatusCode;

					using (Stream stream = wresponse.GetResponseStream())
					{
						// Always decodes as UTF-8, whatever charset the server declares.
						var reader = new StreamReader(stream, Encoding.UTF8);
						response = reader.ReadToEnd();
					}
					return true;
				}
			}
			catch (Exception ex)
			{
				if (ex is WebException && ((WebException)ex).Response != null)
				{
					ProcessingHttpException(out error, out statusCode, (WebException)ex);
				}
				else
				{
					error = ex.Message;
				}
			}

			return false;
		}

		/// <summary>
		/// Uses the server's error response body as the error text and disposes the response.
		/// </summary>
		private void ProcessingHttpException(out string error, out HttpStatusCode statusCode, WebException exc)
		{
			using (HttpWebResponse httpResponse = (HttpWebResponse)exc.Response)
			{
				using (var reader = new StreamReader(httpResponse.GetResponseStream()))
				{
					error = reader.ReadToEnd();
					statusCode = httpResponse.StatusCode;
				}
			}
		}

		/// <summary>
		/// Makes a webrequest and returns the server response.
		/// </summary>
		/// <param name="body"></param>
		/// <param name="methodParameter"></param>
		/// <param name="response"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		private bool CreateRequestReceiveResponse(MultipartFormDataContent body, ServiceMethodParameter methodParameter, out string response, out string error)
		{
			var startTS = DateTime.Now;
			var stopwatch = Stopwatch.StartNew();

			var ok = false;
			error = null;
			response = null;

			var statusCode = HttpStatusCode.OK;
			if (body != null)
			{
				if (Credentials != null)
				{
					try
					{
					HttpClientHandler handler = new HttpClientHandler();
					// The multipart path uses HttpClient rather than HttpWebRequest. It posts only
					// when Credentials is set, and reports success only on 201 Created.
					handler.Credentials = Credentials.GetCredential(new Uri(Url), "Basic");
					HttpResponseMessage result = null;
					using (var httpClient = new HttpClient(handler))
					{
						httpClient.BaseAddress = new Uri((Url));
						// Calls .Result, which blocks the calling thread until the post completes.
						result = httpClient.PostAsync($"{BuildUrl(null, methodParameter)}", body).Result;
					}

					statusCode = result.StatusCode;
					if (result.StatusCode == HttpStatusCode.Created)
					{
						response = result.Content.ReadAsStringAsync().Result;
						ok = true;
					}

					// The content is read again as the error text, even after a success.
					error = result.Content.ReadAsStringAsync().Result;
					}
					catch (Exception ex)
					{
						error = (ex.InnerException ?? ex).Message;
					}
				}
			}
			else
			{
				error = "No Body present";
			}


			FireOnPost(startTS, methodParameter, ok, response, error, statusCode, typeof(MultipartFormDataContent), body?.ToString(), "", stopwatch);

			return ok;
		}

		/// <summary>
		/// Gets the request.
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <param name="method">The method.</param>
		/// <returns>HttpWebRequest.</returns>
		/// <exception cref="System.ArgumentNullException"></exception>
		private HttpWebRequest CreateRequest(string url, ServiceMethodParameter method, MethodType type)
		{
			if (String.IsNullOrEmpty(url))
			{
				throw new ArgumentNullException("Url must not be empty");
			}
			if (method == null)
			{
				throw new ArgumentNullException("method must not be empty");
			}

			// Each request disables keep-alive and uses this instance's timeouts.
			var result = (HttpWebRequest)WebRequest.Create(BuildUrl(url, method));
			result.Timeout = m_timeout;
			result.ReadWriteTimeout = m_readWriteTimeout;
			result.KeepAlive = false;
			result.Method = type.ToString();
			if (type == MethodType.POST || type == MethodType.PATCH || type == MethodType.PUT)
			{
				// The JSON content type is the default for body methods.
				// CreateRequestReceiveResponse may override it.
				result.ContentType = GetDisplayValue(ContentType.json);
			}

			if (method.Headers != null)
			{
				foreach (var header in method.Headers)
				{
					// Headers with an empty key or value are skipped.
					if (!String.IsNullOrEmpty(header.Key) && !String.IsNullOrEmpty(header.Value))
					{
						result.Headers.Add(header.Key, header.Value);
					}
				}
			}

			// Starts at 0 so bodiless calls send an empty body. Body writers reset it.
			result.ContentLength = 0;
			if (Credentials != null)
			{
				result.Credentials = Credentials;
				result.PreAuthenticate = PreAuthenticate;
			}

			return result;
		}

		private string BuildUrl(string url, ServiceMethodParameter method)
		{
			var result = String.IsNullOrEmpty(url) ? method.Name : String.Format("{0}/{1}", url, method.Name);

			// build the parameterized parameters
			if (method.Parameters != null)
			{
				foreach (var item in method.Parameters)
				{
					result += String.Format("/{0}", String.IsNullOrEmpty(item) ? "null" : item);
				}
			}

			// built the query parameters
			if (method.QueryParameters != null)
			{
				var separator = "?";
				foreach (var item in method.QueryParameters)
				{
					if (!String.IsNullOrEmpty(item.Value))
					{
						result = String.Format("{0}{1}{2}={3}", result, separator, item.Key, item.Value);
						separator = "&";
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the display value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public string GetDisplayValue(ContentType value)
		{
			// Reads the first named argument of the first attribute on the enum field. It expects
			// each ContentType member to carry exactly such an attribute.
			var attributes = value.GetType().GetField(value.ToString()).GetCustomAttributesData();
			return attributes == null ? null : (string)attributes[0].NamedArguments.First().TypedValue.Value;
		}
	}
}
