using SignalRChat.Model;
using System.Collections.Generic;
using System.Web;

namespace SignalRChat
{
    public class Global : HttpApplication
    {
        public static List<OnlineUser> Users = new List<OnlineUser>();
    }
}
