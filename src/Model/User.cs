using System.Web;

namespace SignalRChat.Model
{
    /// <summary>
    /// Separate from SignalRChat.User in ChatHub.cs; both classes here are empty.
    /// </summary>
    public class User
    {
        public User() { }
    }
    public class UserList
    {
        public UserList() { }
    }
}
