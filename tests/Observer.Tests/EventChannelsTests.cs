using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Observer;
using Xunit;

namespace Observer.Tests
{
    // EventChannels is static: every test uses channels of its own.
    public class EventChannelsTests
    {
        class Publisher : IPublisher { }

        class Subscriber : ISubscriber
        {
            public readonly List<ChannelEvent> Got = new List<ChannelEvent>();
            /// <summary>
            /// Throws is checked after the event is recorded, so a throwing subscriber still shows
            /// what it got.
            /// </summary>
            public bool Throws;
            public void ChannelNotification(ChannelEvent evt)
            {
                Got.Add(evt);
                if (Throws) throw new InvalidOperationException("subscriber failed");
            }
        }

        [Fact]
        public void Publish_ReachesSubscribersOfThatChannelOnly()
        {
            Subscriber saved = new Subscriber(), other = new Subscriber();
            Publisher pub = new Publisher();
            EventChannels.Register("pub.Saved", saved);
            EventChannels.Register("pub.Other", other);

            EventChannels.Publish(pub, "pub.Saved", "Saved", 42);

            ChannelEvent evt = Assert.Single(saved.Got);
            Assert.Same(pub, evt.Source);
            Assert.Equal("pub.Saved", evt.Channel);
            Assert.Equal("Saved", evt.Name);
            Assert.Equal(42, evt.Value);
            Assert.Empty(other.Got);
        }

        [Fact]
        public void UnRegister_And_UnRegisterAll_StopDelivery()
        {
            Subscriber gone = new Subscriber(), stays = new Subscriber(), all = new Subscriber();
            EventChannels.Register("unreg.A", gone);
            EventChannels.Register("unreg.A", stays);
            EventChannels.Register("unreg.A", all);
            EventChannels.Register("unreg.B", all);

            EventChannels.UnRegister("unreg.A", gone);
            // UnRegister leaves one channel; UnRegisterAll leaves every channel the subscriber is
            // on.
            EventChannels.UnRegisterAll(all);
            EventChannels.Publish(new ChannelEvent(new Publisher(), "unreg.A", "x", null));
            EventChannels.Publish(new ChannelEvent(new Publisher(), "unreg.B", "x", null));

            Assert.Empty(gone.Got);
            Assert.Empty(all.Got);
            Assert.Single(stays.Got);
        }

        /// <summary>
        /// NoInlining keeps this frame and its locals out of the test method, so only the
        /// WeakReference outlives the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static WeakReference RegisterUnheld(string channel)
        {
            // Created on a thread of its own, so no stack slot of the test keeps it alive.
            WeakReference wr = null;
            // wr is read after Join, which makes the thread's write visible here.
            Thread t = new Thread(() => { Subscriber s = new Subscriber(); EventChannels.Register(channel, s); wr = new WeakReference(s); });
            t.Start();
            t.Join();
            return wr;
        }

        [Fact]
        public void DeadSubscriber_IsPurgedOnPublish()
        {
            WeakReference dead = RegisterUnheld("purge.A");
            Subscriber live = new Subscriber();
            EventChannels.Register("purge.A", live);
            // Up to five collections; the loop stops as soon as the subscriber is gone.
            for (int i = 0; i < 5 && dead.IsAlive; i++) { GC.Collect(); GC.WaitForPendingFinalizers(); }
            Assert.False(dead.IsAlive); // the channel holds subscribers weakly

            // The assertion right after this Publish shows the dead entry is removed by it.
            EventChannels.Publish(new Publisher(), "purge.A", "x", 1);

            // mChannels maps a channel name to an ArrayList of its entries; one left means only
            // the live subscriber remains.
            Hashtable channels = (Hashtable)typeof(EventChannels).GetField("mChannels", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Single((ArrayList)channels["purge.A"]);
            Assert.Single(live.Got);
        }

        [Fact]
        public void AllChannelSubscriber_GetsEveryChannel_UntilUnregistered()
        {
            Subscriber all = new Subscriber();
            EventChannels.RegisterForAllChannels(all);
            try
            {
                // No subscriber is registered on this channel, yet the all-channel subscriber gets
                // it.
                EventChannels.Publish(new Publisher(), "all.NobodyListens", "x", 1);
                Assert.Equal("all.NobodyListens", Assert.Single(all.Got).Channel);
            }
            finally { EventChannels.UnregisterFromAllChannels(all); }
            EventChannels.Publish(new Publisher(), "all.NobodyListens", "x", 2);
            Assert.Single(all.Got);
        }

        class RecordingContext : SynchronizationContext
        {
            public int Sends;
            /// <summary>
            /// Runs the callback inline and counts it, so the test sees the publish went through
            /// the context.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) { Sends++; d(state); }
        }

        [Fact]
        public void Publish_GoesThroughTheAsyncOperationsContext_WhenSet()
        {
            RecordingContext ctx = new RecordingContext();
            SynchronizationContext old = SynchronizationContext.Current;
            Subscriber sub = new Subscriber();
            EventChannels.Register("async.A", sub);
            try
            {
                SynchronizationContext.SetSynchronizationContext(ctx);
                // The operation captures ctx as the current context at the moment it is created.
                EventChannels.mAsyncOp = AsyncOperationManager.CreateOperation(null);
                EventChannels.Publish(new Publisher(), "async.A", "x", 1);
            }
            finally
            {
                // Both are static or thread-wide, so they are reset before other tests publish.
                EventChannels.mAsyncOp = null;
                SynchronizationContext.SetSynchronizationContext(old);
            }
            Assert.Equal(1, ctx.Sends);
            Assert.Single(sub.Got);
        }

        [Fact]
        public void ThrowingSubscriber_DoesNotStopDeliveryToTheOthers()
        {
            Subscriber thrower = new Subscriber { Throws = true }, later = new Subscriber(), all = new Subscriber();
            EventChannels.Register("throw.A", thrower);
            EventChannels.Register("throw.A", later);
            // The all-channel subscriber must also be reached after the throw.
            EventChannels.RegisterForAllChannels(all);
            try
            {
                EventChannels.Publish(new Publisher(), "throw.A", "x", 1);
            }
            finally { EventChannels.UnregisterFromAllChannels(all); }
            Assert.Single(later.Got);
            Assert.Single(all.Got);
        }

        [Fact]
        public void Faults_DoubleRegister_ThrowingSubscriber_NullChannel_WrongArgs()
        {
            // A second Register of the same subscriber is ignored: one notification per event.
            Subscriber twice = new Subscriber();
            EventChannels.Register("fault.A", twice);
            EventChannels.Register("fault.A", twice);
            // A subscriber that throws does not reach the publisher.
            Subscriber thrower = new Subscriber { Throws = true };
            EventChannels.Register("fault.A", thrower);
            EventChannels.Publish(new Publisher(), "fault.A", "x", 1);
            Assert.Single(twice.Got);
            // The thrower was called once and its exception stayed inside Publish.
            Assert.Single(thrower.Got);

            // An event without a channel is dropped, not thrown.
            EventChannels.Publish(new ChannelEvent(new Publisher(), null, "x", 1));
            // Unregistering what was never registered leaves the channel alone.
            EventChannels.UnRegister("fault.A", new Subscriber());
            EventChannels.UnRegister("fault.Unknown", twice);
            EventChannels.Publish(new Publisher(), "fault.A", "x", 2);
            // Two: one per Publish, none for the duplicate registration.
            Assert.Equal(2, twice.Got.Count);

            // The callback form takes only ChannelEventArgs.
            Assert.Throws<InvalidCastException>(() => EventChannels.NotifySubscribers("fault.A"));
        }
    }
}
