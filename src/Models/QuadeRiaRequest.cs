/*
 * A command carrying one string, MessageProperty. It serializes itself with the injected
 * serializer and wraps the result in a broadcast Message addressed from and to this same module.
 */
using System;
using Intel.Unite.Common.Command;
using ZalreDor.Constants;
using Intel.Unite.Common.Command.Serialize;

namespace ZalreDor.Models
{
    public class QuadeRiaRequest : CommandBase
    {
        public string MessageProperty { get; set; }

        public QuadeRiaRequest(ICommandSerializer commandSerializer) : base(commandSerializer)
        {
        }

        public override Message ToMessage()
        {
            // The message is tagged MessageType.Json, and SourceId is left unset, unlike the
            // response. Guid.Parse runs on every call.
            return new Message()
            {
                Priority = MessagePriority.Normal,
                Data = CommandSerializer.Serialize(this),
                DataType = (uint)MessageType.Json,
                SourceModuleId = Guid.Parse(ModuleConstants.ModuleId),
                TargetId = MessageConstants.TargetBroadcastId,
                TargetModuleId = Guid.Parse(ModuleConstants.ModuleId)
            };
        }

        public override string PrintObject()
        {
            return GetType().Name;
        }
    }
}
