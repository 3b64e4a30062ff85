using System.Web;

namespace SignalRChat.Utils
{
    public class CookieUtil
    {
        /// <summary>
        /// Reads the request cookie and returns "" when it is absent. Writes go to the response, so
        /// the client sends the value on later requests.
        /// </summary>
        public static string AccountName
        {
            get
            {
                if (HttpContext.Current.Request.Cookies["accountName"] == null)
                    return "";

                return HttpContext.Current.Request.Cookies["accountName"].Value;
            }
            set
            {
                if (HttpContext.Current.Response.Cookies["accountName"] == null)
                {
                    var cookie = new HttpCookie("accountName");                    
                    HttpContext.Current.Response.Cookies.Add(cookie);                    
                }
                HttpContext.Current.Response.Cookies["accountName"].Value = value;
            }
        }
    }
}
