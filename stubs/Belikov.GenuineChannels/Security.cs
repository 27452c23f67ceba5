// Stands in for Genuine Channels' security session context: the parameters (name, attributes,
// invocation timeout) of the security session that calls made on the current thread use, set for a
// block by SecurityContextKeeper and restored when it is disposed.
using System;

namespace Belikov.GenuineChannels.Security
{
    [Flags]
    public enum SecuritySessionAttributes
    {
        None = 0,
    }

    [Serializable]
    public class SecuritySessionParameters
    {
        public SecuritySessionParameters(string name, SecuritySessionAttributes attributes, TimeSpan timeout)
        {
            Name = name;
            Attributes = attributes;
            Timeout = timeout;
        }

        public string Name { get; private set; }

        public SecuritySessionAttributes Attributes { get; private set; }

        public TimeSpan Timeout { get; private set; }
    }

    public static class SecuritySessionServices
    {
        [ThreadStatic]
        private static SecuritySessionParameters mCurrentContext;

        /// <summary>The context calls use when none is set on the thread (zero timeout: the channel's own).</summary>
        public static readonly SecuritySessionParameters DefaultContext =
            new SecuritySessionParameters("DefaultContext", SecuritySessionAttributes.None, TimeSpan.Zero);

        /// <summary>The security session parameters of calls made on the current thread.</summary>
        public static SecuritySessionParameters CurrentContext
        {
            get { return mCurrentContext ?? DefaultContext; }
            internal set { mCurrentContext = value; }
        }
    }

    public class SecurityContextKeeper : IDisposable
    {
        private readonly SecuritySessionParameters mPrevious;
        private bool mDisposed;

        public SecurityContextKeeper(SecuritySessionParameters parameters)
        {
            mPrevious = SecuritySessionServices.CurrentContext;
            SecuritySessionServices.CurrentContext = parameters;
        }

        public void Dispose()
        {
            if (mDisposed) return;
            mDisposed = true;
            SecuritySessionServices.CurrentContext = mPrevious;
        }
    }
}
