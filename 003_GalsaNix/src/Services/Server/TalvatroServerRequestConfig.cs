/*
 * Per-request options for TalvatroServer: whether the session token is appended, and which
 * converters handle the request and response bodies. By default the token is appended and both
 * bodies use JSON.
 */
namespace GalsaNix.Services.Server
{
    public class TalvatroServerRequestConfig
    {
        public TalvatroServerRequestConfig()
        {
            AddToken = true;
            RequestContentType = ContentType.Json;
            ResponseContentType = ContentType.Json;
        }

        public enum ContentType
        {
            Json,
            ByteArray
        }

        public bool AddToken { get; set; }
        public ContentType RequestContentType { get; set; }
        public ContentType ResponseContentType { get; set; }
    }
}
