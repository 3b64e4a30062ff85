// Stand-in for the AppBuilder of Microsoft.Owin.Host.SystemWeb (not served here): records the middleware
// and signature conversions that the startup registers, and composes them into one app.
using Owin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Microsoft.Owin.Host.SystemWeb
{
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
