// Stand-in for Mono.Android's Java.Lang: the base of every bound Java object.
using System;
using System.Runtime.CompilerServices;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        // Java's Object.toString: class name and identity hash, so two objects never share it.
        public override string ToString()
        {
            return GetType().FullName + "@" + RuntimeHelpers.GetHashCode(this).ToString("x");
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }
    }

    public sealed class String : Object
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
