// Stand-in for ModernHttpClient's NativeMessageHandler: the framework's HttpClientHandler does the work.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
