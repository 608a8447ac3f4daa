/*
 * Stand-in for the server's risk (Blu) messages in OmsProtos: profiles, limits, rules and the
 * entity search reply. Field numbers are the stand-in's own.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace OmsProtos
{
    /// <summary>
    /// Profile names: the reply to the profile list and the body of a profile-info request.
    /// </summary>
    [ProtoContract]
    public class BluProfileList : ProtoMessage
    {
        [ProtoMember(1)] public List<string> ProfileNames { get; set; } = new List<string>();
    }

    /// <summary>
    /// A risk profile: single order, LTP change and intrinsic limits, and the ids of its rules.
    /// </summary>
    [ProtoContract]
    public class BluProfile : ProtoMessage
    {
        [ProtoMember(1)] public string ProfileName { get; set; }
        [ProtoMember(2)] public double SingleOrderQty { get; set; }
        [ProtoMember(3)] public double SingleOrderQtySoft { get; set; }
        [ProtoMember(4)] public double SingleOrderValue { get; set; }
        [ProtoMember(5)] public double SingleOrderValueSoft { get; set; }
        [ProtoMember(6)] public double LtpChangePerc { get; set; }
        [ProtoMember(7)] public double LtpChangePercSoft { get; set; }
        [ProtoMember(8)] public double IntrinsicPerc { get; set; }
        [ProtoMember(9)] public double IntrinsicPercSoft { get; set; }
        [ProtoMember(10, IsPacked = true)] public uint[] OrderRuleIds { get; set; }
        [ProtoMember(11, IsPacked = true)] public uint[] PositionRuleIds { get; set; }
    }

    /// <summary>
    /// The limits of one account or dealer, with the profile it follows.
    /// </summary>
    [ProtoContract]
    public class BluLimits : ProtoMessage
    {
        [ProtoMember(1)] public string EntityId { get; set; }
        [ProtoMember(2)] public string SrcUserId { get; set; }
        [ProtoMember(3)] public string SrcBrokerId { get; set; }
        [ProtoMember(4)] public string ProfileName { get; set; }
        [ProtoMember(5)] public double Cash { get; set; }
        [ProtoMember(6)] public double TurnoverLimit { get; set; }
        [ProtoMember(7)] public double TurnoverLimitSoft { get; set; }
        [ProtoMember(8)] public double PendingOrderLimit { get; set; }
        [ProtoMember(9)] public double PendingOrderLimitSoft { get; set; }
        [ProtoMember(10)] public double IssueCapitalPerc { get; set; }
        [ProtoMember(11)] public double IssueCapitalPercSoft { get; set; }
        [ProtoMember(12)] public double BasketLimit { get; set; }
        [ProtoMember(13)] public double BasketLimitSoft { get; set; }
    }

    /// <summary>
    /// An entity's limits and its profile: the reply to a limits request.
    /// </summary>
    [ProtoContract]
    public class BluParam : ProtoMessage
    {
        [ProtoMember(1)] public BluLimits Limits { get; set; }
        [ProtoMember(2)] public BluProfile Profile { get; set; }
    }

    /// <summary>
    /// The prefixed id whose limits are asked for.
    /// </summary>
    [ProtoContract]
    public class BluGetParamInput : ProtoMessage
    {
        [ProtoMember(1)] public string EntityId { get; set; }
    }

    /// <summary>
    /// The rule catalogue: order rules and position rules, each as parallel lists.
    /// </summary>
    [ProtoContract]
    public class BluRuleList : ProtoMessage
    {
        [ProtoMember(1, IsPacked = true)] public List<uint> OrderRuleIds { get; set; } = new List<uint>();
        [ProtoMember(2)] public List<string> OrderRuleNames { get; set; } = new List<string>();
        [ProtoMember(3)] public List<string> OrderRuleSubTags { get; set; } = new List<string>();
        [ProtoMember(4)] public List<string> OrderRuleHelps { get; set; } = new List<string>();
        [ProtoMember(5, IsPacked = true)] public List<uint> PositionRuleIds { get; set; } = new List<uint>();
        [ProtoMember(6)] public List<string> PositionRuleNames { get; set; } = new List<string>();
        [ProtoMember(7)] public List<string> PositionRuleSubTags { get; set; } = new List<string>();
        [ProtoMember(8)] public List<string> PositionRuleHelps { get; set; } = new List<string>();
    }

    /// <summary>
    /// Ids found by an account or dealer search.
    /// </summary>
    [ProtoContract]
    public class EntityList : ProtoMessage
    {
        [ProtoMember(1)] public List<EntityListItem> Entities { get; set; } = new List<EntityListItem>();
    }

    [ProtoContract]
    public class EntityListItem : ProtoMessage
    {
        [ProtoMember(1)] public string Id { get; set; }
    }
}
