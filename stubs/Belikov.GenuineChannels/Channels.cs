// Stands in for Genuine Channels' remoting channels: a channel keeps its configuration properties
// (e.g. InvocationTimeout) and a transport context whose parameter provider holds the transport
// parameters set on it, and carries calls over a plain .NET Remoting TcpChannel underneath.
// GenuineTcpChannel has the constructor a remoting configuration file uses to register a channel.
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using Belikov.GenuineChannels.Parameters;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.Parameters
{
    public enum GenuineParameter
    {
        SendingTimeout,
    }

    public interface IParameterProvider
    {
        object this[GenuineParameter genuineParameter] { get; set; }
    }

    public class DefaultParameterProvider : IParameterProvider
    {
        private readonly Hashtable mParameters = Hashtable.Synchronized(new Hashtable());

        public object this[GenuineParameter genuineParameter]
        {
            get { return mParameters[genuineParameter]; }
            // This stub only stores the value: the TcpChannel that carries the calls never
            // receives it. Genuine Channels applies its transport parameters to its own
            // connections.
            set { mParameters[genuineParameter] = value; }
        }
    }
}

namespace Belikov.GenuineChannels.TransportContext
{
    public interface ITransportContext
    {
        IParameterProvider IParameterProvider { get; }
    }
}

namespace Belikov.GenuineChannels.DotNetRemotingLayer
{
    public abstract class BasicChannelWithSecurity : IChannelSender, IChannelReceiver
    {
        private readonly IChannelSender mSender;
        private readonly IChannelReceiver mReceiver;

        protected BasicChannelWithSecurity(IDictionary properties, IChannelSender underlyingChannel)
        {
            Properties = properties == null ? new Hashtable() : new Hashtable(properties);
            ITransportContext = new PlainTransportContext();
            mSender = underlyingChannel;
            mReceiver = underlyingChannel as IChannelReceiver;
        }

        public IDictionary Properties { get; private set; }

        public ITransportContext ITransportContext { get; private set; }

        public string ChannelName { get { return mSender.ChannelName; } }

        public int ChannelPriority { get { return mSender.ChannelPriority; } }

        public object ChannelData { get { return mReceiver == null ? null : mReceiver.ChannelData; } }

        public string Parse(string url, out string objectURI)
        {
            return mSender.Parse(url, out objectURI);
        }

        public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
        {
            return mSender.CreateMessageSink(url, remoteChannelData, out objectURI);
        }

        public string[] GetUrlsForUri(string objectURI)
        {
            return mReceiver == null ? new string[0] : mReceiver.GetUrlsForUri(objectURI);
        }

        public void StartListening(object data)
        {
            if (mReceiver != null) mReceiver.StartListening(data);
        }

        public void StopListening(object data)
        {
            if (mReceiver != null) mReceiver.StopListening(data);
        }

        private class PlainTransportContext : ITransportContext
        {
            private readonly IParameterProvider mParameterProvider = new DefaultParameterProvider();

            public IParameterProvider IParameterProvider { get { return mParameterProvider; } }
        }
    }
}

namespace Belikov.GenuineChannels.GenuineTcp
{
    public class GenuineTcpChannel : DotNetRemotingLayer.BasicChannelWithSecurity
    {
        public GenuineTcpChannel(IDictionary properties, IClientChannelSinkProvider clientSinkProvider, IServerChannelSinkProvider serverSinkProvider)
            : base(properties, new TcpChannel(TcpProperties(properties), clientSinkProvider, serverSinkProvider))
        {
        }

        /// <summary>Named "gtcp" unless configured otherwise, so it does not clash with a plain tcp channel.</summary>
        private static IDictionary TcpProperties(IDictionary properties)
        {
            Hashtable tcpProperties = properties == null ? new Hashtable() : new Hashtable(properties);
            if (!tcpProperties.Contains("name")) tcpProperties["name"] = "gtcp";
            return tcpProperties;
        }
    }
}
