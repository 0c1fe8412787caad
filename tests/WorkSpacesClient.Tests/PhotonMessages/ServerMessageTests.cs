/*
 * Checks that a Thrift ServerMessage survives a JSON-protocol round trip through an in-memory
 * buffer, and that decoding refuses a payload without a message type. Write serialises any TBase
 * into a buffer. ReadAsClientDoes decodes those bytes as a ServerMessage, so a decoding failure
 * surfaces as an AggregateException from Wait.
 */
using Photon.DataChannel.Messages;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport.Client;

namespace WorkSpacesClient.Tests.PhotonMessages
{
    public class ServerMessageTests
    {
        private static ServerMessage ReadAsClientDoes(byte[] payload)
        {
            var protocol = new TJsonProtocol(new TMemoryBufferTransport(payload, new TConfiguration()));
            var message = new ServerMessage();
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
            {
                // Wait wraps any protocol failure in an AggregateException, and the 10-second
                // token ends a read that never completes.
                message.ReadAsync(protocol, cts.Token).Wait(cts.Token);
            }
            return message;
        }

        private static byte[] Write(TBase message)
        {
            var transport = new TMemoryBufferTransport(new TConfiguration());
            message.WriteAsync(new TJsonProtocol(transport), CancellationToken.None).Wait();
            return transport.GetBuffer();
        }

        [Fact]
        public void ProfileLoadStatusMessageRoundTripsThroughJson()
        {
            var sent = new ServerMessage(ServerMessageType.NotifyUserProfileLoadStatus)
            {
                NotifyUserProfileLoadStatusMessage = new NotifyUserProfileLoadStatusMessage(UserProfileLoadStatus.IN_PROGRESS)
            };

            var received = ReadAsClientDoes(Write(sent));

            Assert.Equal(ServerMessageType.NotifyUserProfileLoadStatus, received.MessageType);
            Assert.Equal(UserProfileLoadStatus.IN_PROGRESS, received.NotifyUserProfileLoadStatusMessage.UserProfileLoadStatus);
        }

        [Fact]
        public void MessageWithoutMessageTypeIsRefused()
        {
            // This payload carries no ServerMessage type field, so reading it as a ServerMessage
            // throws TProtocolException.
            var payload = Write(new LogonMessage());

            var error = Assert.Throws<AggregateException>(() => ReadAsClientDoes(payload));

            Assert.IsType<TProtocolException>(error.InnerException);
        }
    }
}
