/*
 * Extension methods that add a one-time token refresh on 401 and a common ServiceResponse envelope
 * to PipelineHttpClient calls. DoGetAsync and DoPostAsJsonAsync handle the refresh: on a 401 with
 * a non-empty AuthToken they send the current AuthToken and RToken to RefreshToken, store the new
 * tokens on the client and repeat the request once; a failed refresh calls OnRefreshTokenFailed
 * and returns the first response. CreateResponse converts an HTTP response or an exception into a
 * ServiceResponse. Uploads rebuild the multipart body before retrying, and downloads stream to
 * disk after checking that the file name stays inside the target directory.
 */
using NORREVO.Entities;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace NORREVO.Pipeline.HttpClient 
{
    public static class PipelineHttpExtensions
    {
        /// <summary>
        /// On success the whole body is deserialized as ServiceResponse&lt;TValue&gt;, so the
        /// server must return that envelope. On any non-success status only DataSuccess and
        /// DataMessage (the reason phrase) are set, and the transport fields keep ServiceResponse's
        /// defaults.
        /// </summary>
        public static async Task<ServiceResponse<TValue>> CreateResponse<TValue>(this HttpResponseMessage result)
        {
            if (result.IsSuccessStatusCode)
            {

                return await result.Content.ReadFromJsonAsync<ServiceResponse<TValue>>();
            }
            else
            {

                return new ServiceResponse<TValue>()
                {
                    DataSuccess = false,
                    DataMessage = result.ReasonPhrase
                };
            }
        }

        /// <summary>
        /// The Get/Post wrappers return this from their catch blocks, so an exception comes back as
        /// a response with TransportSuccess false and the exception message instead of propagating.
        /// </summary>
        public static ServiceResponse<TValue> CreateResponse<TValue>(Exception ex)
        {
          
            return new ServiceResponse<TValue>()
            {
                DataSuccess = false,
                DataMessage = "",
                TransportSuccess = false,
                TransportMessage = ex.Message
            };
        }

        public static async Task<HttpResponseMessage> DoPostAsJsonAsync<TValue>(this PipelineHttpClient client, string requestUri, TValue value)
        {
            var firstCall = await client.PostAsJsonAsync(requestUri, value);

            // Only a 401 starts a refresh, and only when an auth token is present; the request is
            // repeated at most once, so a second 401 is returned as is.
            if (firstCall.StatusCode == HttpStatusCode.Unauthorized && !string.IsNullOrEmpty(client.AuthToken))
            {
                var refreshModel = new TokenRefreshModel
                {
                    AuthToken = client.AuthToken,
                    RefreshToken = client.RToken
                };

                var refreshResponse = await client.RefreshToken(refreshModel);

                if (refreshResponse.Success)
                {
                    client.AuthToken = refreshResponse.Data.AuthToken;
                    // When the refresh token travels as a cookie, RToken is left unchanged and
                    // only the auth token is replaced.
                    if (!client.UseCookieRefreshToken)
                    {
                        client.RToken = refreshResponse.Data.RefreshToken;
                    }
                    return await client.PostAsJsonAsync(requestUri, value);
                }
                else
                {
                    // After a failed refresh, control falls through and the original 401 response
                    // is returned.
                    client.OnRefreshTokenFailed();
                }
            }
            return firstCall;
        }


        /// <summary>
        /// Because the inner upload is awaited inside the using block, the file stays open for the
        /// whole request, including any retry.
        /// </summary>
        public static async Task<ServiceResponse<T>> UploadFile<T>(this PipelineHttpClient client, string requestUri, string fileName, Dictionary<string,string> keys)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (var fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                   return await UploadFile<T>(client,requestUri,fileStream,keys,fileName);                  
                }
                
            }
            else
            {
                throw new Exception("File Does not exist");
            }
        }

        /// <summary>
        /// The file part gets only the name portion (for example "/tmp/a.pdf" becomes "a.pdf"),
        /// while the separate "fileName" field carries the string exactly as passed.
        /// </summary>
        public static async Task<ServiceResponse<T>> UploadFile<T>(this PipelineHttpClient client, string requestUri, System.IO.Stream stream, Dictionary<string, string> keys,string fileName)
        {
            //attempt generic file upload.
            //form-data
            var content = new MultipartFormDataContent();

            var streamContent = new StreamContent(stream);

            content.Add(streamContent, "uploadedFile", System.IO.Path.GetFileName(fileName));
            foreach (var kvp in keys)
            {
                // Each extra key becomes its own form field, named by the dictionary key.
                content.Add(new StringContent(kvp.Value), kvp.Key);
            }
            content.Add(new StringContent(fileName), "fileName");

            var postResult = await client.PostAsync(requestUri, content);

            //attempt refresh logic.
            if (!postResult.IsSuccessStatusCode && postResult.StatusCode == HttpStatusCode.Unauthorized && !string.IsNullOrEmpty(client.AuthToken))
            {
                
                var refreshModel = new TokenRefreshModel
                {
                    AuthToken = client.AuthToken,
                    RefreshToken = client.RToken
                };
                
                var refreshResponse = await client.RefreshToken(refreshModel);

                if (refreshResponse.Success)
                {
                    // The first multipart body has already been sent, so an identical one is
                    // rebuilt. Rewinding requires a seekable stream, because the first post
                    // consumed it.
                    content = new MultipartFormDataContent();

                    //make sure we start at the start of the file.
                    stream.Position = 0;
                    content.Add(new StreamContent(stream), "uploadedFile", System.IO.Path.GetFileName(fileName));
                    foreach (var kvp in keys)
                    {
                        content.Add(new StringContent(kvp.Value), kvp.Key);
                    }

                    content.Add(new StringContent(fileName), "fileName");

                    // The tokens are stored before the resend so the retried post uses the new
                    // auth token.
                    client.AuthToken = refreshResponse.Data.AuthToken;
                    if (!client.UseCookieRefreshToken)
                    {
                        client.RToken = refreshResponse.Data.RefreshToken;
                    }

                    postResult = await client.PostAsync(requestUri, content);
                }
                else
                {
                    client.OnRefreshTokenFailed();
                }
            }

            // There is no catch here, so exceptions from posting or refreshing reach the caller. A
            // failed refresh leaves the 401, which becomes DataSuccess false.
            return await CreateResponse<T>(postResult);
        }



        public static async Task<string> DownloadFileAsync(this PipelineHttpClient client, string url, IProgress<double> progress, System.Threading.CancellationToken token, string downloadDirectory )
        {
            int BufferSize = 4096;
            long TotalRead = 0;
            long TotalData = 0;
            try
            {

                // Going through DoGetAsync means a 401 gets the same single refresh and retry.
                var response = await client.DoGetAsync(url);
                if (!response.IsSuccessStatusCode)
                    throw new Exception($"error in DownloadFileAsync on DownloadService: The request returned with HTTP status code {response.StatusCode}");


                // If the server sends no Content-Disposition file name, the fixed fallback name is
                // used.
                var fileName = response.Content.Headers?.ContentDisposition?.FileName ?? "no_header.pdf";

                // Quotes and backslashes are stripped first, so a quoted header value such as
                // "\"report.pdf\"" becomes report.pdf. GetFileName then drops any directory part.
                fileName = System.IO.Path.GetFileName(fileName.Replace("\\", "").Replace("\"", ""));
                if (!System.IO.Directory.Exists(downloadDirectory))
                {
                    System.IO.Directory.CreateDirectory(downloadDirectory);
                }

                //additional measure to avoid being locked out of an invoice again
                //since we always return a new file 
                var filePath = System.IO.Path.Combine(downloadDirectory, fileName);
                // The directory gets a trailing separator so the prefix check cannot match a
                // sibling folder. For example, "/app/downloads/" does not prefix
                // "/app/downloads2/x".
                var fullDirectory = System.IO.Path.GetFullPath(downloadDirectory);
                if (!System.IO.Path.EndsInDirectorySeparator(fullDirectory))
                {
                    fullDirectory += System.IO.Path.DirectorySeparatorChar;
                }
                var fullFilePath = System.IO.Path.GetFullPath(filePath);
                // The resolved file path must lie under the directory and be longer than it. A
                // name that resolves to the directory itself fails the length test.
                if (!fullFilePath.StartsWith(fullDirectory, StringComparison.Ordinal) || fullFilePath.Length == fullDirectory.Length)
                {
                    throw new Exception($"error in DownloadFileAsync on DownloadService: invalid file name in response");
                }
                // An existing file with the same name is deleted first, so each download writes a
                // fresh copy.
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }

                    // A missing Content-Length is treated as an error because it is the
                    // denominator for progress.
                    TotalData = response.Content.Headers.ContentLength ?? throw new Exception($"error in DownloadFileAsync on DownloadService: ContentLength was null");

                using (var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None, BufferSize))
                {

                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        var buffer = new byte[BufferSize];
                        while (true)
                        {

                            // Cancellation is checked before each chunk and also passed to
                            // ReadAsync, so a stalled read can be cancelled as well.
                            token.ThrowIfCancellationRequested();
                            var read = await stream.ReadAsync(buffer, 0, buffer.Length, token);
                            if (read <= 0)
                                break;
                            await fileStream.WriteAsync(buffer, 0, read);

                            TotalRead += read;

                            // Progress is reported as a percentage. For example, 2048 bytes read
                            // of 8192 reports 25.
                            progress?.Report(((TotalRead * 1.0) / (TotalData * 1.0)) * 100);
                        }

                        return filePath;
                    }

                }


            }
            catch (Exception ex)
            {
                // Every failure, including cancellation and the errors thrown above, is rethrown
                // as a plain Exception with the original as its inner exception.
                throw new Exception("error in DownloadFileAsync on DownloadService", ex);
            }


        }

        /// <summary>
        /// When retryAuth is false, plain GetAsync is used and no token refresh is attempted.
        /// </summary>
        public static async Task<ServiceResponse<T>> GetServiceResponse<T>(this PipelineHttpClient client, string requestUri, bool retryAuth = true)
        {
            try
            {
                if (retryAuth)
                {
                    var response = await client.DoGetAsync(requestUri);
                    return await CreateResponse<T>(response);
                }
                else
                {
                    return await CreateResponse<T>(await client.GetAsync(requestUri));
                }
            }
            catch (Exception ex)
            {
                return CreateResponse<T>(ex);
            }
        }

        /// <summary>
        /// When retryAuth is false, the JSON post skips the refresh path. Either way, exceptions
        /// come back as a failed response.
        /// </summary>
        public static async Task<ServiceResponse<T>> PostServiceResponse<T>(this PipelineHttpClient client, string requestUri, object value, bool retryAuth = true)
        {
            try
            {
                if (retryAuth)
                {
                    return await CreateResponse<T>(await client.DoPostAsJsonAsync(requestUri, value));
                }
                else
                {
                    return await CreateResponse<T>(await client.PostAsJsonAsync(requestUri, value));
                }
            }
            catch (Exception ex)
            {
                return CreateResponse<T>(ex);
            }
        }
        /// <summary>
        /// Follows the same refresh-and-retry-once pattern as DoPostAsJsonAsync, and returns the
        /// first response when there is no 401, no auth token, or the refresh fails.
        /// </summary>
        public static async Task<HttpResponseMessage> DoGetAsync(this PipelineHttpClient client, string requestUri)
        {
            var firstCall = await client.GetAsync(requestUri);

            if (firstCall.StatusCode == HttpStatusCode.Unauthorized && !string.IsNullOrEmpty(client.AuthToken))
            {
                var refreshModel = new TokenRefreshModel
                {
                    AuthToken = client.AuthToken,
                    RefreshToken = client.RToken
                };

                var refreshResponse = await client.RefreshToken(refreshModel);

                if (refreshResponse.Success)
                {
                    client.AuthToken = refreshResponse.Data.AuthToken;
                    if (!client.UseCookieRefreshToken)
                    {
                        client.RToken = refreshResponse.Data.RefreshToken;
                    }
                    return await client.GetAsync(requestUri);
                }
                else
                {
                    client.OnRefreshTokenFailed();
                }
            }

            return firstCall;
        }
    }
}
