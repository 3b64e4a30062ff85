using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace SignalRChat.Utils
{
    public class RequestUtils
    {
        /// <summary>
        /// Params searches the query string, form, cookies and server variables. A missing or empty
        /// value returns "", never null.
        /// </summary>
        public static string GetParameter(HttpRequest request, string paramName)
        {
            string paramValue = request.Params[paramName];
            if (paramValue == null || paramValue == "")
            {
                paramValue = "";
            }

            return paramValue;
        }
    }
}
