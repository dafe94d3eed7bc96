/*
 * Sends queries and edits to a remote feature service for persons, capabilities, capability types,
 * incidents, experiences and resource conflicts, each built as a form-encoded POST that carries a
 * token and either a where clause or serialized features. Most public calls build a RestRequest in
 * a Prepare method and pass it to Execute, which blocks, or ExecuteAsync. These send the request,
 * parse error bodies into IRWINResponseException, resubmit with a fresh token after an
 * invalid-token reply, and write log rows through the repository. The edit wrappers then write
 * their own log row and, on failure, record a pending request and either return a failed result,
 * return null or rethrow. The constructor must run first: it sets TLS 1.2 for the process, loads
 * the current environment and adds a referer default header to the shared client when none is
 * there.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Utility;
using System.Net;

namespace TorveLia.IRWIN.Services
{
    /// <summary>
    /// Provides IRWIN Rest Service methods. 
    /// </summary>
    public class IRWINRestService
    {

        /// <summary>
        /// Cap on token-renewal resubmissions per request. Execute and ExecuteAsync resubmit only
        /// while retryCount &lt; 5, so a request gets its first try plus at most five retries.
        /// </summary>
        const int MAXRETRYCOUNT = 5;
        /// <summary>
        /// HttpClient supplied by the caller and possibly shared. The constructor may add a referer
        /// default header to it, and that header then applies to every request sent through this
        /// client, including those from other instances.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// User id written on every log row and pending-request row this service creates.
        /// </summary>
        int currentUserId;
        /// <summary>
        /// Store for log rows and pending requests. When no credentials or environment service is
        /// supplied, the defaults are built on this same instance.
        /// </summary>
        IRWINRepository repository;

        /// <summary>
        /// Supplies the token value put into each request's form content. When the service replies
        /// with an invalid-token error, the current token is invalidated and a new one is read from
        /// here.
        /// </summary>
        ITokenProvider tokenProvider;
        IRWINEnvironmentService environmentService;
        IrwinUrlBuilder urlBuilder;
        IRWINCredentialsService credentialsService;
        /// <summary>
        /// Environment read once in the constructor. Its SystemID is the fallback referer and its
        /// BaseUrl is the target of the status check. PrepareAuthorizationTokenRequest reads a
        /// fresh environment for the credentials but still takes the referer from this cached one.
        /// </summary>
        IRWINEnvironment currentEnvironment;
        /// <summary>
        /// Converts the modified-since date to an epoch value for the experience query.
        /// </summary>
        TimeService timeService;

        /// <summary>
        /// Each optional collaborator falls back to a default built on the same repository, so a
        /// caller can pass just the client, the user id and the token provider. The order of steps
        /// matters: the repository must exist before the default credentials and environment
        /// services are built from it, and currentEnvironment must be loaded before GetIRWINReferer
        /// can fall back to its SystemID.
        /// </summary>
        public IRWINRestService(HttpClient client, int currentUserId, ITokenProvider tokenProvider, IRWINRepository repository = null, IRWINEnvironmentService environmentService = null, IRWINCredentialsService credentialsService = null)
        {
            // Assigning this property replaces the process-wide protocol setting with TLS 1.2 on
            // every construction. It affects every ServicePointManager-based connection in the
            // process, not only this client.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            this.client = client;
            this.currentUserId = currentUserId;
            this.tokenProvider = tokenProvider;

            if (repository != null)
            {
                this.repository = repository;
            }
            else
            {
                this.repository = new IRWINRepository();
            }

            if (credentialsService != null)
            {
                this.credentialsService = credentialsService;
            }
            else
            {
                this.credentialsService = new IRWINCredentialsService(this.repository);
            }

            if (environmentService != null)
            {
                this.environmentService = environmentService;
            }
            else
            {
                this.environmentService = new IRWINEnvironmentService(this.repository);
            }

            // Read only here. A later change of environment in the service is not seen by the
            // referer fallback or by PrepareIRWIN on this instance.
            currentEnvironment = this.environmentService.GetCurrentEnvironment();

            urlBuilder = new IrwinUrlBuilder(this.environmentService);

            timeService = new TimeService();

            // The name is compared in lower case, so an existing "Referer" or "referer" default
            // header is left alone. This keeps a client shared by several instances from receiving
            // the header more than once.
            if (client.DefaultRequestHeaders.Where(h => h.Key.ToLower() == "referer").Count() == 0)
            {
                client.DefaultRequestHeaders.Add("referer", GetIRWINReferer());
            }
        }

        #region Private methods

        /// <summary>
        /// The IRWINReferer app setting wins when it is present; otherwise the current
        /// environment's SystemID is used as text. Execute, ExecuteAsync and
        /// PrepareAuthorizationTokenRequest repeat the same precedence inline, so any change here
        /// has to be made there as well.
        /// </summary>
        private string GetIRWINReferer()
        {
            if (ConfigurationManager.AppSettings["IRWINReferer"] != null)
            {
                return ConfigurationManager.AppSettings["IRWINReferer"];
            }
            else
            {
                return currentEnvironment.SystemID.ToString();
            }
        }

        /// <summary>
        /// Blocking pipeline behind every synchronous call. It sends the request and waits, fails
        /// on a non-success status, reads the body and first parses it as an error envelope. An
        /// invalid-token error is logged and the request is resubmitted recursively with retryCount
        /// + 1. Otherwise the body passes through updateErrorDescription, is deserialized to T and
        /// checked by response type. A success is logged only when logRequest is true. Every
        /// failure is logged and rethrown as IRWINResponseException carrying the new log row id.
        /// </summary>
        private T Execute<T>(RestRequest request, bool logRequest = true, int? idForLog = null, Guid? globalId = null, int retryCount = 0) where T : new()
        {
            Task<HttpResponseMessage> apiTask;
            // Any method other than POST is sent as a GET without a body, so form content reaches
            // the service only on POST.
            if (request.Method == HttpMethod.Post)
            {
                apiTask = client.PostAsync(request.Url, request.GetFormUrlEncodedContent());
            }
            else
            {
                apiTask = client.GetAsync(request.Url);
            }

            // The area and action are resolved before the try, so both catch blocks can log them
            // even when sending fails.
            IrwinUrlBuilder.URLInfo urlInfo = urlBuilder.GetURLInfo(request.Url);
            try
            {
                // Blocks the calling thread. A transport failure comes out of Wait as an
                // AggregateException, which the general catch wraps and logs.
                apiTask.Wait();
                var response = apiTask.Result;

                // The header is added to the received response object. The referer sent with the
                // request comes from the client's default headers set in the constructor.
                if (ConfigurationManager.AppSettings["IRWINReferer"] != null)
                {
                    response.Headers.Add("referer", ConfigurationManager.AppSettings["IRWINReferer"]);
                }
                else
                {
                    response.Headers.Add("referer", currentEnvironment.SystemID.ToString());
                }
                // A non-2xx status throws HttpRequestException here. The general catch turns it
                // into an IRWINResponseException and logs it without a service code.
                response.EnsureSuccessStatusCode();
                // The media type is overwritten only when the reply declares a content type; a
                // reply without one is read as it is.
                if (response.Content?.Headers?.ContentType != null)
                {
                    response.Content.Headers.ContentType.MediaType = "application/json";
                }
                var readTask = response.Content.ReadAsStringAsync();
                readTask.Wait();
                var responseString = readTask.Result;

                // Every body is first read as an error envelope, and a normal success body just
                // leaves error null. An empty body deserializes to null, so the check below throws
                // NullReferenceException, which the general catch wraps and logs.
                var errResponse = JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString);

                if (errResponse.error != null)
                {
                    // Retries only on code 498 with the message "invalid token". Counting from 0,
                    // calls with retryCount 0 through 4 resubmit, so the sixth consecutive
                    // invalid-token reply falls through to the exception below.
                    if (CheckInvalidTokenError(errResponse.error) && retryCount < MAXRETRYCOUNT)
                    {
                        // The rejected attempt is logged with the service's message and code even
                        // when logRequest is false, so each retry leaves its own row.
                        repository.InsertLog(currentUserId, idForLog, globalId, urlInfo.AreaName, urlInfo.ActionType, request.Url, request.FormContent, errResponse.error.message, null, errResponse.error.code);
                        return CreateNewTokenAndResubmitRequest<T>(request, logRequest, idForLog, globalId, retryCount);
                    }
                    // Any other service error becomes an exception. The IRWINResponseException
                    // catch below logs it together with the service's code.
                    throw ParseErrorResponseAndCreateException(errResponse);
                }

                // updateErrorDescription rebuilds add and update result bodies so that every
                // failed entry's error holds a description list. Any other body passes through
                // unchanged.
                var responseObject = JsonConvert.DeserializeObject<T>(updateErrorDescription(responseString));

                // T is a type parameter, so the checks test it with typeof and cast through
                // object. Types not named here, such as tokens and query results, are returned
                // without any extra check.
                if (typeof(T) == typeof(IRWINUpdateResponse))
                {
                    IRWINUpdateResponse updateResponse = (IRWINUpdateResponse)(object)responseObject;
                    // A body without updateResults is treated as an error body and parsed again as
                    // an error envelope to build the exception.
                    if (updateResponse.updateResults == null)
                    {
                        throw ParseErrorResponseAndCreateException(JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString));
                    }
                    else
                    {
                        // Only the first result is checked. For example, results [ok, failed] pass
                        // while [failed, ok] throw. A failed first entry with an error throws with
                        // the service's code and JSON description message; without an error it
                        // throws a generic message.
                        if (updateResponse.updateResults != null && updateResponse.updateResults.Count > 0 && !updateResponse.updateResults[0].success)
                        {
                            if (updateResponse.updateResults[0].error != null)
                            {
                                IRWINErrorResponse errResponseResult = new IRWINErrorResponse();
                                errResponseResult.error = updateResponse.updateResults[0].error;
                                throw ParseErrorResponseAndCreateException(errResponseResult);
                            }
                            throw new IRWINResponseException("The integration update operation was not successful.");
                        }
                    }
                }
                else if (typeof(T) == typeof(IRWINAddResponse))
                {
                    IRWINAddResponse addResponse = (IRWINAddResponse)(object)responseObject;
                    if (addResponse.addResults == null)
                    {
                        throw ParseErrorResponseAndCreateException(JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString));
                    }
                    else
                    {
                        // The add check applies only when exactly one result comes back. With two
                        // or more results the method returns them as reported, and any failed
                        // entries stay in the list.
                        if (addResponse.addResults != null && addResponse.addResults.Count == 1 && !addResponse.addResults[0].success)
                        {
                            if (addResponse.addResults[0].error != null)
                            {
                                IRWINErrorResponse errResponseResult = new IRWINErrorResponse();
                                errResponseResult.error = addResponse.addResults[0].error;
                                throw ParseErrorResponseAndCreateException(errResponseResult);
                            }
                            throw new IRWINResponseException("The integration add operation was not successful.");
                        }
                    }
                }
                else if (typeof(T) == typeof(IRWINDeleteResponse))
                {
                    IRWINDeleteResponse deleteResponse = (IRWINDeleteResponse)(object)responseObject;
                    if (deleteResponse.deleteResults == null)
                    {
                        throw ParseErrorResponseAndCreateException(JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString));
                    }
                    else
                    {
                        // A delete failure carries only a generic message; the result's own error
                        // is not read.
                        if (deleteResponse.deleteResults != null && deleteResponse.deleteResults.Count > 0 && !deleteResponse.deleteResults[0].success)
                        {
                            throw new IRWINResponseException("The integration delete operation was not successful.");
                        }
                    }
                }
                else if (typeof(T) == typeof(IRWINSuccessResponse))
                {
                    IRWINSuccessResponse successResponse = (IRWINSuccessResponse)(object)responseObject;
                    if (successResponse == null)
                    {
                        throw ParseErrorResponseAndCreateException(JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString));
                    }
                    else
                    {
                        // success is a plain bool, so a body that leaves it out reads as false and
                        // is reported as a failed operation.
                        if (successResponse != null && !successResponse.success)
                        {
                            throw new IRWINResponseException("The integration operation was not successful.");
                        }
                    }

                }

                // Successes are logged only when the caller asks. The person and qualification
                // wrappers pass false and write their own row with a specific area and action.
                if (logRequest)
                {
                    int logId = repository.InsertLog(currentUserId, idForLog, globalId, urlInfo.AreaName, urlInfo.ActionType, request.Url, request.FormContent);
                }

                return responseObject;
            }
            catch (IRWINResponseException ex)
            {
                // Exceptions thrown inside the try are logged with their message, stack trace and
                // service code. The row id is attached to the exception so callers can link a
                // pending request to it.
                ex.LogId = repository.InsertLog(currentUserId, idForLog, globalId, urlInfo.AreaName, urlInfo.ActionType, request.Url, request.FormContent, ex.Message, ex.StackTrace, ex.Code);
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure, such as transport, status, JSON or a null reference, is
                // wrapped with the original as its inner exception and logged without a code.
                IRWINResponseException responseEx = new IRWINResponseException(ex.Message, ex);
                responseEx.LogId = repository.InsertLog(currentUserId, idForLog, globalId, urlInfo.AreaName, urlInfo.ActionType, request.Url, request.FormContent, ex.Message, ex.StackTrace);
                throw responseEx;
            }
        }

        /// <summary>
        /// Both parts must match: code 498 and the message "invalid token" in any letter case. For
        /// example, code 498 with the message "Token expired" is not retried.
        /// </summary>
        private bool CheckInvalidTokenError(IRWINError error)
        {
            return (error.code == 498 && error.message.ToLower() == "invalid token");
        }

        /// <summary>
        /// Invalidates the current token, asks the provider for a token, replaces the "token" entry
        /// in the request's form content and calls the blocking Execute with retryCount + 1. The
        /// request object is changed in place, so after this it holds the new token. ExecuteAsync
        /// also calls this method, so its retries run synchronously.
        /// </summary>
        private T CreateNewTokenAndResubmitRequest<T>(RestRequest request, bool logRequest, int? idForLog, Guid? globalId, int retryCount) where T : new()
        {
            this.tokenProvider.InvalidateCurrentToken();
            var token = this.tokenProvider.GetToken();
            // Removes the first "token" entry. When there is none, FirstOrDefault returns a pair
            // with null key and value, Remove matches nothing, and the new token is simply added.
            request.FormContent.Remove(request.FormContent.Where(f => f.Key == "token").FirstOrDefault());
            request.FormContent.Add(new KeyValuePair<string, string>("token", token.Token));
            return Execute<T>(request, logRequest, idForLog, globalId, retryCount + 1);
        }

        /// <summary>
        /// Awaiting version of Execute with the same envelope check, retry rule and logging. It
        /// differs in these ways: the status is checked before the header is added; the body is
        /// deserialized without updateErrorDescription; update and add failures always throw a
        /// generic message; the add check applies to any non-empty list; and the update and add
        /// null checks test the whole object rather than its result list.
        /// </summary>
        private async Task<T> ExecuteAsync<T>(RestRequest request, bool logRequest = true, int? idForLog = null, Guid? globalId = null, int retryCount = 0) where T : new()
        {
            // Resolved before the try so both catch blocks can record the area and action.
            IrwinUrlBuilder.URLInfo urlInfo = urlBuilder.GetURLInfo(request.Url);
            try
            {
                HttpResponseMessage response;
                if (request.Method == HttpMethod.Post)
                {
                    response = await client.PostAsync(request.Url, request.GetFormUrlEncodedContent());
                }
                else
                {
                    response = await client.GetAsync(request.Url);
                }
                // Throws HttpRequestException for a non-2xx status before the body is read; the
                // general catch wraps and logs it.
                response.EnsureSuccessStatusCode();
                if (ConfigurationManager.AppSettings["IRWINReferer"] != null)
                {
                    response.Headers.Add("referer", ConfigurationManager.AppSettings["IRWINReferer"]);
                }
                else
                {
                    response.Headers.Add("referer", currentEnvironment.SystemID.ToString());
                }
                if (response.Content?.Headers?.ContentType != null)
                {
                    response.Content.Headers.ContentType.MediaType = "application/json";
                }
                // Read without blocking. An empty body makes the envelope below null, and
                // accessing its error throws into the general catch.
                var responseString = await response.Content.ReadAsStringAsync();
                // Check for rwin error
                var errResponse = JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString);

                if (errResponse.error != null)
                {
                    if (CheckInvalidTokenError(errResponse.error) && retryCount < MAXRETRYCOUNT)
                    {
                        repository.InsertLog(currentUserId, idForLog, globalId, urlInfo.AreaName, urlInfo.ActionType, request.Url, request.FormContent, errResponse.error.message, null, errResponse.error.code);
                        // The retry goes through the synchronous CreateNewTokenAndResubmitRequest,
                        // so this method blocks until the resubmitted request finishes.
                        return CreateNewTokenAndResubmitRequest<T>(request, logRequest, idForLog, globalId, retryCount);
                    }
                    throw ParseErrorResponseAndCreateException(errResponse);
                }

                // Deserialized straight from the raw body. Errors inside add or update results
                // reach the typed model in the shape the service sent them.
                var responseObject = JsonConvert.DeserializeObject<T>(responseString);
                if (typeof(T) == typeof(IRWINUpdateResponse))
                {
                    IRWINUpdateResponse updateResponse = (IRWINUpdateResponse)(object)responseObject;
                    if (updateResponse == null)
                    {
                        throw ParseErrorResponseAndCreateException(JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString));
                    }
                    else
                    {
                        // Same first-entry rule as Execute, but the message is always generic,
                        // even when the failed result includes an error.
                        if (updateResponse.updateResults != null && updateResponse.updateResults.Count > 0 && !updateResponse.updateResults[0].success)
                        {
                            throw new IRWINResponseException("The integration update operation was not successful.");
                        }
                    }
                }
                else if (typeof(T) == typeof(IRWINAddResponse))
                {
                    IRWINAddResponse addResponse = (IRWINAddResponse)(object)responseObject;
                    if (addResponse == null)
                    {
                        throw ParseErrorResponseAndCreateException(JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString));
                    }
                    else
                    {
                        // Here any non-empty list is checked, whereas Execute checks only a
                        // single-entry list.
                        if (addResponse.addResults != null && addResponse.addResults.Count > 0 && !addResponse.addResults[0].success)
                        {
                            throw new IRWINResponseException("The integration add operation was not successful.");
                        }
                    }
                }
                else if (typeof(T) == typeof(IRWINDeleteResponse))
                {
                    IRWINDeleteResponse deleteResponse = (IRWINDeleteResponse)(object)responseObject;
                    // A body without deleteResults is parsed again as an error envelope, as in
                    // Execute.
                    if (deleteResponse.deleteResults == null)
                    {
                        throw ParseErrorResponseAndCreateException(JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString));
                    }
                    else
                    {
                        if (deleteResponse.deleteResults != null && deleteResponse.deleteResults.Count > 0 && !deleteResponse.deleteResults[0].success)
                        {
                            throw new IRWINResponseException("The integration delete operation was not successful.");
                        }
                    }
                }
                else if (typeof(T) == typeof(IRWINSuccessResponse))
                {
                    IRWINSuccessResponse successResponse = (IRWINSuccessResponse)(object)responseObject;
                    if (successResponse == null)
                    {
                        throw ParseErrorResponseAndCreateException(JsonConvert.DeserializeObject<IRWINErrorResponse>(responseString));
                    }
                    else
                    {
                        // A missing success flag reads as false and fails the call.
                        if (successResponse != null && !successResponse.success)
                        {
                            throw new IRWINResponseException("The integration operation was not successful.");
                        }
                    }

                }

                // The success row is written only when the caller asks for it.
                if (logRequest)
                {
                    repository.InsertLog(currentUserId, idForLog, globalId, urlInfo.AreaName, urlInfo.ActionType, request.Url, request.FormContent);
                }

                return responseObject;
            }
            catch (IRWINResponseException ex)
            {
                // The row id is attached to the exception before it is rethrown, so callers can
                // pass it to InsertPendingRequest.
                ex.LogId = repository.InsertLog(currentUserId, idForLog, globalId, urlInfo.AreaName, urlInfo.ActionType, request.Url, request.FormContent, ex.Message, ex.StackTrace, ex.Code);
                throw ex;
            }
            catch (Exception ex)
            {
                // Non-service failures are wrapped with the original as inner exception and logged
                // without a code.
                IRWINResponseException responseEx = new IRWINResponseException(ex.Message, ex);
                responseEx.LogId = repository.InsertLog(currentUserId, idForLog, globalId, urlInfo.AreaName, urlInfo.ActionType, request.Url, request.FormContent, ex.Message, ex.StackTrace);
                throw responseEx;
            }
        }

        /// <summary>
        /// Turns one dynamic error object into an IRWINError whose description is always a list and
        /// whose message is that list serialized as JSON. A string description becomes a single
        /// entry that uses the error's own code. An array is copied entry by entry, and
        /// UniqueValidator entries with a positive conflictObjectId also get the conflicting
        /// record's GUID read from their text. Example: code 400 with description "bad value" gives
        /// a message holding a one-entry JSON array with code 400 and that text.
        /// </summary>
        private IRWINError GetIRWINErrorDescription(dynamic responseError)
        {
            // Checks the JSON token type of description to choose between the string path and the
            // array path.
            bool plainDescription = ((Newtonsoft.Json.Linq.JToken)responseError.description).Type == Newtonsoft.Json.Linq.JTokenType.String;
            // A plain-string description does not fit the description list, so such an error is read without it.
            IRWINError iRWINError = plainDescription ? new IRWINError { code = responseError.code, message = responseError.message } : JsonConvert.DeserializeObject<IRWINError>(JsonConvert.SerializeObject(responseError));
            // The plain-string error was created without a description, so a one-entry list is
            // built here by hand, reusing the top-level code.
            if (plainDescription)
            {
                IRWINErrorDescription iRWINErrorDescription = new IRWINErrorDescription();

                iRWINErrorDescription.code = responseError.code;
                iRWINErrorDescription.description = responseError.description;

                iRWINError.description = new List<IRWINErrorDescription> { iRWINErrorDescription };
            }
            else
            {
                List<IRWINErrorDescription> iRWINErrorDescriptions = new List<IRWINErrorDescription>();
                // Each array entry is serialized back to JSON and deserialized into the typed
                // description, so only the fields the model declares are kept.
                foreach (var item in responseError.description)
                {
                    IRWINErrorDescription iRWINErrorDescription = JsonConvert.DeserializeObject<IRWINErrorDescription>(JsonConvert.SerializeObject(item));
                    // The GUID is extracted only for UniqueValidator entries with a positive
                    // conflictObjectId. All other entries are kept as they were parsed.
                    if (iRWINErrorDescription.conflictObjectId > 0 && iRWINErrorDescription.rule == "UniqueValidator")
                    {
                        string desc = item.description;
                        // The marker "(conflicts with IrwinRID '{" is 27 characters long. For text
                        // containing it at index i, the GUID is the 36 characters starting at i +
                        // 27, that is, the hyphenated GUID inside the braces.
                        string key = "(conflicts with IrwinRID '{";
                        int i = desc.IndexOf(key);
                        // IndexOf returns -1 when the marker is missing, and a marker at index 0
                        // is also skipped by this test. In both cases the entry is kept without
                        // conflictGlobalID.
                        if (i > 0)
                        {
                            int keyEnd = desc.IndexOf("}')", i + 1);
                            // Takes exactly 36 characters. Fewer remaining characters make
                            // Substring throw ArgumentOutOfRangeException, and text that is not a
                            // GUID makes the constructor throw FormatException; both reach
                            // Execute's general catch.
                            iRWINErrorDescription.conflictGlobalID = new Guid(desc.Substring(i + key.Length, 36));
                        }
                    }
                    iRWINErrorDescriptions.Add(iRWINErrorDescription);
                }
                iRWINError.description = iRWINErrorDescriptions;
            }

            // The message is replaced by the JSON of the description list, so an exception built
            // from this error shows that JSON as its text.
            iRWINError.message = JsonConvert.SerializeObject(iRWINError.description);

            return iRWINError;
        }

        /// <summary>
        /// Prepares a raw success-path body for Execute. A body with addResults is checked first;
        /// otherwise one with updateResults. Each entry is copied into the typed result, and an
        /// entry not reporting success true that has an error gets that error normalized. The
        /// rebuilt response is serialized again. Because it goes through IRWINAddResponse or
        /// IRWINUpdateResponse, any top-level field those models lack is dropped. Any other body is
        /// returned unchanged.
        /// </summary>
        private string updateErrorDescription(string resultString)
        {
            string result = resultString;

            // Parsed without a type, so the member tests below can check for addResults and
            // updateResults against null.
            dynamic response = JsonConvert.DeserializeObject(resultString);


            if (response.addResults != null)
            {
                var respObj = response.addResults;
                var r = new IRWINAddResponse();
                var addResults = new List<IRWINAddResult>();

                foreach (var t in respObj)
                {
                    IRWINAddResult addResultsObj = JsonConvert.DeserializeObject<IRWINAddResult>(JsonConvert.SerializeObject(t));
                    // Any value of success other than true counts as a failure and causes the
                    // error to be normalized.
                    if (addResultsObj.success != true)
                    {
                        if (t.error != null)
                        {
                            addResultsObj.error = GetIRWINErrorDescription(t.error);
                        }
                    }
                    addResults.Add(addResultsObj);
                }
                r.addResults = addResults;

                // The rebuilt add response replaces the body that Execute deserializes.
                result = JsonConvert.SerializeObject(r);
            }
            else
            {
                // Checked only when addResults is absent, so a body carrying both arrays is
                // rebuilt from addResults alone.
                if (response.updateResults != null)
                {
                    var respObj = response.updateResults;
                    var r = new IRWINUpdateResponse();
                    var updateResults = new List<IRWINUpdateResult>();

                    foreach (var t in respObj)
                    {
                        IRWINUpdateResult updateResultsObj = JsonConvert.DeserializeObject<IRWINUpdateResult>(JsonConvert.SerializeObject(t));

                        if (updateResultsObj.success != true)
                        {
                            if (t.error != null)
                            {
                                updateResultsObj.error = GetIRWINErrorDescription(t.error);
                            }
                        }
                        updateResults.Add(updateResultsObj);
                    }
                    r.updateResults = updateResults;
                    result = JsonConvert.SerializeObject(r);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the exception but does not throw it; every caller throws the returned value. The
        /// service's message and code are used when there is a message. Otherwise a fixed
        /// update-failure text is used with the code, for every operation type.
        /// </summary>
        private IRWINResponseException ParseErrorResponseAndCreateException(IRWINErrorResponse errorResponse)
        {
            if (errorResponse.error != null && errorResponse.error.message != null)
            {
                return new IRWINResponseException(errorResponse.error.message, errorResponse.error.code);
            }

            return new IRWINResponseException("The integration update operation was not successful.", errorResponse.error.code);

        }

        #endregion

        #region Token

        /// <summary>
        /// Builds the token request. Credentials come from the environment freshly read from the
        /// service, and their decrypted username and password are sent as form fields.
        /// client=referer is sent together with the referer value, using the same precedence as the
        /// client header. IRWINTokenExpiration is passed on as written when it is set; when it is
        /// not, no expiration field is sent. No token field is included.
        /// </summary>
        private RestRequest PrepareAuthorizationTokenRequest()
        {
            var environment = environmentService.GetCurrentEnvironment();
            var credentials = credentialsService.GetCredentials(environment);

            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("username", credentials.DecryptedUsername),
                new KeyValuePair<string, string>("password", credentials.DecryptedPassword)
            };

            // Both branches add the same client entry; only the source of the referer value
            // differs.
            if (ConfigurationManager.AppSettings["IRWINReferer"] != null)
            {
                formContent.Add(new KeyValuePair<string, string>("client", "referer"));
                formContent.Add(new KeyValuePair<string, string>("referer", ConfigurationManager.AppSettings["IRWINReferer"]));
            }
            else
            {
                formContent.Add(new KeyValuePair<string, string>("client", "referer"));
                formContent.Add(new KeyValuePair<string, string>("referer", currentEnvironment.SystemID.ToString()));
            }

            // Without this setting the request carries no expiration field.
            if (ConfigurationManager.AppSettings["IRWINTokenExpiration"] != null)
            {
                formContent.Add(new KeyValuePair<string, string>("expiration", ConfigurationManager.AppSettings["IRWINTokenExpiration"]));
            }

            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Token, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// logRequest is false, so a successful token fetch writes no log row. A failure is still
        /// logged by Execute's catch blocks. IRWINToken gets no type-specific check.
        /// </summary>
        public IRWINToken GetAuthorizationToken()
        {
            var request = PrepareAuthorizationTokenRequest();
            var response = Execute<IRWINToken>(request, false);
            return response;
        }

        public async Task<IRWINToken> GetAuthorizationTokenAsync()
        {
            var request = PrepareAuthorizationTokenRequest();
            // Async form of the token fetch, with the same logging rule.
            var response = await ExecuteAsync<IRWINToken>(request, false);
            return response;
        }

        #endregion


        #region Experience

        public async Task<IRWINExperiences> GetExperiencesAsync()
        {
            // Uses the default arguments, so a successful query writes a log row.
            var request = PrepareExperiencesRequest();
            var response = await ExecuteAsync<IRWINExperiences>(request);
            return response;
        }

        public IRWINExperiences GetExperiences()
        {
            var request = PrepareExperiencesRequest();
            var response = Execute<IRWINExperiences>(request);
            return response;
        }

        /// <summary>
        /// The where clause 1=1 matches every experience record, and all fields plus geometry are
        /// requested.
        /// </summary>
        private RestRequest PrepareExperiencesRequest()
        {
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "1=1"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Experience, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// Get a list of experiences from PI web service API.
        /// This method is asynchronous.
        /// </summary>
        public async Task<IRWINExperiences> GetLatestExperiencesForPersonAsync(List<Guid> capabilityGuids, DateTime? lastModifiedDateTime)
        {
            // Awaits the same request that GetLatestExperiencesForPerson builds.
            var request = PrepareLatestExperiencesForPersonRequest(capabilityGuids, lastModifiedDateTime);
            var response = await ExecuteAsync<IRWINExperiences>(request);
            return response;
        }

        /// <summary>
        /// Get experiences from PI web service API.
        /// This method is synchronous.
        /// </summary>
        public IRWINExperiences GetLatestExperiencesForPerson(List<Guid> capabilityGuids, DateTime? lastModifiedDateTime)
        {
            var request = PrepareLatestExperiencesForPersonRequest(capabilityGuids, lastModifiedDateTime);
            var response = Execute<IRWINExperiences>(request);
            return response;
        }

        /// <summary>
        /// Example: GUIDs a and b give "(IrwinCID='a'OR IrwinCID='b')", because the separator is
        /// "OR " with no space before it. An empty list gives "()", and a null list throws in
        /// ConvertAll. With a date, " AND ModifiedOnDateTime &gt;= &lt;epoch&gt;" is appended. "
        /// AND ExperienceToDate IS NOT NULL AND IsValid = 1" is always appended last.
        /// </summary>
        private RestRequest PrepareLatestExperiencesForPersonRequest(List<Guid> capabilityGuids, DateTime? lastModifiedDateTime)
        {
            List<string> ctids = capabilityGuids.ConvertAll(g => "IrwinCID='" + g.ToString() + "'");
            string ctidClause = "(" + string.Join("OR ", ctids) + ")";
            string whereClause = ctidClause;
            if (lastModifiedDateTime.HasValue)
            {
                // The epoch value and its unit come from TimeService; the number is written into
                // the clause as text.
                whereClause += " AND ModifiedOnDateTime >= " + timeService.ConvertDateTimeToEpoch(lastModifiedDateTime.Value).ToString();
            }
            whereClause += " AND ExperienceToDate IS NOT NULL AND IsValid = 1";
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", whereClause),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Experience, IRWINAction.Query), formContent);
            return request;
        }
        #endregion

        #region Incidents

        /// <summary>
        /// Gets IRWIN incident
        /// </summary>
        /// <returns></returns>
        public async Task<IRWINIncidents> GetIncidentAsync(Guid incidentId)
        {
            var request = PrepareIncidentsRequest(incidentId);
            // Returns the whole feature set; unlike the synchronous overload it does not pick the
            // first feature.
            var response = await ExecuteAsync<IRWINIncidents>(request);
            return response;
        }

        /// <summary>
        /// Gets IRWIN incident
        /// </summary>
        /// <returns></returns>
        public IRWINIncident GetIncident(Guid incidentId)
        {
            // Returns the first feature's attributes, or null when the service returns no
            // features. Any other matches are ignored.
            var request = PrepareIncidentsRequest(incidentId);
            var response = Execute<IRWINIncidents>(request);
            if (response.features != null && response.features.Length > 0)
            {
                return response.features[0].attributes;
            }
            return null;
        }

        private RestRequest PrepareIncidentsRequest(Guid incidentId)
        {
            // Guid.ToString gives the hyphenated form, which is quoted into the where clause.
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "IrwinID = '" + incidentId.ToString() + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Incidents, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// Gets incidents by incident number
        /// </summary>
        /// <returns></returns>
        public IRWINIncident GetIncident(string incidentNumber)
        {
            // Returns the first matching feature's attributes, or null when nothing matches.
            var request = PrepareIncidentNumberRequest(incidentNumber);
            var response = Execute<IRWINIncidents>(request);
            if (response.features != null && response.features.Length > 0)
            {
                return response.features[0].attributes;
            }
            return null;
        }

        private RestRequest PrepareIncidentNumberRequest(string incidentNumber)
        {
            // Single quotes in the number are doubled before it is quoted, so AB'12 becomes
            // 'AB''12'. A null number gives UniqueFireIdentifier='' because ?. yields null and
            // concatenation treats null as empty.
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "UniqueFireIdentifier='" + incidentNumber?.Replace("'", "''") + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Incidents, IRWINAction.Query), formContent);
            return request;
        }

        #endregion

        #region Persons

        /// <summary>
        /// Add HF Person to database & irwin
        /// </summary>
        /// <returns></returns>
        public IRWINAddResponse AddHFPersonResource(List<AddResourceFeature> personFeatures, int personId)
        {
            // Clears any pending Add for this person before trying. On success it writes its own
            // Person/add row and stores that row's id on the first add result. On an
            // IRWINResponseException it records a new pending Add linked to the failure row and
            // returns a one-entry failed result instead of throwing. An empty addResults list
            // makes the index throw ArgumentOutOfRangeException, which this catch does not handle.
            repository.DeletePendingRequest("Add", personId);

            var request = PrepareAddPersonResourceRequest(personFeatures);
            try
            {
                // logRequest is false so the only success row is the one written below. idForLog
                // still tags any failure row Execute writes.
                var response = Execute<IRWINAddResponse>(request, logRequest: false, idForLog: personId);

                Guid? recordId = null;
                // No record GUID is known at this point, so the GUID column is left null.
                int logId = repository.InsertLog(currentUserId, personId, recordId, "Person", "add", request.Url, request.FormContent);
                response.addResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                // The pending Add refers to the failure row that Execute wrote, through the log id
                // carried by the exception.
                repository.InsertPendingRequest(currentUserId, "Add", "Persons", personId, logId: ex.LogId);
                IRWINAddResponse response = new IRWINAddResponse();
                response.addResults = new List<IRWINAddResult>();
                IRWINAddResult result = new IRWINAddResult();
                result.LogId = ex.LogId;
                result.success = false;
                response.addResults.Add(result);
                return response;
            }
        }

        /// <summary>
        /// Update HF Person in database & irwin
        /// </summary>
        /// <returns></returns>
        public IRWINUpdateResponse UpdateHFPersonResource(List<ResourceFeature> personFeatures, int personId)
        {
            // Unlike AddHFPersonResource, it does not clear an earlier pending Update first. On
            // failure it records a pending Update and returns a one-entry failed result carrying
            // the failure row id.
            var request = PrepareUpdatePersonResourceRequest(personFeatures);

            try
            {
                var response = Execute<IRWINUpdateResponse>(request, false, personId);

                Guid? recordId = null;
                // This success row uses area "Persons" and action "Update", while the add path
                // uses "Person" and "add".
                int logId = repository.InsertLog(currentUserId, personId, recordId, "Persons", "Update", request.Url, request.FormContent);
                response.updateResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Update", "Persons", personId, logId: ex.LogId);
                IRWINUpdateResponse response = new IRWINUpdateResponse();
                response.updateResults = new List<IRWINUpdateResult>();
                IRWINUpdateResult result = new IRWINUpdateResult();
                result.LogId = ex.LogId;
                result.success = false;
                response.updateResults.Add(result);
                return response;
            }
        }

        /// <summary>
        /// Delete person from irwin
        /// </summary>
        /// <returns></returns>
        public IRWINUpdateResponse DeleteHFPersonResource(List<ValidateResourceFeature> personFeatures, int personId)
        {
            // Sends the features through the validate request, which targets the Persons Update
            // endpoint, so this delete is an update of the person record. On failure a pending
            // Delete is recorded and a one-entry failed result is returned.
            var request = PrepareValidatePersonResourceRequest(personFeatures);

            try
            {
                var response = Execute<IRWINUpdateResponse>(request, false, personId);

                Guid? recordId = null;
                int logId = repository.InsertLog(currentUserId, personId, recordId, "Persons", "Delete", request.Url, request.FormContent);
                response.updateResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Delete", "Persons", personId, logId: ex.LogId);
                IRWINUpdateResponse response = new IRWINUpdateResponse();
                response.updateResults = new List<IRWINUpdateResult>();
                IRWINUpdateResult result = new IRWINUpdateResult();
                result.LogId = ex.LogId;
                result.success = false;
                response.updateResults.Add(result);
                return response;
            }
        }

        /// <summary>
        /// Add HF Qualification to database and irwin
        /// </summary>
        /// <returns></returns>
        public IRWINAddResponse AddHFQualification(IRWINUpdateResourceCapability resourceCapability, int qualId)
        {
            // Pending rows for qualifications are keyed by qualification id with no person id.
            // Clears any pending Add first, then returns a failed result instead of throwing.
            repository.DeletePendingRequest("Add", null, qualId);

            // The capability is turned into add features and sent to the Capabilities Add
            // endpoint.
            var request = PrepareUpdatePersonQualificationRequest(resourceCapability, IRWINAction.Add);
            try
            {
                var response = Execute<IRWINAddResponse>(request, false, qualId);

                Guid? recordId = null;
                // Logged under area "Qualification", while the pending row below uses module
                // "Qualifications".
                int logId = repository.InsertLog(currentUserId, qualId, recordId, "Qualification", "add", request.Url, request.FormContent);
                response.addResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Add", "Qualifications", logId: ex.LogId, qualificationId: qualId);
                IRWINAddResponse response = new IRWINAddResponse();
                response.addResults = new List<IRWINAddResult>();
                IRWINAddResult result = new IRWINAddResult();
                result.LogId = ex.LogId;
                result.success = false;
                response.addResults.Add(result);
                return response;
            }
        }

        /// <summary>
        /// Update HF Qualification in database and irwin
        /// </summary>
        /// <returns></returns>
        public IRWINUpdateResponse UpdateHFQualification(IRWINUpdateResourceCapability resourceCapability, int qualId)
        {
            // Sends edit features to the Capabilities Update endpoint. It does not clear an
            // earlier pending Update first.
            var request = PrepareUpdatePersonQualificationRequest(resourceCapability, IRWINAction.Update);
            try
            {
                var response = Execute<IRWINUpdateResponse>(request, false, qualId);
                Guid? recordId = null;
                int logId = repository.InsertLog(currentUserId, qualId, recordId, "Qualification", "Update", request.Url, request.FormContent);
                response.updateResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Update", "Qualifications", logId: ex.LogId, qualificationId: qualId);
                IRWINUpdateResponse response = new IRWINUpdateResponse();
                response.updateResults = new List<IRWINUpdateResult>();
                IRWINUpdateResult result = new IRWINUpdateResult();
                result.LogId = ex.LogId;
                result.success = false;
                response.updateResults.Add(result);
                return response;
            }
        }

        /// <summary>
        /// Delete HF Qualification to database and irwin
        /// </summary>
        /// <returns></returns>
        public IRWINUpdateResponse DeleteHFQualification(IRWINUpdateResourceCapability resourceCapability, int qualId)
        {
            // Passes Delete, which PrepareUpdatePersonQualificationRequest turns into delete
            // features posted to the Update endpoint.
            var request = PrepareUpdatePersonQualificationRequest(resourceCapability, IRWINAction.Delete);
            try
            {
                var response = Execute<IRWINUpdateResponse>(request, false, qualId);

                Guid? recordId = null;
                int logId = repository.InsertLog(currentUserId, qualId, recordId, "Qualifications", "Delete", request.Url, request.FormContent);
                response.updateResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Delete", "Qualifications", logId: ex.LogId, qualificationId: qualId);
                IRWINUpdateResponse response = new IRWINUpdateResponse();
                response.updateResults = new List<IRWINUpdateResult>();
                IRWINUpdateResult result = new IRWINUpdateResult();
                result.LogId = ex.LogId;
                result.success = false;
                response.updateResults.Add(result);
                return response;
            }
        }

        /// <summary>
        /// Get a resource from PI web service API.
        /// This method is asynchronous.
        /// </summary>
        public async Task<IRWINResources> GetResourceAsync(Guid resourceId)
        {
            var request = PrepareResourceRequest(resourceId);
            // The resource GUID is passed as the log GUID, so the success or failure row can be
            // found by resource.
            var response = await ExecuteAsync<IRWINResources>(request, true, null, resourceId);
            return response;
        }

        /// <summary>
        /// Get a resources conflicts from PI web service API.
        /// This method is synchronous.
        /// </summary>
        public IRWINResourceConflicts GetResourceConflicts(Guid resourceId)
        {
            var request = PrepareResourceConflictsRequest(resourceId);
            // Logs under the resource GUID; the conflicts are returned as the service sent them.
            var response = Execute<IRWINResourceConflicts>(request, true, null, resourceId);
            return response;
        }

        /// <summary>
        /// Matches conflict rows whose child resource is the given GUID.
        /// </summary>
        private RestRequest PrepareResourceConflictsRequest(Guid resourceId)
        {
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "ChildIrwinRID = '" + resourceId.ToString() + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.ResourceConflicts, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// Get a resource capabilities from PI web service API.
        /// This method is synchronous.
        /// </summary>
        public IRWINResourceCapabilities GetResourceCapabilities(Guid resourceId)
        {
            var request = PrepareResourceCapabilitiesRequest(resourceId);
            // Returns every capability of the resource, unlike GetResourceCapability, which
            // returns only the first match.
            var response = Execute<IRWINResourceCapabilities>(request, true, null, resourceId);
            return response;
        }

        /// <summary>
        /// Queries the Capabilities area by resource GUID.
        /// </summary>
        private RestRequest PrepareResourceCapabilitiesRequest(Guid resourceId)
        {
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "IrwinRID = '" + resourceId.ToString() + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// Get resource by irwin id  
        /// </summary>
        /// <returns></returns>
        public IRWINUpdateResource GetResource(Guid resourceId)
        {
            var request = PrepareResourceRequest(resourceId);
            // Returns the first feature's attributes, or null when the service finds none.
            var response = Execute<IRWINResources>(request, true, null, resourceId);
            if (response.features != null && response.features.Length > 0)
            {
                return response.features[0].attributes;
            }
            return null;
        }

        /// <summary>
        /// Queries the Persons area by resource GUID. GetResource and GetResourceAsync both use it.
        /// </summary>
        private RestRequest PrepareResourceRequest(Guid irwinrid)
        {
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "IrwinRID = '" + irwinrid.ToString() + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// Add persons to Irwin
        /// </summary>
        /// <returns></returns>
        public IRWINAddResponse AddPersonResources(List<AddResourceFeature> personFeatures)
        {
            // Batch add with no person id. On success the row id is stored on the first result. On
            // failure a second row is written with ex.ToString() as its message, in addition to
            // the row Execute already wrote, and a failed result is returned without a pending
            // request.
            var request = PrepareAddPersonResourceRequest(personFeatures);
            try
            {
                var response = Execute<IRWINAddResponse>(request, false);

                int logId = repository.InsertLog(currentUserId, default(int?), null, "HangFire Persons", "add", request.Url, request.FormContent);
                response.addResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                int logId = repository.InsertLog(currentUserId, default(int?), null, "HangFire Persons", "add", request.Url, request.FormContent, ex.ToString());
                IRWINAddResponse response = new IRWINAddResponse();
                response.addResults = new List<IRWINAddResult> { new IRWINAddResult { success = false } };
                response.addResults[0].LogId = logId;
                return response;
            }
        }

        /// <summary>
        /// Add person to Irwin
        /// </summary>
        /// <returns></returns>
        public IRWINAddResponse AddPersonResource(List<AddResourceFeature> personFeatures, int personId)
        {
            // Clears any pending Add for the person, then rethrows on failure after recording a
            // new pending Add. The request is built inside the try, so an exception from the token
            // provider is not an IRWINResponseException and passes through without a pending row.
            repository.DeletePendingRequest("Add", personId);
            try
            {
                var request = PrepareAddPersonResourceRequest(personFeatures);
                var response = Execute<IRWINAddResponse>(request, false, personId);

                Guid? recordId = null;
                int logId = repository.InsertLog(currentUserId, personId, recordId, "Person", "add", request.Url, request.FormContent);
                // The success row id is not attached to the returned response here.
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Add", "Persons", personId, logId: ex.LogId);
                throw ex;
            }
        }

        /// <summary>
        /// Update person in Irwin
        /// </summary>
        /// <returns></returns>
        public IRWINUpdateResponse UpdatePersonResource(List<ResourceFeature> personFeatures, int personId)
        {
            // Clears any pending Update first. On failure it records a new pending Update and
            // returns null, so callers must handle a null response.
            repository.DeletePendingRequest("Update", personId);

            try
            {
                var request = PrepareUpdatePersonResourceRequest(personFeatures);
                var response = Execute<IRWINUpdateResponse>(request, false, personId);

                Guid? recordId = null;
                int logId = repository.InsertLog(currentUserId, personId, recordId, "Person", "update", request.Url, request.FormContent);
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Update", "Persons", personId, logId: ex.LogId);
                return null;
            }
        }

        /// <summary>
        /// Update persons
        /// </summary>
        /// <returns></returns>
        public IRWINUpdateResponse UpdatePersonResources(List<ResourceFeature> personFeatures)
        {
            // Batch update. On success the row id is stored on the first result. On failure the
            // exception is rethrown without a pending request.
            try
            {
                var request = PrepareUpdatePersonResourceRequest(personFeatures);
                var response = Execute<IRWINUpdateResponse>(request, false);

                int logId = repository.InsertLog(currentUserId, default(int?), null, "HangFire Persons", "update", request.Url, request.FormContent);
                response.updateResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Prepare update person request
        /// </summary>
        /// <param name="features"></param>
        /// <returns></returns>
        private RestRequest PrepareUpdatePersonResourceRequest(List<ResourceFeature> features)
        {
            // Every edit request built here sends the serialized feature list with
            // rollbackOnFailure set to 1.
            var featuresJSON = JsonConvert.SerializeObject(features);

            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("features", featuresJSON),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Update), formContent);
            return request;
        }

        /// <summary>
        /// Add person to Irwin
        /// </summary>
        /// <returns></returns>
        private RestRequest PrepareAddPersonResourceRequest(List<AddResourceFeature> features)
        {
            // Same form as the update request, posted to the Persons Add endpoint.
            var featuresJSON = JsonConvert.SerializeObject(features);

            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("features", featuresJSON),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Add), formContent);
            return request;
        }

        /// <summary>
        /// Validate person in Irwin
        /// </summary>
        /// <returns></returns>
        public IRWINUpdateResponse ValidatePersonResources(List<ValidateResourceFeature> personFeatures, string type = "Delete")
        {
            // Batch validation posted to the Persons Update endpoint. On success the row id is
            // stored on the first result; on failure the exception is rethrown without a pending
            // request. The type argument is not used on this path.
            try
            {
                var request = PrepareValidatePersonResourceRequest(personFeatures);
                var response = Execute<IRWINUpdateResponse>(request, false);

                int logId = repository.InsertLog(currentUserId, default(int?), null, "HangFire Persons", "validate", request.Url, request.FormContent);
                response.updateResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The pending row is cleared under the fixed action "Delete", while a failure records a
        /// new one under the type argument, which defaults to "Delete". logRequest is true, so
        /// Execute logs the success itself, and null is returned on failure.
        /// </summary>
        public IRWINUpdateResponse ValidatePerson(List<ValidateResourceFeature> personFeatures, int personId, string type = "Delete")
        {
            repository.DeletePendingRequest("Delete", personId);
            try
            {
                return Execute<IRWINUpdateResponse>(PrepareValidatePersonResourceRequest(personFeatures), true, personId);
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, type, "Persons", personId, logId: ex.LogId);
            }
            return null;
        }

        private RestRequest PrepareValidatePersonResourceRequest(List<ValidateResourceFeature> features)
        {
            var featuresJSON = JsonConvert.SerializeObject(features);

            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("features", featuresJSON),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Update), formContent);
            return request;
        }

        /// <summary>
        /// Clears any pending Transfer, sends the transfer features to the Persons Update endpoint
        /// and logs success through Execute. On failure it records a pending Transfer under module
        /// "Person" and returns null.
        /// </summary>
        public IRWINUpdateResponse TransferPerson(List<TransferResourceFeature> personFeatures, int personId)
        {
            repository.DeletePendingRequest("Transfer", personId);
            try
            {
                return Execute<IRWINUpdateResponse>(PrepareTransferPersonResourceRequest(personFeatures), true, personId);
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Transfer", "Person", personId, logId: ex.LogId);
            }
            return null;
        }

        private RestRequest PrepareTransferPersonResourceRequest(List<TransferResourceFeature> features)
        {
            var featuresJSON = JsonConvert.SerializeObject(features);

            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("features", featuresJSON),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Update), formContent);
            return request;
        }

        #endregion

        #region CapabilityTypes

        /// <summary>
        /// Gets resouce types by job code.
        /// This wrapper class is asynchronous.
        /// </summary>
        /// <param name="jobCode">Position code.</param>
        /// <returns></returns>
        public async Task<IRWINResourceCapabilityType> GetResourceCapabilityTypeAsync(string jobCode)
        {
            // Returns the first matching type, or null when the query returns no features.
            var capabilityTypes = await ExecuteAsync<IRWINResourceCapabilityTypes>(PrepareResourceCapabilityTypeRequest(jobCode));
            return RetrieveResourceCapabilityType(capabilityTypes);
        }

        /// <summary>
        /// Gets resource type by standard Capability guid.
        /// This web service wrapper is asynchronous.
        /// </summary>
        /// <param name="capabilityGuid">Standard Capability guid.</param>
        /// <returns></returns>
        public async Task<IRWINResourceCapabilityType> GetResourceCapabilityTypeAsync(Guid capabilityGuid)
        {
            // Async lookup by capability-type GUID. Only the first matching type is returned, or
            // null when there is none.
            var capabilityTypes = await ExecuteAsync<IRWINResourceCapabilityTypes>(PrepareResourceCapabilityTypeByGuidRequest(capabilityGuid));
            return RetrieveResourceCapabilityType(capabilityTypes);
        }

        /// <summary>
        /// Gets all standard capabilities.
        /// This web service wrapper is synchronous.
        /// </summary>
        public IRWINResourceCapabilityTypes GetAllResourceCapabilityTypes()
        {
            // Returns the whole set, or null when it is empty. A response whose features array is
            // null makes Count() throw ArgumentNullException.
            var capabilityTypes = Execute<IRWINResourceCapabilityTypes>(PrepareAllResourceCapabilityTypesRequest());
            if (capabilityTypes != null && capabilityTypes.features.Count() > 0)
            {
                return capabilityTypes;
            }
            return null;
        }

        /// <summary>
        /// Gets resouce types by job code.
        /// This wrapper class is synchronous.
        /// </summary>
        /// <param name="jobCode">Position code.</param>
        /// <returns></returns>
        public IRWINResourceCapabilityType GetResourceCapabilityType(string jobCode)
        {
            // Synchronous lookup by position code. The code is quote-escaped by the prepare
            // method.
            var capabilityTypes = Execute<IRWINResourceCapabilityTypes>(PrepareResourceCapabilityTypeRequest(jobCode));
            return RetrieveResourceCapabilityType(capabilityTypes);
        }

        /// <summary>
        /// Gets resource type by standard Capability guid.
        /// This web service wrapper is synchronous.
        /// </summary>
        /// <param name="capabilityGuid">Standard Capability guid.</param>
        /// <returns></returns>
        public IRWINResourceCapabilityType GetResourceCapabilityTypeByGuid(Guid capabilityGuid)
        {
            var capabilityTypes = Execute<IRWINResourceCapabilityTypes>(PrepareResourceCapabilityTypeByGuidRequest(capabilityGuid));
            return RetrieveResourceCapabilityType(capabilityTypes);
        }

        /// <summary>
        /// The clause PositionCode &lt;&gt; '' selects capability types that have a non-empty
        /// position code.
        /// </summary>
        private RestRequest PrepareAllResourceCapabilityTypesRequest()
        {
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "PositionCode <> ''"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.CapabilityTypes, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// Single quotes in the code are doubled, and a null code becomes ''.
        /// </summary>
        private RestRequest PrepareResourceCapabilityTypeRequest(string jobCode)
        {
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "PositionCode = '" + jobCode?.Replace("'", "''") + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.CapabilityTypes, IRWINAction.Query), formContent);
            return request;
        }

        private RestRequest PrepareResourceCapabilityTypeByGuidRequest(Guid capabilityGuid)
        {
            // The GUID is concatenated directly, which uses its hyphenated ToString form.
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("where", "IrwinCTID = '" + capabilityGuid + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.CapabilityTypes, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// Shared by every single-type lookup. When a code or GUID matches several types, only the
        /// first one the service returned is used. A response whose features array is null makes
        /// Count() throw.
        /// </summary>
        private IRWINResourceCapabilityType RetrieveResourceCapabilityType(IRWINResourceCapabilityTypes experienceTypes)
        {
            if (experienceTypes != null && experienceTypes.features.Count() > 0)
            {
                return experienceTypes.features[0].attributes;
            }
            return null;
        }

        #endregion

        #region Qualifications

        /// <summary>
        /// Add qualifiactions to irwin
        /// </summary>
        /// <param name="qualFeatures"></param>
        public IRWINAddResponse AddQualifications(List<AddResourceCapabilityFeature> qualFeatures)
        {
            // Batch add of capabilities. On success the row id is stored on the first result. On
            // failure a pending Add is recorded under module "HangFire Quals" with no person or
            // qualification id, and the exception is rethrown.
            try
            {
                var request = PrepareAddCapabilitiesRequest(qualFeatures);

                var response = Execute<IRWINAddResponse>(request, false);

                int logId = repository.InsertLog(currentUserId, default(int?), null, "HangFire Quals", "add", request.Url, request.FormContent);
                response.addResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Add", "HangFire Quals", logId: ex.LogId);
                throw ex;
            }
        }

        /// <summary>
        /// Add qualifiactions to irwin
        /// </summary>
        /// <param name="features"></param>
        private RestRequest PrepareAddCapabilitiesRequest(List<AddResourceCapabilityFeature> features)
        {
            var featuresJSON = JsonConvert.SerializeObject(features);
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("features", featuresJSON),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            // Posted to the Capabilities Add endpoint with rollbackOnFailure 1.
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Add), formContent);
            return request;
        }

        /// <summary>
        /// Update qualifiactions to irwin
        /// </summary>
        /// <param name="qualFeatures"></param>
        public IRWINUpdateResponse UpdateQualifications(List<EditResourceCapabilityFeature> qualFeatures)
        {
            // Batch capability update with the same success logging and failure handling as
            // AddQualifications.
            try
            {
                var request = PrepareUpdateCapabilitiesRequest(qualFeatures);

                var response = Execute<IRWINUpdateResponse>(request, false);

                int logId = repository.InsertLog(currentUserId, default(int?), null, "HangFire Quals", "update", request.Url, request.FormContent);
                response.updateResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Update", "HangFire Quals", logId: ex.LogId);
                throw ex;
            }
        }

        private RestRequest PrepareUpdateCapabilitiesRequest(List<EditResourceCapabilityFeature> features)
        {
            var featuresJSON = JsonConvert.SerializeObject(features);
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("features", featuresJSON),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Update), formContent);
            return request;
        }

        /// <summary>
        /// Delete qualifiactions on irwin
        /// </summary>
        /// <param name="qualFeatures"></param>
        public IRWINUpdateResponse DeleteQualifications(List<DeleteResourceCapabilityFeature> qualFeatures)
        {
            try
            {
                // Batch capability delete. Its request targets the Update endpoint, and failures
                // are recorded and rethrown as in AddQualifications.
                var request = PrepareDeleteCapabilitiesRequest(qualFeatures);

                var response = Execute<IRWINUpdateResponse>(request, false);

                int logId = repository.InsertLog(currentUserId, default(int?), null, "HangFire Quals", "delete", request.Url, request.FormContent);
                response.updateResults[0].LogId = logId;
                return response;
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Delete", "HangFire Quals", logId: ex.LogId);
                throw ex;
            }
        }

        private RestRequest PrepareDeleteCapabilitiesRequest(List<DeleteResourceCapabilityFeature> features)
        {
            var featuresJSON = JsonConvert.SerializeObject(features);
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("features", featuresJSON),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            // Deletions here are sent to the Capabilities Update endpoint, not the Delete
            // endpoint.
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Update), formContent);
            return request;
        }

        /// <summary>
        /// Add qualifiation for person
        /// </summary>
        /// <param name="resourceCapability"></param>
        /// <param name="qualId"></param>
        /// <returns></returns>
        public IRWINAddResponse AddPersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualId)
        {
            // Clears any pending Add for the qualification. logRequest is true, so Execute logs
            // the success. Returns null on failure after recording a pending Add.
            repository.DeletePendingRequest("Add", null, qualId);
            try
            {
                return Execute<IRWINAddResponse>(PrepareUpdatePersonQualificationRequest(resourceCapability, IRWINAction.Add), true, qualId);
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Add", "Qualifications", logId: ex.LogId, qualificationId: qualId);
            }
            return null;
        }

        /// <summary>
        /// Update qualifiation for person
        /// </summary>
        /// <param name="resourceCapability"></param>
        /// <param name="qualId"></param>
        /// <returns></returns>
        public IRWINUpdateResponse UpdatePersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualId)
        {
            repository.DeletePendingRequest("Update", null, qualId);
            try
            {
                // new Guid(IrwinCID) runs before the request is sent. A null or malformed IrwinCID
                // throws ArgumentNullException or FormatException, which this catch does not
                // handle.
                return Execute<IRWINUpdateResponse>(PrepareUpdatePersonQualificationRequest(resourceCapability, IRWINAction.Update), true, qualId, new Guid(resourceCapability.IrwinCID));
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Update", "Qualifications", logId: ex.LogId, qualificationId: qualId);
            }
            return null;
        }

        /// <summary>
        /// Delete qualifiation for person
        /// </summary>
        /// <param name="resourceCapability"></param>
        /// <param name="qualId"></param>
        /// <returns></returns>
        public IRWINUpdateResponse DeletePersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualId)
        {
            repository.DeletePendingRequest("Delete", null, qualId);
            try
            {
                // Same rule as the update: the GUID is parsed from IrwinCID before sending, and a
                // bad value throws past the catch.
                return Execute<IRWINUpdateResponse>(PrepareUpdatePersonQualificationRequest(resourceCapability, IRWINAction.Delete), true, qualId, new Guid(resourceCapability.IrwinCID));
            }
            catch (IRWINResponseException ex)
            {
                repository.InsertPendingRequest(currentUserId, "Delete", "Qualifications", logId: ex.LogId, qualificationId: qualId);
            }
            return null;
        }

        /// <summary>
        /// Chooses the feature shape by action. Add sends add features to the Add endpoint. Delete
        /// sends delete features to the Update endpoint. Any other action, such as Update, sends
        /// edit features to that action's endpoint. For example, an IRWINAction.Delete argument
        /// produces a Capabilities Update URL.
        /// </summary>
        public RestRequest PrepareUpdatePersonQualificationRequest(IRWINUpdateResourceCapability resourceCapability, IRWINAction action)
        {
            string featuresJSON;

            if (action == IRWINAction.Add)
            {
                var addFeatures = AddResourceCapabilityFeature.CreateFeatures(resourceCapability);
                featuresJSON = JsonConvert.SerializeObject(addFeatures);
            }
            else if (action == IRWINAction.Delete)
            {
                var deleteFeatures = DeleteResourceCapabilityFeature.CreateFeatures(resourceCapability);
                featuresJSON = JsonConvert.SerializeObject(deleteFeatures);
                // The action is reassigned so the URL below is built for Update.
                action = IRWINAction.Update;
            }
            else
            {
                var editFeatures = EditResourceCapabilityFeature.CreateFeatures(resourceCapability);
                featuresJSON = JsonConvert.SerializeObject(editFeatures);
            }

            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("features", featuresJSON),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Capabilities, action), formContent);
            return request;
        }

        /// <summary>
        /// Remove qualifiation for person
        /// </summary>
        /// <param name="personResourceId"></param>
        /// <returns></returns>
        public async Task<IRWINDeleteResponse> DeleteAllPersonQualificationAsync(Guid personResourceId)
        {
            // Sends a where-based delete to the Capabilities Delete endpoint. The result is typed
            // as IRWINDeleteResponse, so Execute's deleteResults checks apply.
            var request = PrepareDeleteAllPersonQualifiationsByGuidRequest(personResourceId);
            var response = await ExecuteAsync<IRWINDeleteResponse>(request);
            return response;
        }

        /// <summary>
        /// Delete all qualifiations for the person
        /// </summary>
        /// <param name="personResourceId"></param>
        /// <param name="personId"></param>
        /// <returns></returns>
        public IRWINSuccessResponse DeleteAllPersonQualificationByRID(Guid personResourceId, int personId)
        {
            // Same request as the async version, typed as IRWINSuccessResponse, so only the
            // top-level success flag is checked. The person id and resource GUID tag the log rows.
            return Execute<IRWINSuccessResponse>(PrepareDeleteAllPersonQualifiationsByGuidRequest(personResourceId), true, personId, personResourceId);
        }

        private RestRequest PrepareDeleteAllPersonQualifiationsByGuidRequest(Guid personResourceId)
        {
            // Removes every capability row of the resource that matches the where clause. The
            // resource GUID is formatted by Formatter.FormatGuid.
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("Where", "IrwinRID='" + Formatter.FormatGuid(personResourceId) + "'"),
                new KeyValuePair<string, string>("rollbackOnFailure", "1"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Delete), formContent);
            return request;
        }

        /// <summary>
        /// Gets actual qualification by irwinid and ctid
        /// </summary>
        /// <param name="rid"></param>
        /// <param name="ctid"></param>
        /// <returns></returns>
        public IRWINUpdateResourceCapability GetResourceCapability(System.Guid rid, System.Guid ctid)
        {
            var request = PrepareResourceCapability(rid, ctid);
            // Returns the first capability with this resource and capability-type pair, or null
            // when there is none.
            var response = Execute<IRWINResourceCapabilities>(request);
            if (response.features != null && response.features.Length > 0)
            {
                return response.features[0].attributes;
            }
            return null;
        }

        private RestRequest PrepareResourceCapability(System.Guid irwinrid, System.Guid irwinctid)
        {
            // Both GUIDs are formatted by Formatter.FormatGuid and joined with "and".
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("Where", "IrwinRID='" + Formatter.FormatGuid(irwinrid) + "' and IrwinCTID='" + Formatter.FormatGuid(irwinctid) + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Query), formContent);
            return request;
        }

        /// <summary>
        /// Gets actual qualification by irwin cid
        /// </summary>
        /// <param name="irwincid"></param>
        /// <returns></returns>
        public IRWINUpdateResourceCapability GetResourceCapabilityByGuid(System.Guid irwincid)
        {
            var request = PrepareResourceCapabilityByGuid(irwincid);
            // Returns the first capability with this id, or null when there is none.
            var response = Execute<IRWINResourceCapabilities>(request);
            if (response.features != null && response.features.Length > 0)
            {
                return response.features[0].attributes;
            }
            return null;
        }

        private RestRequest PrepareResourceCapabilityByGuid(System.Guid irwincid)
        {
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("Where", "IrwinCID='" + Formatter.FormatGuid(irwincid) + "'"),
                new KeyValuePair<string, string>("outFields", "*"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue()),
                new KeyValuePair<string, string>("returnGeometry", "1")
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Query), formContent);
            return request;
        }

        #endregion
        /// <summary>
        /// Sends a GET to the environment's base URL directly, without Execute: no token, no status
        /// check and no logging. A 4xx or 5xx code is returned rather than thrown, while a
        /// transport failure comes out of Wait as an AggregateException.
        /// </summary>
        public HttpStatusCode GetIRWINStatusCode()
        {
            RestRequest request = PrepareIRWIN(); 
            Task<HttpResponseMessage> apiTask = client.GetAsync(request.Url);
            apiTask.Wait();
            var response = apiTask.Result;
            return response.StatusCode;
        }
        /// <summary>
        /// Features query carrying only the format and token fields. logRequest is false, and the
        /// description type gets no type-specific check in Execute.
        /// </summary>
        public IRWINFeatureDescription GetIRWINResourceFeatures()
        {
            var formContent = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("token", this.tokenProvider.GetTokenValue())
            };
            var request = RestRequest.CreatePostRequest(urlBuilder.BuildUrl(IRWINArea.Features, IRWINAction.Query), formContent);
            return Execute<IRWINFeatureDescription>(request, false);
        }

        /// <summary>
        /// Uses the environment cached at construction, not one freshly read from the service.
        /// </summary>
        private RestRequest PrepareIRWIN()
        {
            var request = RestRequest.CreateGetRequest(currentEnvironment.BaseUrl);
            return request;
        }

        #region Newtonsoft Json Support

        /// <summary>
        /// Json.NET contract resolver configured per declaring type: IgnoreProperty marks JSON
        /// names to drop, and RenameProperty maps a JSON name to another. DefaultContractResolver
        /// caches the contracts it builds, so configure the resolver before it is first used with a
        /// type. Lookups use the exact declaring type, so a property declared on a base class must
        /// be registered under that base type.
        /// </summary>
        public class PropertyRenameAndIgnoreSerializerContractResolver : DefaultContractResolver
        {
            /// <summary>
            /// Per declaring type, the set of JSON property names to ignore.
            /// </summary>
            private readonly Dictionary<Type, HashSet<string>> _ignores;
            /// <summary>
            /// Per declaring type, a map from an existing JSON property name to the name to use
            /// instead.
            /// </summary>
            private readonly Dictionary<Type, Dictionary<string, string>> _renames;

            public PropertyRenameAndIgnoreSerializerContractResolver()
            {
                _ignores = new Dictionary<Type, HashSet<string>>();
                _renames = new Dictionary<Type, Dictionary<string, string>>();
            }

            /// <summary>
            /// Names add to any set already registered for the type, and the set absorbs
            /// duplicates.
            /// </summary>
            public void IgnoreProperty(Type type, params string[] jsonPropertyNames)
            {
                if (!_ignores.ContainsKey(type))
                    _ignores[type] = new HashSet<string>();

                foreach (var prop in jsonPropertyNames)
                    _ignores[type].Add(prop);
            }

            /// <summary>
            /// A second rename of the same property for a type replaces the first.
            /// </summary>
            public void RenameProperty(Type type, string propertyName, string newJsonPropertyName)
            {
                if (!_renames.ContainsKey(type))
                    _renames[type] = new Dictionary<string, string>();

                _renames[type][propertyName] = newJsonPropertyName;
            }

            /// <summary>
            /// Looks up the property's declaring type and the name the base resolver produced,
            /// which already reflects any JsonProperty attribute, so the configured names must be
            /// JSON names. An ignored property gets ShouldSerialize false and Ignored true, so it
            /// is skipped when reading as well as writing. Renames are checked after ignores,
            /// against the original name.
            /// </summary>
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var prop = base.CreateProperty(member, memberSerialization);

                if (IsIgnored(prop.DeclaringType, prop.PropertyName))
                {
                    prop.ShouldSerialize = i => false;
                    prop.Ignored = true;
                }

                // Applied even when the property was just ignored; an ignored property is not
                // written, so its rename has no visible effect.
                if (IsRenamed(prop.DeclaringType, prop.PropertyName, out string newJsonPropertyName))
                    prop.PropertyName = newJsonPropertyName;

                return prop;
            }

            /// <summary>
            /// Returns false when nothing was registered for the type.
            /// </summary>
            private bool IsIgnored(Type type, string jsonPropertyName)
            {
                if (!_ignores.ContainsKey(type))
                    return false;

                return _ignores[type].Contains(jsonPropertyName);
            }

            /// <summary>
            /// Both lookups must succeed. On a miss the out value is set to null before returning
            /// false, as every path must assign it.
            /// </summary>
            private bool IsRenamed(Type type, string jsonPropertyName, out string newJsonPropertyName)
            {
                if (!_renames.TryGetValue(type, out Dictionary<string, string> renames) || !renames.TryGetValue(jsonPropertyName, out newJsonPropertyName))
                {
                    newJsonPropertyName = null;
                    return false;
                }

                return true;
            }
        }

        #endregion
    }
}
