/*
 * Counterpart of the request command: serializes its MessageProperty and wraps it in a broadcast
 * Message from and to this module.
 */
using System;
using Intel.Unite.Common.Command;
using ZalreDor.Constants;
using Intel.Unite.Common.Command.Serialize;

namespace ZalreDor.Models
{
    public class QuadeRiaResponse : CommandBase
    {
        public string MessageProperty { get; set; }
        public QuadeRiaResponse(ICommandSerializer commandSerializer) : base(commandSerializer)
        {
        }

        public override Message ToMessage()
        {
            // Differs from the request in two fields. SourceId is also set to the module id, and
            // DataType is MessageType.Read rather than Json.
            return new Message()
            {
                Priority = MessagePriority.Normal,
                SourceId = Guid.Parse(ModuleConstants.ModuleId),
                Data = CommandSerializer.Serialize(this),
                DataType = (uint)MessageType.Read,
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
