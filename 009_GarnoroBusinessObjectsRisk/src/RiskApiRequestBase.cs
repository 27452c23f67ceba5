/*
 * Holds the request logic shared by each API entity. A subclass names its endpoint through GetUri,
 * and this base checks that the provider is online, builds the path and sends it through
 * HttpRequestHandler. It then deserialises the UTF-8 JSON body either as one T or as a TU wrapper
 * whose Results are cast to T. The connection provider singleton is captured at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace Garnoro.BusinessObjects.Risk
{
    public abstract class RiskApiRequestBase<T, TU> : IRiskApiRequest<T>
        where T : IApiJsonObject
        where TU : IApiJsonCollectionWrapper
    {
        public IApiConnectionProvider ConnectionProvider { get; private set; }

        /// <summary>
        /// This is a static member of a generic class, so each closed type, such as the Risk
        /// request, keeps its own value. Changing it for one entity type leaves the others at 9999.
        /// </summary>
        public static int MaxPageSize { get; set; }

        static RiskApiRequestBase()
        {
            MaxPageSize = 9999;
        }

        protected RiskApiRequestBase()
        {
            ConnectionProvider = RiskApiConnectionProvider.Instance();
        }

        /// <summary>
        /// Throws if the provider is offline or still initialising, then requests GetUri()/id, for
        /// example Risk/42.
        /// </summary>
        public T GetObjectById(int id)
        {
            ThrowExceptionIfApiOffline();

            return GetObjectInternal(id);
        }

        public virtual IEnumerable<T> GetCollection()
        {
            return GetCollection(String.Empty);
        }

        /// <summary>
        /// The offline check runs here, before any request is built.
        /// </summary>
        protected IEnumerable<T> GetCollection(string paramters)
        {
            ThrowExceptionIfApiOffline();

            return GetCollectionInternal(paramters);
        }

        protected abstract string GetUri();


        private T GetObjectInternal(int id)
        {
            var requestHandler = new HttpRequestHandler();

            T returnValue;

            using (var stream = requestHandler.MakeRequest(ConnectionProvider.ApiUrl, String.Format("{0}/{1}", GetUri(), id), ConnectionProvider.ApiKey)) 
            {
                stream.Position = 0;

                var responseValue = Encoding.UTF8.GetString(stream.ToArray());

                var serializer = new JavaScriptSerializer();

                returnValue = serializer.Deserialize<T>(responseValue);
            }

            return returnValue;
        }

        private IEnumerable<T> GetCollectionInternal(string paramters)
        {
            // Returns an empty list instead of calling the API when either setting is missing.
            if(String.IsNullOrEmpty(ConnectionProvider.ApiUrl) || String.IsNullOrEmpty(ConnectionProvider.ApiKey))
                    return new List<T>();

            var requestHandler = new HttpRequestHandler();
            IEnumerable<T> returnValue;
            // The page size always comes first. No filter gives ?pageSize=9999, and orgUnitId=5
            // gives ?pageSize=9999&orgUnitId=5, appended directly to the endpoint name.
            paramters = String.IsNullOrEmpty(paramters)
                ? String.Format("?pageSize={0}", MaxPageSize)
                : String.Format("?pageSize={0}&{1}", MaxPageSize, paramters);

            using (var stream = requestHandler.MakeRequest(ConnectionProvider.ApiUrl, String.Format("{0}{1}", GetUri(), paramters),ConnectionProvider.ApiKey))
            {
                stream.Position = 0;

                var responseValue = Encoding.UTF8.GetString(stream.ToArray());

                var serializer = new JavaScriptSerializer();

                // Cast runs lazily, so an item that is not a T fails only when the caller
                // enumerates the result.
                returnValue = serializer.Deserialize<TU>(responseValue).Results.Cast<T>();
            }

            return returnValue;
        }

        private void ThrowExceptionIfApiOffline()
        {
            if (!ConnectionProvider.ApiOnline)
                throw new Exception("Api is not online, please check the server.config for api url and key and check these are valid and accessible");
        }
    }
}
