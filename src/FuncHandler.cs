using Microsoft.AspNet.SignalR.Hubs;
using SignalRChat.Model;
using SignalRChat.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;

namespace SignalRChat
{
    /// <summary>
    /// Registers a client's connection ID under its host name and account name.
    /// </summary>
    public class FuncHandler : IHttpHandler
    {
        private HttpRequest request;

        private HttpResponse response;

        public void ProcessRequest(HttpContext context)
        {
            this.request = context.Request;
            this.response = context.Response;
            // GetParameter returns "" rather than null for a missing parameter.
            if (RequestUtils.GetParameter(this.request, "Method") != null)
            {
                switch (RequestUtils.GetParameter(this.request, "Method"))
                {
                    case "SendClientInfo":
                        OnlineUser currUser = new OnlineUser();
                        currUser.ComputerName = this.request.UserHostName;
                        currUser.AccountName = RequestUtils.GetParameter(this.request, "AccountName");
                        // A user is identified by host name plus account name; a repeat
                        // registration adds the new connection ID to the existing entry.
                        if (FunctionUtil.IsExistUser(currUser))
                        {
                            IEnumerable<OnlineUser> source = 
                                from re in Global.Users
                                where re.ComputerName == currUser.ComputerName && re.AccountName == currUser.AccountName
                                select re;
                            OnlineUser item = source.First();
                            item.ClientIDs.Add(RequestUtils.GetParameter(this.request, "Message"));
                            return;
                        }
                        // The cookie is written only for a new user.
                        CookieUtil.AccountName = currUser.AccountName;
                        currUser.ClientIDs.Add(RequestUtils.GetParameter(this.request, "Message"));
                        Global.Users.Add(currUser);
                        return;
                }
            }
        }

        /// <summary>
        /// Not reusable, because request and response are kept in fields for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
