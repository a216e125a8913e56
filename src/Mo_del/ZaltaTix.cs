/*
 * ZaltaTix is both the record type for projects, results, news and statuses and the client that
 * fetches them. Each method sends a GET to a fixed endpoint on the portal host with RestSharp and
 * deserializes the body with Json.NET. The list methods all map into List<ZaltaTix>, so JSON
 * fields named other than ID, name, lastDate, description or link are dropped. CheckStatus instead
 * reads a statusResult wrapper and returns statusFields records whose Message carries the server's
 * status. Every method catches any exception and rethrows its inner exception when one exists,
 * else the exception itself.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalbeRex.Mo_del
{
    class ZaltaTix
    {
        public int ID { get; set; }
        public string name { get; set; }
        public string lastDate { get; set; }
        public string description { get; set; }
        public string link { get; set; }

        /// <summary>
        /// The HTTP status code is never checked, so success depends only on whether the body
        /// parses as a JSON array of objects.
        /// </summary>
        internal async Task<List<ZaltaTix>> getProjectList()
        {
            try
            {
                var client = new RestClient("http://exam-portal.example/projects/getProjects");
                var request = new RestRequest
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json
                };
                request.AddHeader("content-type", "application/json");
                IRestResponse response = await client.ExecuteTaskAsync(request);
                return JsonConvert.DeserializeObject<List<ZaltaTix>>(response.Content);
            }
            catch (Exception ex)
            {
                // Unwraps one level: a parse error with no inner exception is rethrown as is,
                // while one carrying an inner exception is replaced by that inner one.
                throw ex.InnerException ?? ex;
            }
        }
        internal async Task<List<ZaltaTix>> getResultList()
        {
            try
            {
                var client = new RestClient("http://exam-portal.example/Result/getResult");
                var request = new RestRequest
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json
                };
                request.AddHeader("content-type", "application/json");
                IRestResponse response = await client.ExecuteTaskAsync(request);
                return JsonConvert.DeserializeObject<List<ZaltaTix>>(response.Content);
            }
            catch (Exception ex)
            {
                throw ex.InnerException ?? ex;
            }
        }
        internal async Task<List<ZaltaTix>> getNewsList()
        {
            try
            {
                var client = new RestClient("http://exam-portal.example/Home/loadNews");
                var request = new RestRequest
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json
                };
                request.AddHeader("content-type", "application/json");
                IRestResponse response = await client.ExecuteTaskAsync(request);
                return JsonConvert.DeserializeObject<List<ZaltaTix>>(response.Content);
            }
            catch (Exception ex)
            {
                throw ex.InnerException ?? ex;
            }
        }
        /// <summary>
        /// With id 7 the request goes to .../Projects/Projectdetails/7. The reply must still be a
        /// JSON array, so one project comes back as a one-element list.
        /// </summary>
        internal async Task<List<ZaltaTix>> getProjectDetails(int id)
        {
            try
            {
                var client = new RestClient("http://exam-portal.example/Projects/Projectdetails/"+id);
                var request = new RestRequest
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json
                };
                request.AddHeader("content-type", "application/json");
                IRestResponse response = await client.ExecuteTaskAsync(request);
                return JsonConvert.DeserializeObject<List<ZaltaTix>>(response.Content);
            }
            catch (Exception ex)
            {
                throw ex.InnerException ?? ex;
            }
        }
        /// <summary>
        /// The id is appended as a path segment in the same way, and the reply must again be a JSON
        /// array.
        /// </summary>
        internal async Task<List<ZaltaTix>> getResultDetails(int id)
        {
            try
            {
                var client = new RestClient("http://exam-portal.example/Result/ResultDetails/" + id);
                var request = new RestRequest
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json
                };
                request.AddHeader("content-type", "application/json");
                IRestResponse response = await client.ExecuteTaskAsync(request);
                return JsonConvert.DeserializeObject<List<ZaltaTix>>(response.Content);
            }
            catch (Exception ex)
            {
                throw ex.InnerException ?? ex;
            }
        }
        /// <summary>
        /// Status entries are read into the same ZaltaTix shape as projects, so only the shared
        /// field names survive.
        /// </summary>
        internal async Task<List<ZaltaTix>> getStatusList()
        {
            try
            {
                var client = new RestClient("http://exam-portal.example/List/getListProjects/");
                var request = new RestRequest
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json
                };
                request.AddHeader("content-type", "application/json");
                IRestResponse response = await client.ExecuteTaskAsync(request);
                return JsonConvert.DeserializeObject<List<ZaltaTix>>(response.Content);
            }
            catch (Exception ex)
            {
                throw ex.InnerException ?? ex;
            }
        }
        internal async Task<List<statusFields>> CheckStatus(string cnic, string testId)
        {
            try
            {
                // Joins cnic and testId with a hyphen and escapes the result to keep it one path
                // segment. For example, "a b" and "42" become "a%20b-42". A null cnic concatenates
                // as empty, giving "-42".
                var client = new RestClient("http://exam-portal.example/List/verifyThroughApp/" + Uri.EscapeDataString(cnic + "-" + testId));
                var request = new RestRequest
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json
                };
                request.AddHeader("content-type", "application/json");
                IRestResponse response = await client.ExecuteTaskAsync(request);
                // If the body deserializes to null, reading json.status throws, and the catch
                // rethrows that exception.
                statusResult json = JsonConvert.DeserializeObject<statusResult>(response.Content);
                var st = json.status;
                // The comparison is exact and case-sensitive, so "OK" takes the else branch.
                if (st == "ok")
                {
                    // A null or empty record list throws here. Only the first record gets Message,
                    // and the others keep whatever the JSON gave.
                    json.record[0].Message = st;
                    return json.record;
                }
                else
                {
                    // Any other status yields one record with only Message set. For example,
                    // "notfound" produces a single record whose other fields are all null.
                    statusFields fields = new statusFields()
                    {
                        Message = st
                    };
                    return new List<statusFields>() { fields };
                }
            }
            catch (Exception ex)
            {
                throw ex.InnerException ?? ex;
            }
        }
       
    }
}
