using Microsoft.AspNet.SignalR.Hubs;
using System.Web;

namespace SignalRChat.Business
{
    /// <summary>
    /// FunctionUtil.Execute looks up and invokes this class's public methods by name.
    /// </summary>
    public class FunctionProcess
    {
        public FunctionProcess()
        {
            
        }

    }
}
