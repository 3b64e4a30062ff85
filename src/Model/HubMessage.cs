using SignalRChat.Utils;
using System.Web;

namespace SignalRChat.Model
{
    public class HubMessage
    {
        public string Method { get; set; }
        public string Message { get; set; }
        public OnlineUser Destination { get; set; }
        public OnlineUser Sender { get; set; }
        /// <summary>
        /// True only when both sender and destination are registered, matched as IsExistUser does.
        /// </summary>
        public bool IsOnlineUser
        {
            get
            {
                return FunctionUtil.IsExistUser(Sender) && FunctionUtil.IsExistUser(Destination);
            }
            
        }
    }
}
