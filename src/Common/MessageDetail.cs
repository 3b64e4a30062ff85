/*
 * Holds one message as a user name paired with its text, a plain data object with no behavior.
 */
namespace SignalRChat.Common
{
    public class MessageDetail
    {
        private string _UserName;
        private string _Message;
        /// <summary>
        /// Both setters store values unchanged, so null or empty strings are kept as given.
        /// </summary>
        public string UserName
        {
            get
            {
                return _UserName;
            }

            set
            {
                _UserName = value;
            }
        }
        public string Message
        {
            get
            {
                return _Message;
            }

            set
            {
                _Message = value;
            }
        }


    }


}
