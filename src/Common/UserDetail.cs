/*
 * Pairs a connection id with a user name, a plain data object with no behavior of its own.
 */
namespace SignalRChat.Common
{
    public class UserDetail
    {
        private string _ConnectionId;
        private string _UserName;
        /// <summary>
        /// Stored as given with no checks, so nothing here keeps ids unique or non-null.
        /// </summary>
        public string ConnectionId
        {
            get
            {
                return _ConnectionId;
            }

            set
            {
                _ConnectionId = value;
            }
        }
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


    }


}
