/*
 * Wraps the platform's IMessageSender: MessageSize and TrySendMessage read from and call the
 * sender given at construction. The sender's bool result is returned unchanged.
 */
using ZalreDor.Interfaces;
using Intel.Unite.Common.Command;

namespace ZalreDor.Services
{
    public class MessagingService : IMessagingService
    {
        private IMessageSender _sender;
        public MessagingService(IMessageSender sender)
        {
            _sender = sender;
        }

        public int MessageSize { get { return _sender.MessageSize; } }

        public bool TrySendMessage(Message message)
        {
            return _sender.TrySendMessage(message);
        }
    }
}
