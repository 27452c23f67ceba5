using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using OblaVo.Observer;
using Xunit;

namespace OblaVo.Observer.Tests
{
    /// <summary>
    /// EventChannels is static and shared by every test here, so each test uses channel names of
    /// its own.
    /// </summary>
    public class EventChannelsTests
    {
        private class Publisher : IPublisher { }

        private class Subscriber : ISubscriber
        {
            public readonly List<string> Received = new List<string>();
            public void ChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
            {
                // A trailing ? marks a sender that is not the Publisher, so a wrong sender shows
                // up in the expected strings.
                Received.Add(channelName + ":" + e.Name + "=" + e.Value + (sender is Publisher ? "" : "?"));
            }
        }

        // Reads the channel list the purge loop prunes.
        private class Channels : EventChannels
        {
            public static bool Has(string channelName) { return mChannels != null && mChannels.Contains(channelName); }
        }

        // Runs each sent callback on a thread of its own, as a UI thread would, and waits for it.
        private class OtherThreadContext : SynchronizationContext
        {
            public override void Send(SendOrPostCallback d, object state)
            {
                // Join makes Send wait for the callback, as Send must.
                var t = new Thread(() => d(state)) { IsBackground = true };
                t.Start();
                t.Join();
            }
        }

        static EventChannelsTests()
        {
            // The first multicast delegate starts the purge loop's BackgroundWorker. Started on a thread
            // without xunit's SynchronizationContext, which would otherwise wait for the endless worker.
            var t = new Thread(() => new WeakMulticastDelegate());
            t.Start();
            t.Join();
        }

        [Fact]
        public void PublishReachesAllEventsAndNamedSubscribersOfTheChannel()
        {
            var all = new Subscriber();
            var named = new Subscriber();
            var other = new Subscriber();
            EventChannels.Subscribe("Incident", all);
            EventChannels.Subscribe("Incident", named, "Saved");
            EventChannels.Subscribe("Action", other);

            EventChannels.Publish("Incident", new Publisher(), "Saved", 7);
            EventChannels.Publish("Incident", new Publisher(), "Deleted");

            // A publish without a value prints nothing after the =.
            Assert.Equal(new[] { "Incident:Saved=7", "Incident:Deleted=" }, all.Received);
            Assert.Equal(new[] { "Incident:Saved=7" }, named.Received);
            Assert.Empty(other.Received);
        }

        [Fact]
        public void APublishMarshalledToTheContextsThreadReachesTheSubscriber()
        {
            var s = new Subscriber();
            EventChannels.Subscribe("Marshalled", s);
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new OtherThreadContext());
            // The operation captures OtherThreadContext when created; the old context is restored
            // at once so only the operation carries it.
            EventChannels.mAsyncOp = AsyncOperationManager.CreateOperation(null);
            SynchronizationContext.SetSynchronizationContext(previous);
            try
            {
                // Run on a pool thread and bounded at ten seconds, so a deadlock in the marshalled
                // call fails the test instead of hanging it.
                Assert.True(Task.Run(() => EventChannels.Publish("Marshalled", new Publisher(), "Saved")).Wait(10000));
            }
            finally
            {
                // Reset because the field is static and the other tests publish without it.
                EventChannels.mAsyncOp = null;
            }
            Assert.Equal(new[] { "Marshalled:Saved=" }, s.Received);
        }

        [Fact]
        public void ACollectedSubscriberIsPurgedAndItsChannelDroppedWhileLiveOnesStay()
        {
            var live = new Subscriber();
            EventChannels.Subscribe("Kept", live);
            // Subscribed on another thread so no stack slot keeps it alive.
            var t = new Thread(() => EventChannels.Subscribe("Purged", new Subscriber(), "Saved"));
            t.Start();
            t.Join();
            Assert.True(Channels.Has("Purged"));

            var watch = Stopwatch.StartNew();
            // The purge runs on the background worker at its own pace, so collection is repeated
            // for up to 30 seconds.
            while (Channels.Has("Purged") && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Thread.Sleep(200);
            }

            Assert.False(Channels.Has("Purged"));
            // Purging one channel leaves channels with live subscribers in place.
            Assert.True(Channels.Has("Kept"));
            EventChannels.Publish("Kept", new Publisher(), "Saved");
            Assert.Equal(new[] { "Kept:Saved=" }, live.Received);
        }

        [Fact]
        public void ASubscriberOnBothAllEventsAndTheEventOrTwiceIsNotifiedOnce()
        {
            var s = new Subscriber();
            EventChannels.Subscribe("Twice", s);
            EventChannels.Subscribe("Twice", s, "Saved");
            EventChannels.Subscribe("Twice", s, "Saved");

            EventChannels.Publish("Twice", new Publisher(), "Saved");

            Assert.Single(s.Received);
            // The duplicate subscription is stored once, not counted twice.
            Assert.Equal(1, EventChannels.GetSubscriberCount("Twice", "Saved"));
        }

        [Fact]
        public void UnsubscribingStopsNotificationsAndDropsTheEmptyChannel()
        {
            var a = new Subscriber();
            var b = new Subscriber();
            EventChannels.Subscribe("Gone", a, "Saved", "Deleted");
            EventChannels.Subscribe("Gone", b, "Saved");

            // Removing one name leaves the subscriber on its other names.
            EventChannels.Unsubscribe("Gone", a, "Saved");
            EventChannels.Publish("Gone", new Publisher(), "Saved");
            EventChannels.Publish("Gone", new Publisher(), "Deleted");
            Assert.Equal(new[] { "Gone:Deleted=" }, a.Received);
            Assert.Equal(new[] { "Gone:Saved=" }, b.Received);

            // With no names the subscriber leaves every event of the channel.
            EventChannels.Unsubscribe("Gone", a);
            EventChannels.Unsubscribe("Gone", b);
            // The channel is dropped once its last subscriber leaves.
            Assert.False(Channels.Has("Gone"));
            EventChannels.Publish("Gone", new Publisher(), "Deleted");
            Assert.Single(a.Received);
        }
    }
}
