/*
 * Temporarily raises the invocation timeout of the first registered BasicChannelWithSecurity and
 * later restores it. SetChannelTimeout stores the earlier timeout string in a static field. That
 * field marks a raise as active and holds the value ResetChannelTimeout writes back, so calls must
 * pair Set and then Reset.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Remoting.Channels;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.Parameters;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>GenuineChannelsHelper</summary>
    public static class GenuineChannelsHelper
    {
        private static string mChannelTimeout;

        /// <summary>
        /// Sets the channel timeout.
        /// </summary>
        /// <param name="newTimeout">The new timeout in milliseconds.</param>
        public static void SetChannelTimeout(int newTimeout)
        {
            // A second Set before Reset returns here, so the first saved value is never
            // overwritten.
            if (!String.IsNullOrEmpty(mChannelTimeout))
                return;// i.e. setting timeout is allowed once

            var ch = GetGenuineChannel();

            if (ch is null || !ch.Properties.Contains("InvocationTimeout"))
                return;

            var channelTimeout = ch.Properties["InvocationTimeout"].ToString();

            // Only raises: a channel at 60000 asked for 30000 stays unchanged and saves nothing,
            // so a later Reset does nothing.
            if (int.Parse(channelTimeout) > newTimeout)
                return;

            ch.Properties["InvocationTimeout"] = newTimeout.ToString(CultureInfo.InvariantCulture);
            // The sending timeout is updated alongside so both limits match.
            ch.ITransportContext.IParameterProvider[GenuineParameter.SendingTimeout] = TimeSpan.FromMilliseconds(newTimeout);

            mChannelTimeout = channelTimeout;
        }

        /// <summary>
        /// Resets the channel timeout
        /// </summary>
        public static void ResetChannelTimeout()
        {
            if (String.IsNullOrEmpty(mChannelTimeout))
                return;

            var ch = GetGenuineChannel();
            ch.Properties["InvocationTimeout"] = mChannelTimeout;
            ch.ITransportContext.IParameterProvider[GenuineParameter.SendingTimeout] = TimeSpan.FromMilliseconds(int.Parse(mChannelTimeout));

            mChannelTimeout = null;
        }

        private static BasicChannelWithSecurity GetGenuineChannel()
        {
            return ChannelServices.RegisteredChannels.OfType<BasicChannelWithSecurity>().FirstOrDefault();
        }

    }
}
