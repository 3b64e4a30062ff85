using System.Collections.Generic;
using System.Web;

namespace SignalRChat.Model
{
    public class OnlineUser
    {
        /// <summary>
        /// Starts with an empty list so callers can add IDs without a null check.
        /// </summary>
        public OnlineUser()
        {
            ClientIDs = new List<string>();
        }
        public List<string> ClientIDs { get; set; }
        public string ComputerName { get; set; }
        public string AccountName { get; set; }
        public string ClientRole { get; set; }
    }
}
