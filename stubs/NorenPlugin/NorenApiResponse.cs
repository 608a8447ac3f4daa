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

    /// <summary>
    /// A subscription handler, whatever message type it decodes.
    /// </summary>
    public abstract class NorenApiPublish
    {
        /// <summary>
        /// data is one encoded pushed message; keys are the keys it was published under.
        /// </summary>
        public abstract void OnMessage(byte[] data, string[] keys);
    }

    /// <summary>
    /// Decodes pushed messages as T.
    /// </summary>
    public class NorenApiPublish<T> : NorenApiPublish where T : IExtensible
    {
        private readonly OnPublish callBack;

        public NorenApiPublish(OnPublish callBack)
        {
            this.callBack = callBack;
        }

        public override void OnMessage(byte[] data, string[] keys)
        {
            using var stream = new MemoryStream(data ?? new byte[0]);
            callBack(Serializer.Deserialize<T>(stream), keys);
        }
    }
}
