// Stand-in for the hub SDK's command and messaging types (Intel.Unite.Common.Command): messages
// between the module and its clients, and the commands that become them.
using Intel.Unite.Common.Command.Serialize;
using Newtonsoft.Json;
using System;
using System.Text;

namespace Intel.Unite.Common.Command
{
    public enum MessagePriority { Normal }

    /// <summary>
    /// The kind of data a message carries; the value travels as Message.DataType.
    /// </summary>
    public enum MessageType { Json = 1, Read = 2 }

    public static class MessageConstants
    {
        /// <summary>
        /// Target of a message meant for every instance of the target module.
        /// </summary>
        public static readonly Guid TargetBroadcastId = new Guid("ffffffff-ffff-ffff-ffff-ffffffffffff");
    }

    public class Message
    {
        public MessagePriority Priority { get; set; }
        public byte[] Data { get; set; }
        public uint DataType { get; set; }
        public Guid SourceId { get; set; }
        public Guid SourceModuleId { get; set; }
        public Guid TargetId { get; set; }
        public Guid TargetModuleId { get; set; }
    }

    /// <summary>
    /// A command that turns itself into a message, its data written by the serializer it is given.
    /// </summary>
    public abstract class CommandBase
    {
        protected CommandBase(ICommandSerializer commandSerializer)
        {
            CommandSerializer = commandSerializer;
        }

        protected ICommandSerializer CommandSerializer { get; }

        public abstract Message ToMessage();

        public abstract string PrintObject();
    }

    public interface IMessageSender
    {
        /// <summary>
        /// The largest Data, in bytes, that one message may carry.
        /// </summary>
        int MessageSize { get; }

        bool TrySendMessage(Message message);
    }
}

namespace Intel.Unite.Common.Command.Serialize
{
    public interface ICommandSerializer
    {
        byte[] Serialize(CommandBase command);
    }

    /// <summary>
    /// Writes a command's public properties as UTF-8 JSON.
    /// </summary>
    public class JsonCommandSerializer : ICommandSerializer
    {
        public byte[] Serialize(CommandBase command)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(command));
        }
    }
}
