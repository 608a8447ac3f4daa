/*
 * Stand-in for the terminal SDK (assembly NorenPlugin): the reply handler a plug-in registers under
 * a request key. It decodes each reply message as the type it was made for and hands it on.
 */
using System.IO;
using ProtoBuf;

namespace NorenPlugin
{
    /// <summary>
    /// A registered reply handler, whatever message type it decodes.
    /// </summary>
    public abstract class NorenApiResponse
    {
        /// <summary>
        /// data is one encoded reply message, or null for the closing call.
        /// </summary>
        public abstract void OnMessage(byte[] data, bool IsEndofResp, byte[] EchoBack, byte[] Payload);
    }

    /// <summary>
    /// Decodes reply messages as T.
    /// </summary>
    public class NorenApiResponse<T> : NorenApiResponse where T : IExtensible
    {
        private readonly OnResponse callBack;

        public NorenApiResponse(OnResponse callBack)
        {
            this.callBack = callBack;
        }

        public override void OnMessage(byte[] data, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            IExtensible msg = null;
            if (data != null)
            {
                using var stream = new MemoryStream(data);
                msg = Serializer.Deserialize<T>(stream);
            }
            callBack(msg, IsEndofResp, EchoBack, Payload);
        }
    }
}
