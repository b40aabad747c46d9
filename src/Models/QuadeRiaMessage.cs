/*
 * Maps lower-camel-case command words to RemoteMessage values. Static readonly fields mirror each
 * enum member except Unknown. FromString is the only conversion; it matches exact strings and
 * falls back to Unknown.
 */
namespace ZalreDor.Models
{
    public static class QuadeRiaMessage
    {
        /// <summary>
        /// Only Open is given an explicit value, and the rest follow in order: Close is 1125, Stop
        /// is 1134 and Unknown is 1135. Reordering the members shifts these numbers.
        /// </summary>
        public enum RemoteMessage { Open = 1124, Close, ZoomIn, ZoomOut, RotateLeft, RotateRight, Pause, Focus, Takesnapshot, Record, Stop, Unknown };
        public static readonly RemoteMessage Open = RemoteMessage.Open;
        public static readonly RemoteMessage Close = RemoteMessage.Close;
        public static readonly RemoteMessage ZoomIn = RemoteMessage.ZoomIn;
        public static readonly RemoteMessage ZoomOut = RemoteMessage.ZoomOut;
        public static readonly RemoteMessage RotateLeft = RemoteMessage.RotateLeft;
        public static readonly RemoteMessage RotateRight = RemoteMessage.RotateRight;
        public static readonly RemoteMessage Pause = RemoteMessage.Pause;
        public static readonly RemoteMessage Focus = RemoteMessage.Focus;
        public static readonly RemoteMessage Takesnapshot = RemoteMessage.Takesnapshot;
        public static readonly RemoteMessage Record = RemoteMessage.Record;
        public static readonly RemoteMessage Stop = RemoteMessage.Stop;

        public static RemoteMessage FromString(string message)
        {
            // The comparison is ordinal and case-sensitive, so "Open" or "zoomin" return Unknown.
            // A null message also reaches the default branch.
            switch (message)
            {
                case "open":
                    return Open;
                case "close":
                    return Close;
                case "zoomIn":
                    return ZoomIn;
                case "zoomOut":
                    return ZoomOut;
                case "rotateLeft":
                    return RotateLeft;
                case "rotateRight":
                    return RotateRight;
                case "pause":
                    return Pause;
                case "focus":
                    return Focus;
                // The input word is "snapShot", not the member name, so "takesnapshot" maps to
                // Unknown.
                case "snapShot":
                    return Takesnapshot;
                case "record":
                    return Record;
                case "stop":
                    return Stop;
                default:
                    return RemoteMessage.Unknown;
            }
        }
    }
}
