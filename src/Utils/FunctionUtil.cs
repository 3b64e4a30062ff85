using Microsoft.AspNet.SignalR.Hubs;
using SignalRChat.Business;
using SignalRChat.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;

namespace SignalRChat.Utils
{
    public class FunctionUtil
    {
        /// <summary>
        /// methodName must name a public FunctionProcess method, and param must match its
        /// parameters.
        /// </summary>
        public static void Execute(string methodName, object[] param, IHubCallerConnectionContext<dynamic> clients, HubCallerContext context)
        {
            FunctionProcess currentInstance = new FunctionProcess();
            MethodInfo method = currentInstance.GetType().GetMethod(methodName);
            method.Invoke(currentInstance, param);
        }

        /// <summary>
        /// A match needs the same account name and computer name. When the user has client IDs,
        /// only the first one is checked against the matched entries' IDs.
        /// </summary>
        public static bool IsExistUser(OnlineUser user)
        {
            List<OnlineUser> userinfoList = Global.Users.Where(re => re.AccountName == user.AccountName && re.ComputerName == user.ComputerName).ToList();

            if (userinfoList.Count > 0)
            {
                // With no client IDs, the name match alone is enough.
                if (user.ClientIDs.Count == 0)
                    return true;
                for (int i = 0; i < userinfoList.Count; i++)
                {
                    if (userinfoList[i].ClientIDs.Contains(user.ClientIDs[0]))
                        return true;
                }
            }
            else
            {
                return false;
            }
            return false;
        }
    }
}
