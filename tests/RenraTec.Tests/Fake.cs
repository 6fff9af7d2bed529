using System;
using System.Reflection;

namespace RenraTec.Tests
{
    /// <summary>
    /// An interface implemented by one handler, for the app-side services (ICRDataContext and the
    /// like) that the tests stand in for.
    /// </summary>
    public class Fake<T> : DispatchProxy
    {
        private Func<MethodInfo, object[], object> handler;

        public static T Of(Func<MethodInfo, object[], object> handler)
        {
            T proxy = Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy).handler = handler;
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            return handler(method, args);
        }
    }
}
