/*
 * Declares sending of a Unite Message, with success reported as a bool, plus the sender's
 * MessageSize.
 */
using Intel.Unite.Common.Command;

namespace ZalreDor.Interfaces
{
    public interface IMessagingService
    {
        int MessageSize { get; }
        bool TrySendMessage(Message message);
    }
}
