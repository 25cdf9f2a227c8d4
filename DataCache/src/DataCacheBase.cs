using System;
using Entity;

namespace DataCache
{
    /// <summary>
    /// Base of the DC singletons. DataCache cannot reference View, so View's pipe sets PipeSend
    /// at start; until then SendMessage sends nothing.
    /// </summary>
    public class DataCacheBase : PropertyChangedBase
    {
        public static Action<int, string> PipeSend;

        protected void SendMessage(int code, string data)
        {
            PipeSend?.Invoke(code, data);
        }
    }
}
