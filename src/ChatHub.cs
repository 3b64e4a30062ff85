using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using SignalRChat.Model;
using SignalRChat.Utils;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace SignalRChat
{
    public class User
    {
        public User()
        {
        }
        public User(string Name, dynamic Client)
        {
            this.Name = Name;
            this.Client = Client;
        }
        public string Name { get; set; }
        public dynamic Client { get; set; }
    }
    public class ChatHub : Hub
    {
        public void Send(string name, string message)
        {
            // The limit of 3 keeps later colons in the last part: "sendmessto:abc:hi:there" gives
            // "sendmessto", "abc" and "hi:there".
            string[] strMess = message.Split(":".ToCharArray(), 3);

            switch (strMess[0])
            {
                case "sendmessall":
                    // Forwards everything after the first colon, so a message body that contains
                    // colons stays whole.
                    Clients.All.broadcastMessage(name, "showmess:" + message.Substring(strMess[0].Length + 1));
                    break;
                case "sendmessto":
                    Clients.Client(strMess[1]).broadcastMessage(name, "showmess:" + strMess[2]);
                    break;
                // Unrecognised prefixes are dropped silently.
                default:
                    break;
            }
        }

    }
}
