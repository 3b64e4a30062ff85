// Stand-in for Microsoft.Owin.Security (not served here): the data protection members that SignalR calls
// to protect its connection tokens, protecting for real with ProtectedData.
using Owin;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);

        byte[] Unprotect(byte[] protectedData);
    }

    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }

    public static class AppBuilderExtensions
    {
        public static IDataProtectionProvider GetDataProtectionProvider(this IAppBuilder app)
        {
            object provider;
            app.Properties.TryGetValue("security.DataProtectionProvider", out provider);
            return provider as IDataProtectionProvider;
        }
    }

    // The protector of Create(purposes) is a provider whose name holds the purposes: the name is the entropy.
    public class DpapiDataProtectionProvider : IDataProtectionProvider, IDataProtector
    {
        private readonly string appName;

        public DpapiDataProtectionProvider(string appName)
        {
            this.appName = appName;
        }

        public IDataProtector Create(params string[] purposes)
        {
            return new DpapiDataProtectionProvider(appName + "." + string.Join(".", purposes));
        }

        public byte[] Protect(byte[] userData)
        {
            return ProtectedData.Protect(userData, Encoding.UTF8.GetBytes(appName), DataProtectionScope.CurrentUser);
        }

        public byte[] Unprotect(byte[] protectedData)
        {
            return ProtectedData.Unprotect(protectedData, Encoding.UTF8.GetBytes(appName), DataProtectionScope.CurrentUser);
        }
    }
}
