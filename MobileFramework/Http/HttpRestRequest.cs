/*
 * Wraps one HttpClient bound to a fixed URI and runs GET or POST calls inside a started Task,
 * blocking within it until the response arrives. Before each call, the optional authenticator and
 * a device User-Agent are written to the client's default headers. Inside the task,
 * _responseAnalysis turns the response into an HttpEngineResponse stored in LastResult, and
 * exceptions become ServiceUnavailable results. An unauthorized failure may trigger logout through
 * _checkAuthorizationFailed. The continueWith callback runs inside the task body unless logout
 * marked the result Redirected. LastResult is shared by all calls: each new call clears it and
 * then replaces it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Http.Authenticator;
using MobileFramework.Http.Input.DTO;
using MobileFramework.Http.Output.DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MobileFramework.Http
{
	/// <summary>
	/// Http réquest object for call internet (rest) service
	/// </summary>
	/// <typeparam name="TResponse">Output Response DTO class</typeparam>
	public class HttpRestRequest<TResponse>
	{
		public readonly Uri Uri;
		/// <summary>
		/// Null before any call and while a call is running; the task sets it before continueWith
		/// runs and also returns it as the task's result.
		/// </summary>
		public Http.HttpEngineResponse<TResponse> LastResult { get; private set; }
		public readonly HttpClient HttpClient;

		public IAuthenticator Authenticator { get; set; }

		/// <summary>
		/// Joins the two parts with exactly one slash: base "api/" and relative "/items" give
		/// "api/items".
		/// </summary>
		public HttpRestRequest( string baseUrl, string relativeUrl, int maxResponseContentBufferSize = 0) : this(baseUrl.TrimEnd('/') + "/" + relativeUrl.TrimStart('/'), maxResponseContentBufferSize)
		{
			
		}

		/// <summary>
		/// string.Format replaces any {0} in the URL with an empty string; a lone literal brace or
		/// a higher index such as {1} makes Format throw a FormatException.
		/// </summary>
		public HttpRestRequest(string url, int maxResponseContentBufferSize=0 ) : this(new Uri(string.Format(url,string.Empty)), maxResponseContentBufferSize)
		{
			
		}

		/// <summary>
		/// When true, a failed unauthorized result on a request that has an authenticator can
		/// trigger the logout module.
		/// </summary>
		public bool CheckAuthorizedFailed { get; set; } = true;

		/// <summary>
		/// Follows up to three redirects automatically; a buffer size of zero or less keeps
		/// HttpClient's default limit.
		/// </summary>
		public HttpRestRequest(Uri destination, int maxResponseContentBufferSize = 0)
		{
			Uri = destination;
			var httpHandler = new HttpClientHandler
			{
				AllowAutoRedirect = true,
				MaxAutomaticRedirections = 3
			};
			HttpClient = new HttpClient(httpHandler);
			if (maxResponseContentBufferSize > 0)
			{
				HttpClient.MaxResponseContentBufferSize = maxResponseContentBufferSize;
			}

		}

		/// <summary>
		/// Headers go to the client's defaults, so they persist for every later request made with
		/// this instance.
		/// </summary>
		public void AddRequestHeader(string key, string value)
		{
			HttpClient.DefaultRequestHeaders.Add(key, value);
		}

		public void RemoveRequestHeader(string key)
		{
			HttpClient.DefaultRequestHeaders.Remove(key);
		}

		/// <summary>
		/// Time-of-day tag (hours, minutes, seconds, a dash, milliseconds) put in front of one
		/// request's log lines so they can be matched; requests started in the same millisecond
		/// share a tag.
		/// </summary>
		private string _newTicket
		{
			get { return DateTime.Now.ToString("HHmmss'-'fff"); }
		}

		public Task<HttpEngineResponse<TResponse>> DoGetAsync(Action<HttpEngineResponse<TResponse>> continueWith)
		{
			// Header setup happens on the calling thread before the task starts, so the headers
			// are in place when GetAsync runs.
			if (Authenticator != null)
				Authenticator.Apply(HttpClient);
			AddRequestUserAgent();

			var task = new Task<HttpEngineResponse<TResponse>>(() =>
			{
				string ticket = this._newTicket;
				try
				{
					LastResult = null;

					Engine.Logger.Instance.Info( $"[{ticket}] Http GET request (url='{Uri}') starting....");
					var request = HttpClient.GetAsync(Uri);

					request.Wait();
					_responseAnalysis(request.Result,ticket).Wait();

					Engine.Logger.Instance.Info($"[{ticket}] Http GET request finished!"); 
				}
				catch (HttpRequestException ex)
				{
					_logException($"[{ticket}] Http GET request error!",ex);
					LastResult = new HttpEngineResponse<TResponse>(HttpStatusCode.ServiceUnavailable,$"HttpRequest error: {ex.Message} ");

				}
				catch (Exception ex)
				{
					_logException($"[{ticket}] Unhandled http GET request error!", ex);

					LastResult = new HttpEngineResponse<TResponse>(HttpStatusCode.ServiceUnavailable, $"Unhandled error: {ex.Message} ");
				}

				// Every path through the try and both catch blocks assigns LastResult, so it is
				// non-null here.
				if (!LastResult.IsValid)
				{
					_logLastError();
				}
				_checkAuthorizationFailed(LastResult);

				// A result marked Redirected by the logout path suppresses the callback, but the
				// task still returns it.
				if (!LastResult.Redirected && continueWith != null)
					continueWith.Invoke(LastResult);
				return LastResult;
			});
			task.Start();
			return task;

		}

		#region Post
		public Task<HttpEngineResponse<TResponse>> DoPostAsync(Action<HttpEngineResponse<TResponse>> continueWith)
		{
			// With no payload, an EmptyInputDTO is sent, which Json.NET serializes as an empty
			// JSON object.
			return this._doPostAsync(JsonConvert.SerializeObject(new EmptyInputDTO()), continueWith, Encoding.UTF8, "application/json");
		}


		public Task<HttpEngineResponse<TResponse>> DoPostAsync(JObject json, Action<HttpEngineResponse<TResponse>> continueWith)
		{

			return _doPostAsync(json.ToString(), continueWith, Encoding.UTF8, "application/json");
		}

		public Task<HttpEngineResponse<TResponse>> DoPostAsync(object data, Action<HttpEngineResponse<TResponse>> continueWith)
		{

			return this._doPostAsync(JsonConvert.SerializeObject(data), continueWith, Encoding.UTF8, "application/json");

		}

		public Task<HttpEngineResponse<TResponse>> DoPostAsync(string inputData, Encoding encoding, string contentType, Action<HttpEngineResponse<TResponse>> continueWith)
		{

			return this._doPostAsync(inputData, continueWith, encoding, contentType);
		}




		/// <summary>
		/// Shared body of all POST overloads. A null encoding falls back to UTF-8 inside the task,
		/// and the text/plain default applies only when no content type is passed, which the public
		/// overloads never do.
		/// </summary>
		private Task<HttpEngineResponse<TResponse>> _doPostAsync(string inputData, Action<HttpEngineResponse<TResponse>> continueWith, Encoding encoding = null, string contentType="text/plain")
		{
			if (Authenticator != null)
				Authenticator.Apply(HttpClient);
			AddRequestUserAgent();

			var task = new Task<HttpEngineResponse<TResponse>>(() =>
			{
				string ticket = this._newTicket;
				Task<HttpResponseMessage> request = null;
				try
				{
					LastResult = null;

					if (encoding == null)
					{
						encoding = Encoding.UTF8;
					}
					HttpContent stringContent = new StringContent(inputData, encoding, contentType);

					Engine.Logger.Instance.Info($"[{ticket}] Http POST request (url='{Uri}') starting....");
					// Request bodies are logged only when StaticConfig.IsDebug is set.
					if (StaticConfig.IsDebug)
					{
						_logDebugInputData(ticket, inputData, contentType);
					}
					request = HttpClient.PostAsync(Uri, stringContent);
					request.Wait();

					_responseAnalysis(request.Result, ticket).Wait();

					Engine.Logger.Instance.Info($"[{ticket}] Http POST request finished!");

				}
				catch (HttpRequestException ex)
				{
					_logException( $"[{ticket}] Http POST request error!" ,ex);
					LastResult = new HttpEngineResponse<TResponse>(HttpStatusCode.ServiceUnavailable, $"HttpRequest error: {ex.Message} ");
				}
				catch (Exception ex)
				{					
					_logException( $"[{ticket}] Unhandled http POST request error!",ex);
					LastResult = new HttpEngineResponse<TResponse>(HttpStatusCode.ServiceUnavailable, $"Unhandled error: {ex.Message} ");
				}

				if (!LastResult.IsValid)
				{
					_logLastError();
				}
				_checkAuthorizationFailed(LastResult);

				if (!LastResult.Redirected && continueWith != null)
					continueWith.Invoke(LastResult);
				return LastResult;
			});
			task.Start();
			return task;
		}
		#endregion
		private void AddRequestUserAgent()
		{
			// Device details come from the shared AppEngine instance and the culture from
			// TranslateExtension, both read at call time, so the header reflects the current UI
			// culture.
			AppDeviceInfo di = AppEngine.Instance.DeviceInfo;
			// Format: "QuareRa App/1.0 (Platform OS; culture; model; manufacturer)", with "
			// Simulator " appended on emulators.
			string sAgent = "QuareRa "
					   + StaticDesigner.AppName + "/" + di.AppVersionInfo
					   + " (" + di.RuntimePlatform + " " + di.OSVersionToString
					   + "; " + MobileFramework.Localization.TranslateExtension.Culture.Name
					   + "; " + di.Model
					   + "; " + di.Manufacturer
					   + ")"
						+ (di.Simulator ? " Simulator " : "");
			AddRequestHeader("User-Agent", sAgent);

		}
		/// <summary>
		/// Logs the raw body first, then an indented copy when the body parses as JSON; a parse
		/// failure is logged only as a warning, and the raw log remains.
		/// </summary>
		private void _logDebugOutputData(string ticket, string json)
		{
			MobileFramework.Engine.Logger.Instance.Debug($"[{ticket}] Output data: {json}");
			try
			{

				if (string.IsNullOrWhiteSpace(json))
				{
					return;
				}
				var pjson = JToken.Parse(json).ToString(Formatting.Indented);
				MobileFramework.Engine.Logger.Instance.Debug($"[{ticket}] \n{pjson}");
			}
			catch (Exception ex)
			{
				MobileFramework.Engine.Logger.Instance.Warn($"[{ticket}] Error pretty json: {ex.Message}");

			}
		}

		private void _logDebugInputData(string ticket, string json, string contentType)
		{
			MobileFramework.Engine.Logger.Instance.Debug( $"[{ticket}] Input data: {json}");
			try
			{

				if (string.IsNullOrWhiteSpace(json))
				{
					return;
				}
				// Only bodies declared as application/json, in any letter case, are
				// pretty-printed.
				if (!"application/json".Equals(contentType, StringComparison.InvariantCultureIgnoreCase))
				{
					return;
				}

				var pjson = JToken.Parse(json).ToString(Formatting.Indented);
				MobileFramework.Engine.Logger.Instance.Debug($"[{ticket}] \n{pjson}");
			}
			catch (Exception ex)
			{
				MobileFramework.Engine.Logger.Instance.Warn($"[{ticket}] Error pretty json: {ex.Message}");
			}
		}

		private void _logException(string message, Exception e)
		{
			MobileFramework.Engine.Logger.Instance.Error($"{message}: {e.Message}", e, false);
		}

		/// <summary>
		/// Builds a multi-line error report of the URL, the numeric and named status, and the
		/// message; each extra line appears only when its condition on LastResult holds.
		/// </summary>
		private void _logLastError()
		{
			string message = "Http request complete with error:";
			message += $"\nUrl: {Uri.ToString()}";
			message += $"\nStatus: {(int)LastResult.StatusCode} - {LastResult.StatusCode}";
			message += $"\nMessage: {LastResult.Message}";
			if (!LastResult.IsValid) message += $"\nValid: {LastResult.IsValid}";
			if (!LastResult.IsUnauthorized) message += $"\nUnauthorized: {LastResult.IsUnauthorized}";
			if (LastResult.ErrorType > 0) message += $"\nType: {LastResult.ErrorType}";
			if (LastResult.StackTrace != null && LastResult.StackTrace.Count() > 0 ) message += $"\nStackTrace: {LastResult.StackTrace}";
			message += "\n";
			MobileFramework.Engine.Logger.Instance.Error(message, false);
		}

		/// <summary>
		/// Maps the response to LastResult. A success with a body deserializes TResponse, and a
		/// success with no body gives a valid result without data. A 400 or 401 with a body
		/// deserializes ErrorOutputDTO, and every other case keeps only the status and reason
		/// phrase. Any exception here, such as malformed JSON, is logged and falls back to the
		/// status and reason phrase instead of propagating.
		/// </summary>
		private async Task _responseAnalysis(HttpResponseMessage response, string ticket)
		{
			try
			{
				if (response.IsSuccessStatusCode)
				{
					var content = await response.Content.ReadAsStringAsync();
					if (!string.IsNullOrEmpty(content))
					{
						if ( StaticConfig.IsDebug)
						{
								_logDebugOutputData(ticket,content);
						}

						var payload = JsonConvert.DeserializeObject<TResponse>(content);
						LastResult = new HttpEngineResponse<TResponse>(response.StatusCode, true) { ResponseData = payload };
						return;
					}

					LastResult = new HttpEngineResponse<TResponse>(response.StatusCode, true);


					return;

				}

				// Only these two statuses have their body parsed as an error DTO; a 500, for
				// example, goes straight to the reason phrase.
				if (response.StatusCode == HttpStatusCode.BadRequest ||
					response.StatusCode == HttpStatusCode.Unauthorized)
				{
					var content = await response.Content.ReadAsStringAsync();
					if (!string.IsNullOrEmpty(content))
					{
						if (StaticConfig.IsDebug)
						{
								_logDebugOutputData(ticket,content);
						}

						var payload = JsonConvert.DeserializeObject<ErrorOutputDTO>(content);
						LastResult = new HttpEngineResponse<TResponse>(response.StatusCode, payload);

						return;
					}


					LastResult = new HttpEngineResponse<TResponse>(response.StatusCode, response.ReasonPhrase);
					return;


				}

				LastResult = new HttpEngineResponse<TResponse>(response.StatusCode, response.ReasonPhrase);

			}
			catch (Exception ex)
			{
				_logException("Http parsing response error", ex);
				LastResult = new HttpEngineResponse<TResponse>(response.StatusCode, response.ReasonPhrase);

			}
		}

		/// <summary>
		/// Logout runs only when there is an authenticator, CheckAuthorizedFailed is on, the result
		/// is invalid and unauthorized, and a logout module is registered; the result is then
		/// marked Redirected so the callers skip continueWith.
		/// </summary>
		private bool _checkAuthorizationFailed(HttpEngineResponse<TResponse> lastResult)
		{
			if (Authenticator != null && CheckAuthorizedFailed && !LastResult.IsValid && LastResult.IsUnauthorized)
			{
				var logoutModule = AppEngine.Instance.ModuleMapping.LogoutModule;
				if (logoutModule != null)
				{
					LastResult.Redirected = true;
					logoutModule.DoLogout(true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// False before the first call and while a call is running, since each call clears
		/// LastResult first.
		/// </summary>
		public bool IsResult()
		{
			return LastResult != null;
		}

	}
}
