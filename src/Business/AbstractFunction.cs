using Microsoft.AspNet.SignalR.Hubs;
using SignalRChat.Model;
using SignalRChat.Utils;
using System.Web;

namespace SignalRChat.Business
{
    /// <summary>
    /// Base for hub-side senders; callers supply the caller's connection context. Replies use an
    /// empty name and carry the whole HubMessage as JSON.
    /// </summary>
    public abstract class AbstractFunction
    {
        protected IHubCallerConnectionContext<dynamic> Clients;
        protected HubCallerContext Context;
        protected AbstractFunction(IHubCallerConnectionContext<dynamic> clients, HubCallerContext context)
        {
            this.Clients = clients;
            this.Context = context;
        }
        /// <summary>
        /// Sends to every connection ID of the destination, because one user can hold several
        /// connections.
        /// </summary>
        public void SendToOneClient(HubMessage data)
        {
            for (int i = 0; i < data.Destination.ClientIDs.Count; i++)
            {
                Clients.Client(data.Destination.ClientIDs[i]).broadcastMessage("", JsonUtil.toString(data));
            }
        }
        public void SendToAllClient(HubMessage data)
        {            
            Clients.All.broadcastMessage("", JsonUtil.toString(data));
        }
    }
}
