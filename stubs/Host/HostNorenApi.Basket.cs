/*
 * Stand-in for the terminal's server connection (INorenApi), the part the algo order entry needs:
 * the basket orders. The baskets, lines and sub-lines of the data file's Baskets (a Basket element
 * is one the terminal is about to create, with no id yet) are known from the start with the
 * executor each runs, written as an AlgoExecutor or teaAlgoExecutor child. A create adds a basket,
 * or a line or sub-line under a known one, with the next free id; a place or modify names a known
 * line or sub-line. Either keeps the order's executor under its ids and is acked with a
 * BasketOrderAck sent as the reply's Payload too, where ResponseHandler.OnPlaceModifyBLU reads it;
 * an order under or naming an unknown one keeps nothing and its ack carries a RejReason. The
 * executor info request is answered from what is kept, a running executor being Active unless the
 * data file gives its status, and is refused for an unknown order. The distribution requests are
 * answered with the VwapData rows of the data file's distribution: the one the request names, or
 * the one the line's kept executor works to. The order entry gets the basket lines from here as the
 * terminal would hand them over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NorenPlugin;
using OmsProtos;
using ProtoBuf;
using static NorenPlugin.ApiConstants;

namespace Host
{
    public partial class HostNorenApi
    {
        /// <summary>
        /// Executors kept by order, keyed "basket-line-subline" with 0 for a level the order does
        /// not reach; a known order running none keeps null.
        /// </summary>
        private readonly Dictionary<string, IExtensible> basketOrders = new Dictionary<string, IExtensible>();

        /// <summary>
        /// The last id given to an order, counted across all levels.
        /// </summary>
        private ulong lastOrderId;

        partial void AddBasketAnswers()
        {
            foreach (XElement e in BasketElements())
            {
                ulong[] ids = IdsOf(e);
                if (ids[0] == 0)
                    continue;
                basketOrders[KeyOf(ids)] = ExecutorOf(e, ids);
                // A sub-line's line and basket, and a line's basket, are known as well.
                foreach (string strParent in new[] { KeyOf(ids[0], 0, 0), KeyOf(ids[0], ids[1], 0) })
                {
                    if (!basketOrders.ContainsKey(strParent))
                        basketOrders[strParent] = null;
                }
                lastOrderId = Math.Max(lastOrderId, ids.Max());
            }

            AddOrderAnswer("swPlcBsktOrd", 0, true);
            AddOrderAnswer("swPlcBsktLine", 1, true);
            AddOrderAnswer("swPlcBsktSubLine", 2, true);
            AddOrderAnswer("swPlcAlgoBsktLine", 1, false);
            AddOrderAnswer("swPlcAlgoBsktSubLine", 2, false);
            AddOrderAnswer("swModBsktLine", 1, false);
            AddOrderAnswer("swModBsktSubLine", 2, false);

            // The executor's status and its values, from what is kept.
            answers["tnGtAlgExeInf"] = (data, echo) =>
            {
                ulong[] ids = IdsOf(Decode<AlgoExecutor>(data));
                if (!basketOrders.TryGetValue(KeyOf(ids), out IExtensible kept))
                    rejection = "Unknown basket order " + KeyOf(ids);
                AlgoExecutor algoExe = kept is teaAlgoExecutor tea ? new AlgoExecutor { AlgoName = tea.AlgoName, TotalOrdQty = tea.TotalOrdQty } : Serializer.DeepClone(kept as AlgoExecutor);
                if (algoExe == null)
                    return new IExtensible[0];
                SetIds(algoExe, ids);
                if (string.IsNullOrEmpty(algoExe.AlgoStatus))
                    algoExe.AlgoStatus = "Active";
                return new IExtensible[] { algoExe };
            };
            // The named distribution as set up, and the one a line's executor works to.
            answers["tnGtDis"] = (data, echo) => DistributionRows(Decode<AlgoExecutor>(data).Distribution);
            answers["tnGtAlgExeDis"] = (data, echo) =>
            {
                AlgoExecutor ask = Decode<AlgoExecutor>(data);
                basketOrders.TryGetValue(KeyOf(IdsOf(ask)), out IExtensible kept);
                string strName = (kept as AlgoExecutor)?.Distribution;
                return DistributionRows(string.IsNullOrEmpty(strName) ? ask.Distribution : strName);
            };
        }

        /// <summary>
        /// Answers the basket orders sent under key at level (0 basket, 1 line, 2 sub-line): a
        /// create goes under the order the ids name above that level (a basket under none) and
        /// gets the next id at it; a place or modify names the order at that level.
        /// </summary>
        private void AddOrderAnswer(string key, int iLevel, bool bCreate)
        {
            answers[key] = (data, echo) =>
            {
                BasketOrderParams order = Decode<BasketOrderParams>(data);
                ulong[] ids = { order.BasketOrderId, order.LineOrderId, order.SubLineOrderId };
                for (int i = bCreate ? iLevel : iLevel + 1; i < ids.Length; i++)
                    ids[i] = 0;

                var ack = new BasketOrderAck();
                if (bCreate && iLevel == 0 || basketOrders.ContainsKey(KeyOf(ids)))
                {
                    if (bCreate)
                        ids[iLevel] = ++lastOrderId;
                    IExtensible executor = (IExtensible)order.Algoexec ?? order.Extalgoexec;
                    if (executor is AlgoExecutor algoExe)
                        SetIds(algoExe, ids);
                    basketOrders[KeyOf(ids)] = executor;
                }
                else
                {
                    ack.RejReason = "Unknown basket order " + KeyOf(ids);
                }
                ack.BasketOrderId = ids[0];
                ack.LineOrderId = ids[1];
                ack.SubLineOrderId = ids[2];
                return InPayload(key, ack, echo);
            };
        }

        /// <summary>
        /// Sends msg to the handler registered under key with the encoded message as its Payload
        /// too; NorenApi_SendRequest then adds the closing call.
        /// </summary>
        private IEnumerable<IExtensible> InPayload(string key, IExtensible msg, byte[] echoBack)
        {
            if (handlers.TryGetValue(key, out var handler))
            {
                byte[] data = Encode(msg);
                Post(() => handler.OnMessage(data, false, echoBack, data));
            }
            return new IExtensible[0];
        }

        /// <summary>
        /// The VwapData rows of the data file's distribution of that name.
        /// </summary>
        private List<IExtensible> DistributionRows(string strName)
        {
            return Data.Items("Distributions", "Distribution").Where(d => (string)d.Attribute("Name") == strName)
                .SelectMany(d => d.Elements(nameof(VwapData))).Select(e =>
                {
                    VwapData row = MessageOf<VwapData>(e);
                    row.Distribution = strName;
                    return (IExtensible)row;
                }).ToList();
        }

        /// <summary>
        /// The Basket, Line and SubLine elements of the data file's Baskets, in file order.
        /// </summary>
        private IEnumerable<XElement> BasketElements()
        {
            return Data.Root.Element("Baskets")?.Elements() ?? Enumerable.Empty<XElement>();
        }

        /// <summary>
        /// The data file's basket orders as the terminal hands them to the order entry, made anew on
        /// each call: of the element's BLU type, in the given entry mode, with its scrip, the
        /// executor kept for it (an external one as args) and, for a basket to create, its
        /// BasketOrderParams as args.
        /// </summary>
        public List<AlgoBasketOrderInfo> BasketLines(AlgoEntryMode mode)
        {
            var lines = new List<AlgoBasketOrderInfo>();
            foreach (XElement e in BasketElements())
            {
                AlgoBasketOrderInfo line = MessageOf<AlgoBasketOrderInfo>(new XElement(e.Name, e.Attributes().Where(a => a.Name != "Scrip")));
                line.bluType = e.Name == "Basket" ? BluType.Basket : e.Name == "SubLine" ? BluType.UnderLine : BluType.Line;
                line.algoWinMode = mode;
                line.scripInfo = HostScrips.Of(Data).FirstOrDefault(s => s.Scrip.Exchange + "|" + s.Scrip.Token == (string)e.Attribute("Scrip"))?.Scrip;
                basketOrders.TryGetValue(KeyOf(IdsOf(e)), out IExtensible kept);
                line.AlgoExeInfo = kept is AlgoExecutor algoExe ? Serializer.DeepClone(algoExe) : null;
                line.args = kept is teaAlgoExecutor tea ? Serializer.DeepClone(tea)
                          : e.Element(nameof(BasketOrderParams)) is XElement p ? MessageOf<BasketOrderParams>(p) : null;
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// The executor an order element runs, with the order's ids, or null.
        /// </summary>
        private static IExtensible ExecutorOf(XElement e, ulong[] ids)
        {
            if (e.Element(nameof(AlgoExecutor)) is XElement x)
            {
                AlgoExecutor algoExe = MessageOf<AlgoExecutor>(x);
                SetIds(algoExe, ids);
                return algoExe;
            }
            if (e.Element(nameof(teaAlgoExecutor)) is XElement t)
            {
                teaAlgoExecutor tea = MessageOf<teaAlgoExecutor>(t);
                tea.Pairs.AddRange(t.Elements(nameof(Pairs)).Select(MessageOf<Pairs>));
                return tea;
            }
            return null;
        }

        /// <summary>
        /// Gives the executor the order's ids; a sub-line id of 0 is left unset.
        /// </summary>
        private static void SetIds(AlgoExecutor algoExe, ulong[] ids)
        {
            algoExe.BasketOrderId = ids[0];
            algoExe.LineOrderId = ids[1];
            if (ids[2] != 0)
                algoExe.SubLineOrderId = ids[2];
            else
                algoExe.ResetSubLineOrderId();
        }

        /// <summary>
        /// Basket, line and sub-line ids of an order, 0 where it has none.
        /// </summary>
        private static ulong[] IdsOf(XElement e)
        {
            return new[] { "BasketId", "LineId", "SubLineId" }.Select(a => ulong.TryParse((string)e.Attribute(a), out ulong id) ? id : 0).ToArray();
        }

        private static ulong[] IdsOf(AlgoExecutor algoExe)
        {
            return new[] { algoExe.BasketOrderId, algoExe.LineOrderId, algoExe.SubLineOrderId };
        }

        /// <summary>
        /// "basket-line-subline", the key an order is kept under.
        /// </summary>
        private static string KeyOf(params ulong[] ids)
        {
            return string.Join("-", ids);
        }
    }
}
