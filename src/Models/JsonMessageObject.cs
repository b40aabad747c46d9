/*
 * A bare data holder with one public string field, sharing the name MessageProperty with the
 * request and response commands.
 */
using Intel.Unite.Common.Command;
using ZalreDor.Constants;
using Intel.Unite.Common.Command.Serialize;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZalreDor.Models
{
    public class JsonMessageObject
    {
        public string MessageProperty;
    }
}
