/*
 * HTTP transport for the app client. Text GETs are dispatched by URL scheme to one shared
 * HttpClient, images are downloaded once into the user's Pictures folder and reused, and images
 * are uploaded as multipart form posts. Most failures are logged through ErrorHandle and rethrown;
 * TestConnection instead records failure in ConnectionError. Response bodies are returned as text
 * whatever the HTTP status, leaving interpretation to the caller.
 */
using TalneRia.Model.Base;
using TalneRia.Utils;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace TalneRia.Module.Client
{
    class WinClient : AppClient
    {
        /// <summary>
        /// ConnectionError is only written on failure, so a successful test leaves any earlier
        /// value as it was.
        /// </summary>
        public override async Task TestConnection()
        {
            // A null or empty reply to ALOHA, or a request that fails, counts as a failed
            // connection.
            try
            {
                string alohaResp = await GetAsync(ALOHA);
                if (string.IsNullOrEmpty(alohaResp))
                {
                    ConnectionError = ErrorCode.ERR_COM_CNFDB_ALOHA;
                }
            }
            catch (Exception)
            {
                ConnectionError = ErrorCode.ERR_COM_CNFDB_ALOHA;
            }
        }

        public override async Task<string> GetAsync(string url)
        {
            try
            {
                // A malformed url throws here and is wrapped like any other failure.
                Uri uri = new Uri(url);
                if (uri.Scheme == Uri.UriSchemeHttps)
                {
                    return await GetHttpsAsync(url);
                }
                else if (uri.Scheme == Uri.UriSchemeHttp)
                {
                    return await GetHttpAsync(url);
                }
                else
                {
                    throw new Exception("Unrecognized URI scheme for: " + url);
                }
            }catch(Exception exc)
            {
                // Only the inner message survives the wrap, e.g. an ftp URL gives "Server GET
                // error: Unrecognized URI scheme for: ...".
                throw new Exception("Server GET error: " + exc.Message);
            }
        }

        public override async Task<string> DownloadImage(string path)
        {
            try
            {
                // A null or empty path means no image and is returned as null rather than an
                // error.
                if (string.IsNullOrEmpty(path) || path.Length < 1)
                {
                    return null;
                }

                string[] pathSplit = path.Split('/');
                // The cache key is only the last path segment, e.g. "photos/ab12.jpg" is stored as
                // ab12.jpg in Pictures, so two paths ending in the same name share one file.
                string fileName = pathSplit[pathSplit.Length - 1];
                string filepath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), fileName);

                // An existing file is returned without any network request.
                if (!System.IO.File.Exists(filepath))
                {
                    string fullPath = GetImageUrl(path);
                    using (var httpClient = new System.Net.Http.HttpClient())
                    {
                        // An error status throws here, so no error page is stored as the image.
                        byte[] photoBytes = await (await httpClient.GetAsync(fullPath)).EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync();
                        System.IO.File.WriteAllBytes(filepath, photoBytes);
                    }
                }

                return filepath;
            }
            catch(Exception exc)
            {
                ErrorHandle.Exception(exc, this, "DownloadImage");
                throw exc;
            }
        }

        public override async Task<string> UploadImage(string module, string function, string filename, string dirpath, byte[] data, params string[] pars)
        {
            try
            {
                string id = pars.GetPairedValue("id");
                string uid = pars.GetPairedValue("uid");
                // 5242880 is 5 × 1024 × 1024. Larger data is refused with a text reply instead of
                // an exception, so callers see it where the server response would be.
                if (data.Length > 5242880) // 5MB in bytes
                {
                    return "File size exceeds limit";
                }

                HttpClient client = new HttpClient();
                string url = PrepareUrl(module, function, pars);
                // Metadata goes as text fields beside the image part; id and uid are looked up by
                // name in pars.
                MultipartFormDataContent form = new MultipartFormDataContent
                {
                    { new StringContent(filename), "filename" },
                    { new StringContent(dirpath), "dirpath" },
                    { new StringContent(id), "id" },
                    { new StringContent(uid), "uid" },
                };

                ByteArrayContent data_content = new ByteArrayContent(data);
                // The part is always labelled image/jpeg regardless of the bytes.
                data_content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("image/jpeg");
                form.Add(data_content, "image", filename);

                HttpResponseMessage resp = await client.PostAsync(url, form);
                // The body is returned without checking the status code.
                return await resp.Content.ReadAsStringAsync();
            }catch(Exception exc)
            {
                ErrorHandle.Exception(exc, this, "UploadImage");
                throw exc;
            }
            
        }

        private async Task<string> GetHttpAsync(string url)
        {
            try
            {
                // No status check: an error page body is returned as text, and ParseResponseObject
                // turns non-XML text into an Error Retval.
                var response = await SharedClient.GetAsync(url);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception exc)
            {
                ErrorHandle.Exception(exc, this, "GetHttpAsync");
                throw exc;
            }
        }

        private async Task<string> GetHttpsAsync(string url)
        {
            try
            {
                // Sets the process-wide protocol setting on every HTTPS call, before the request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var response = await SharedClient.GetAsync(url);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception exc)
            {
                ErrorHandle.Exception(exc, this, "GetHttpsAsync");
                throw exc;
            }
        }

        /// <summary>
        /// One static instance serves every GET from all WinClient objects.
        /// </summary>
        private static HttpClient SharedClient = new HttpClient();
    }
}
