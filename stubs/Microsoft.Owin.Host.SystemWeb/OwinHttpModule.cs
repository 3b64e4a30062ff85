// Stand-in for Microsoft.Owin.Host.SystemWeb (not served here): OwinHttpModule runs the app that AppBuilder composes
// from the OwinStartup class for each request, and hands a request that it does not answer to ASP.NET's own handler.
using Owin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Compilation;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Microsoft.Owin.Host.SystemWeb
{
    public class OwinHttpModule : IHttpModule
    {
        private static readonly Lazy<AppFunc> App = new Lazy<AppFunc>(() =>
        {
            var startup = BuildManager.GetReferencedAssemblies().Cast<Assembly>()
                .Select(a => a.GetCustomAttribute<OwinStartupAttribute>()).First(a => a != null).StartupType;
            var builder = new AppBuilder();
            startup.GetMethod("Configuration").Invoke(Activator.CreateInstance(startup), new object[] { builder });
            return (AppFunc)builder.Build(typeof(AppFunc));
        });

        public void Init(HttpApplication application)
        {
            application.PostMapRequestHandler += (sender, e) =>
                application.Context.Handler = new OwinHandler(application.Context.Handler);
        }

        public void Dispose() { }

        private class OwinHandler : HttpTaskAsyncHandler
        {
            private readonly IHttpHandler next;

            public OwinHandler(IHttpHandler next)
            {
                this.next = next;
            }

            public override async Task ProcessRequestAsync(HttpContext context)
            {
                var request = context.Request;
                var env = new Dictionary<string, object>
                {
                    { "owin.RequestMethod", request.HttpMethod },
                    { "owin.RequestScheme", request.Url.Scheme },
                    { "owin.RequestPathBase", "" },
                    { "owin.RequestPath", request.Path },
                    { "owin.RequestQueryString", request.Url.Query.TrimStart('?') },
                    { "owin.RequestProtocol", request.ServerVariables["SERVER_PROTOCOL"] },
                    { "owin.RequestHeaders", request.Headers.AllKeys.ToDictionary(k => k, request.Headers.GetValues, StringComparer.OrdinalIgnoreCase) },
                    { "owin.RequestBody", request.InputStream },
                    { "owin.ResponseHeaders", new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase) },
                    { "owin.ResponseStatusCode", 200 },
                    { "owin.CallCancelled", CancellationToken.None },
                    { "owin.Version", "1.0" },
                    { "server.User", context.User },
                };
                var body = new ResponseStream(context.Response, env);
                env["owin.ResponseBody"] = body;
                await App.Value(env);
                var handler = next as IHttpAsyncHandler;
                if (body.Started || (int)env["owin.ResponseStatusCode"] != 404)
                {
                    body.Flush();
                }
                else if (handler != null)
                {
                    await Task.Factory.FromAsync(handler.BeginProcessRequest, handler.EndProcessRequest, context, null);
                }
                else
                {
                    next.ProcessRequest(context);
                }
            }
        }

        // Writes through to the HttpResponse, with the status and headers of the OWIN environment before the first byte.
        private class ResponseStream : Stream
        {
            private readonly HttpResponse response;
            private readonly IDictionary<string, object> env;

            public ResponseStream(HttpResponse response, IDictionary<string, object> env)
            {
                this.response = response;
                this.env = env;
            }

            public bool Started { get; private set; }
            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();

            public override void Write(byte[] buffer, int offset, int count)
            {
                Start();
                response.OutputStream.Write(buffer, offset, count);
            }

            public override void Flush()
            {
                Start();
                response.Flush();
            }

            private void Start()
            {
                if (Started)
                {
                    return;
                }
                Started = true;
                response.StatusCode = (int)env["owin.ResponseStatusCode"];
                foreach (var header in (IDictionary<string, string[]>)env["owin.ResponseHeaders"])
                {
                    foreach (var value in header.Value)
                    {
                        response.AppendHeader(header.Key, value);
                    }
                }
            }
        }
    }

    public class AppBuilder : IAppBuilder
    {
        private readonly List<Delegate> conversions;
        private readonly List<Tuple<Type, object[]>> middleware = new List<Tuple<Type, object[]>>();

        public AppBuilder() : this(new Dictionary<string, object>(), new List<Delegate>()) { }

        private AppBuilder(IDictionary<string, object> properties, List<Delegate> conversions)
        {
            Properties = properties;
            this.conversions = conversions;
            Properties["builder.AddSignatureConversion"] = new Action<Delegate>(conversions.Add);
        }

        public IDictionary<string, object> Properties { get; private set; }

        public IAppBuilder Use(object middleware, params object[] args)
        {
            this.middleware.Add(Tuple.Create((Type)middleware, args));
            return this;
        }

        public IAppBuilder New()
        {
            return new AppBuilder(Properties, conversions);
        }

        public object Build(Type returnType)
        {
            object app = new AppFunc(env =>
            {
                env["owin.ResponseStatusCode"] = 404;
                return Task.FromResult(0);
            });
            foreach (var entry in Enumerable.Reverse(middleware))
            {
                var ctor = entry.Item1.GetConstructors()[0];
                var instance = ctor.Invoke(entry.Item2.Prepend(Convert(app, ctor.GetParameters()[0].ParameterType)).ToArray());
                app = instance is OwinMiddleware ? instance : Delegate.CreateDelegate(typeof(AppFunc), instance, "Invoke");
            }
            return Convert(app, returnType);
        }

        private object Convert(object app, Type type)
        {
            return type.IsInstanceOfType(app) ? app : conversions.First(c =>
                c.GetType().GetGenericArguments()[0].IsInstanceOfType(app) && c.Method.ReturnType == type).DynamicInvoke(app);
        }
    }
}
