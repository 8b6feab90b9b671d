using System;
using System.Net;

namespace jalriNor.Net
{
    /// <summary>
    /// Http request creator.
    /// </summary>
    public class HttpRequestCreator : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            return WebRequest.CreateHttp(uri);
        }
    }
}
