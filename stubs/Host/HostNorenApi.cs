/*
 * Stand-in for the terminal's server connection (INorenApi). It keeps in memory what the plug-ins
 * send and answers each request from it, or from the host's data file, through the handler the
 * plug-in registered under the request's key: one call per reply message, then a closing call with
 * IsEndofResp set, whose payload is the success code, or the invalid-input code and a reason
 * between brackets where the request names what the server does not hold or lacks what it needs. Replies are posted to the calling thread's dispatcher, as a network reply
 * would arrive later. The answers of each plug-in are added by its own part of this class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NorenPlugin;
using ProtoBuf;

namespace Host
{
    public partial class HostNorenApi : INorenApi
    {
        private readonly Dictionary<string, NorenApiResponse> handlers = new Dictionary<string, NorenApiResponse>();
        private readonly Dictionary<string, Func<byte[], byte[], IEnumerable<IExtensible>>> answers = new Dictionary<string, Func<byte[], byte[], IEnumerable<IExtensible>>>();
        private readonly Dictionary<string, Action<byte[]>> keepers = new Dictionary<string, Action<byte[]>>();

        /// <summary>
        /// The result code closing a reply that went well.
        /// </summary>
        public byte[] SuccessCode = { (byte)'0' };

        /// <summary>
        /// Why the server refuses the request being answered, set by its answer; null while it
        /// goes well. The reply then closes with the invalid-input code and this reason between
        /// brackets.
        /// </summary>
        private string rejection;

        public HostData Data { get; }
        public HostActions Actions { get; }
        public HostReqApi ReqApi { get; }
        public HostOrderApi OrderApi { get; } = new HostOrderApi();
        public HostDb Db { get; }

        public HostNorenApi(HostData data)
        {
            Data = data;
            Actions = new HostActions(data);
            ReqApi = new HostReqApi(this);
            Db = new HostDb(data);
            AddBluAnswers();
            AddAlgoAnswers();
            AddBasketAnswers();
        }

        partial void AddBluAnswers();

        partial void AddAlgoAnswers();

        partial void AddBasketAnswers();

        public RequestEndPoint GetRequestEndPoint()
        {
            return new RequestEndPoint();
        }

        public bool NorenApi_RegisterRequest(string key, NorenApiResponse handler, RequestEndPoint endPoint)
        {
            handlers[key] = handler;
            return true;
        }

        /// <summary>
        /// Answers from the answer kept under the key; a key with no answer gets only the closing call,
        /// which carries the success code unless the answer refused the request.
        /// </summary>
        public bool NorenApi_SendRequest(string description, RequestEndPoint endPoint, string key, byte[] data, byte[] echoBack)
        {
            rejection = null;
            List<IExtensible> reply = answers.TryGetValue(key, out var answer) ? answer(data, echoBack).ToList() : new List<IExtensible>();
            Reply(key, reply, echoBack, rejection == null ? SuccessCode : Encoding.ASCII.GetBytes("2[" + rejection + "]"));
            return true;
        }

        /// <summary>
        /// Hands the message to the keeper of each key.
        /// </summary>
        public bool NorenApi_SendElseMessage(string description, RequestEndPoint endPoint, string[] keys, byte[] data, bool wantReply)
        {
            foreach (string key in keys)
            {
                if (keepers.TryGetValue(key, out var keep))
                    keep(data);
            }
            return true;
        }

        /// <summary>
        /// Sends each message to the handler registered under key, then the closing call.
        /// </summary>
        public void Reply(string key, IEnumerable<IExtensible> messages, byte[] echoBack, byte[] payload)
        {
            if (!handlers.TryGetValue(key, out var handler))
                return;
            var encoded = new List<byte[]>();
            foreach (IExtensible msg in messages)
                encoded.Add(Encode(msg));
            Post(() =>
            {
                foreach (byte[] msg in encoded)
                    handler.OnMessage(msg, false, echoBack, payload);
                handler.OnMessage(null, true, echoBack, payload);
            });
        }

        /// <summary>
        /// Runs the action later on the calling thread's context, or at once where it has none. The
        /// context is read at each call, as the API is made in Main before the application runs.
        /// </summary>
        public void Post(Action action)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context == null)
                action();
            else
                context.Post(_ => action(), null);
        }

        public static byte[] Encode(IExtensible msg)
        {
            using var stream = new MemoryStream();
            Serializer.NonGeneric.Serialize(stream, msg);
            return stream.ToArray();
        }

        public static T Decode<T>(byte[] data)
        {
            using var stream = new MemoryStream(data ?? new byte[0]);
            return Serializer.Deserialize<T>(stream);
        }

        public void Noren_AddToLog(string msg, string extra)
        {
            Actions.AddLog(msg + extra, "NOREN", ApiConstants.LogMsgType.Log);
        }

        public string GetUserId()
        {
            return Data.Setting("UserId");
        }

        public string GetBrokerId()
        {
            return Data.Setting("BrokerId");
        }
    }
}
