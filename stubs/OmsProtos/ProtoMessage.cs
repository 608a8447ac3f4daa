/*
 * Stand-in for the server's messages (assembly and namespace OmsProtos), which are not served by
 * any package registry: protobuf-net contracts holding only the fields the plug-ins read and write.
 * Field numbers are the stand-in's own. This base gives each message the extension storage
 * ProtoBuf.IExtensible asks for.
 */
using ProtoBuf;

namespace OmsProtos
{
    /// <summary>
    /// Keeps unknown fields of a received message.
    /// </summary>
    public abstract class ProtoMessage : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
