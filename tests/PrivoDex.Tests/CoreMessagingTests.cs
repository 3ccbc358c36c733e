using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using Xunit;

namespace PrivoDex.Tests
{
    public class CoreMessagingTests
    {
        private class Ask { }

        private class Unanswered { }

        private class Note { }

        [Fact]
        public async Task RequestsReachTheirOneResponderAndEventsReachEverySubscriber()
        {
            using var host = new CoreHost(server: false);
            var broker = CoreHost.Get<IMessageBroker>();

            broker.RegisterResponder<Ask, string>(ask => Task.FromResult("answer"));
            Assert.Equal("answer", await broker.SendRequest<Ask, string>(new Ask()));
            Assert.Null(await broker.SendRequest<Unanswered, string>(new Unanswered()));
            Assert.Throws<InvalidOperationException>(() => broker.RegisterResponder<Ask, string>(ask => Task.FromResult("second")));
            Assert.Throws<InvalidOperationException>(() => broker.Subscribe<Ask>(ask => { }));

            var heard = new List<string>();
            Action<Note> first = note => heard.Add("first"), second = note => heard.Add("second");
            broker.Subscribe(first);
            broker.Subscribe(second);
            await broker.PublishAsync(new Note());
            broker.Unsubscribe(first);
            await broker.PublishAsync(new Note());
            Assert.Equal(new[] { "first", "second", "second" }, heard);
            Assert.Throws<InvalidOperationException>(() => broker.RegisterResponder<Note, bool>(note => Task.FromResult(true)));
        }

        [Fact]
        public async Task OfflineActionsWaitForTheUserToRetryOrCancel()
        {
            var status = NetworkStatus.Online;
            var answers = new Queue<(bool Answer, NetworkStatus Then)>();
            var buttons = new List<int>();
            var dialog = CoreFake<IDialogProvider>.Make((name, args) =>
            {
                buttons.Add(args.Length - 2);
                var (answer, then) = answers.Count > 0 ? answers.Dequeue() : (false, status);
                status = then;
                return Task.FromResult(answer);
            });
            using var host = new CoreHost(server: false, platform: CoreFake<IPlatformServices>.Make((name, args) => name == "get_DialogProvider" ? dialog : null));
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make((name, args) => name == "get_CurrentStatus" ? status : null));
            CoreHost.Get<ConnectivityAwareActionController>();
            var broker = CoreHost.Get<IMessageBroker>();
            var runs = 0;
            Task<bool> Act(bool canRetry = true) => broker.SendRequest<ConnectivityAwareActionMessage, bool>(new ConnectivityAwareActionMessage(() => runs++, canRetry));

            Assert.True(await Act());
            Assert.Equal((1, 0), (runs, buttons.Count));

            status = NetworkStatus.Offline;
            answers.Enqueue((true, NetworkStatus.Offline));
            answers.Enqueue((true, NetworkStatus.Slow));
            Assert.True(await Act());
            Assert.Equal(2, runs);
            Assert.Equal(new[] { 2, 2 }, buttons);

            status = NetworkStatus.Offline;
            Assert.False(await Act());
            Assert.False(await Act(canRetry: false));
            Assert.Equal(2, runs);
            Assert.Equal(new[] { 2, 2, 2, 1 }, buttons);
        }
    }
}
