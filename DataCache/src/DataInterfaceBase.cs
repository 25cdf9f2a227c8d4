using System;
using Common;
using Newtonsoft.Json;

namespace DataCache
{
    /// <summary>
    /// Shared dispatch for pipe messages (CyroTro's DataInterfaceBase, taking the message's string
    /// data). Handler exceptions are logged and never rethrown.
    /// </summary>
    public class DataInterfaceBase
    {
        protected virtual void ExecuteEvent(Delegate d)
        {
            try
            {
                d?.DynamicInvoke();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(d.ToString() + "errorInfo：", ex);
            }
        }

        /// <summary>
        /// The data is passed as the single argument, so the delegate must take one string.
        /// </summary>
        protected virtual void ExecuteEvent(string data, Delegate d)
        {
            try
            {
                d?.DynamicInvoke(data);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(d.ToString() + "errorInfo：", ex);
            }
        }

        /// <summary>
        /// Deserialization sits outside the try, so malformed JSON throws to the caller.
        /// </summary>
        protected virtual void ExecuteEvent<T>(string data, Delegate d)
        {
            var retObj = JsonConvert.DeserializeObject<T>(data);
            try
            {
                d?.DynamicInvoke(retObj);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(d.ToString() + "errorInfo：", ex);
            }
        }
    }
}
