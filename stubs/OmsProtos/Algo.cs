/*
 * Stand-in for the server's algo messages in OmsProtos: algo definitions and executors, external
 * algos, basket orders, their acknowledgements and the lists the algo plug-in asks for. Field
 * numbers are the stand-in's own. Optional fields keep whether they were set, in the protogen way:
 * ShouldSerializeX() tells it and ResetX(), where the code calls it, unsets it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace OmsProtos
{
    /// <summary>
    /// An algo definition: one variant of a named algo, its event and pricing settings, the
    /// comma-separated FieldSet flags of the order-entry fields and the executor defaults.
    /// </summary>
    [ProtoContract]
    public class AlgoDefinition : ProtoMessage
    {
        [ProtoMember(1)] public string AlgoName { get; set; }
        [ProtoMember(2)] public string FieldSet { get; set; }
        [ProtoMember(3)] public string SrcUserId { get; set; }
        [ProtoMember(4)] public AlgoExecutor ExecutorData { get; set; }
        [ProtoMember(5)] public uint AlgoCondFlag { get; set; }
        [ProtoMember(6)] public int ExecMode { get; set; }
        [ProtoMember(7)] public ulong NorenTimeStamp { get; set; }
        [ProtoMember(8)] public ulong NorenNsecs { get; set; }

        [ProtoMember(9)]
        public int AlgoVariant { get => __pbn__AlgoVariant.GetValueOrDefault(); set => __pbn__AlgoVariant = value; }
        public bool ShouldSerializeAlgoVariant() => __pbn__AlgoVariant != null;
        private int? __pbn__AlgoVariant;

        [ProtoMember(10)]
        public int PlaceOrdEvent { get => __pbn__PlaceOrdEvent.GetValueOrDefault(); set => __pbn__PlaceOrdEvent = value; }
        public bool ShouldSerializePlaceOrdEvent() => __pbn__PlaceOrdEvent != null;
        private int? __pbn__PlaceOrdEvent;

        [ProtoMember(11)]
        public int QtyBsd { get => __pbn__QtyBsd.GetValueOrDefault(); set => __pbn__QtyBsd = value; }
        public bool ShouldSerializeQtyBsd() => __pbn__QtyBsd != null;
        private int? __pbn__QtyBsd;

        [ProtoMember(12)]
        public int PriceBsd { get => __pbn__PriceBsd.GetValueOrDefault(); set => __pbn__PriceBsd = value; }
        public bool ShouldSerializePriceBsd() => __pbn__PriceBsd != null;
        private int? __pbn__PriceBsd;

        [ProtoMember(13)]
        public int PriceOffsetBsd { get => __pbn__PriceOffsetBsd.GetValueOrDefault(); set => __pbn__PriceOffsetBsd = value; }
        public bool ShouldSerializePriceOffsetBsd() => __pbn__PriceOffsetBsd != null;
        private int? __pbn__PriceOffsetBsd;

        [ProtoMember(14)]
        public int ModifyOrdEvent { get => __pbn__ModifyOrdEvent.GetValueOrDefault(); set => __pbn__ModifyOrdEvent = value; }
        public bool ShouldSerializeModifyOrdEvent() => __pbn__ModifyOrdEvent != null;
        private int? __pbn__ModifyOrdEvent;

        [ProtoMember(15)]
        public int ModifyPriceBsd { get => __pbn__ModifyPriceBsd.GetValueOrDefault(); set => __pbn__ModifyPriceBsd = value; }
        public bool ShouldSerializeModifyPriceBsd() => __pbn__ModifyPriceBsd != null;
        private int? __pbn__ModifyPriceBsd;

        [ProtoMember(16)]
        public int ModifyPriceOffsetBsd { get => __pbn__ModifyPriceOffsetBsd.GetValueOrDefault(); set => __pbn__ModifyPriceOffsetBsd = value; }
        public bool ShouldSerializeModifyPriceOffsetBsd() => __pbn__ModifyPriceOffsetBsd != null;
        private int? __pbn__ModifyPriceOffsetBsd;

        [ProtoMember(17)]
        public int PlaceOrdTickType { get => __pbn__PlaceOrdTickType.GetValueOrDefault(); set => __pbn__PlaceOrdTickType = value; }
        public bool ShouldSerializePlaceOrdTickType() => __pbn__PlaceOrdTickType != null;
        private int? __pbn__PlaceOrdTickType;

        [ProtoMember(18)]
        public int ModifyOrdTickType { get => __pbn__ModifyOrdTickType.GetValueOrDefault(); set => __pbn__ModifyOrdTickType = value; }
        public bool ShouldSerializeModifyOrdTickType() => __pbn__ModifyOrdTickType != null;
        private int? __pbn__ModifyOrdTickType;

        [ProtoMember(19)]
        public int PriceOffsetType { get => __pbn__PriceOffsetType.GetValueOrDefault(); set => __pbn__PriceOffsetType = value; }
        public bool ShouldSerializePriceOffsetType() => __pbn__PriceOffsetType != null;
        private int? __pbn__PriceOffsetType;

        [ProtoMember(20)]
        public int PriceOffsetType2 { get => __pbn__PriceOffsetType2.GetValueOrDefault(); set => __pbn__PriceOffsetType2 = value; }
        public bool ShouldSerializePriceOffsetType2() => __pbn__PriceOffsetType2 != null;
        private int? __pbn__PriceOffsetType2;

        [ProtoMember(21)]
        public int MktProtectionBsd { get => __pbn__MktProtectionBsd.GetValueOrDefault(); set => __pbn__MktProtectionBsd = value; }
        public bool ShouldSerializeMktProtectionBsd() => __pbn__MktProtectionBsd != null;
        private int? __pbn__MktProtectionBsd;

        [ProtoMember(22)]
        public int TriggerCondition { get => __pbn__TriggerCondition.GetValueOrDefault(); set => __pbn__TriggerCondition = value; }
        public bool ShouldSerializeTriggerCondition() => __pbn__TriggerCondition != null;
        private int? __pbn__TriggerCondition;

        [ProtoMember(23)]
        public int ModifyPriceOffsetType { get => __pbn__ModifyPriceOffsetType.GetValueOrDefault(); set => __pbn__ModifyPriceOffsetType = value; }
        public bool ShouldSerializeModifyPriceOffsetType() => __pbn__ModifyPriceOffsetType != null;
        private int? __pbn__ModifyPriceOffsetType;

        [ProtoMember(24)]
        public int CancelOrder { get => __pbn__CancelOrder.GetValueOrDefault(); set => __pbn__CancelOrder = value; }
        public bool ShouldSerializeCancelOrder() => __pbn__CancelOrder != null;
        private int? __pbn__CancelOrder;

        [ProtoMember(25)]
        public int ModifyTries { get => __pbn__ModifyTries.GetValueOrDefault(); set => __pbn__ModifyTries = value; }
        public bool ShouldSerializeModifyTries() => __pbn__ModifyTries != null;
        private int? __pbn__ModifyTries;

        [ProtoMember(26)]
        public int CancelTimerValue { get => __pbn__CancelTimerValue.GetValueOrDefault(); set => __pbn__CancelTimerValue = value; }
        public bool ShouldSerializeCancelTimerValue() => __pbn__CancelTimerValue != null;
        private int? __pbn__CancelTimerValue;

        [ProtoMember(27)]
        public int ChangeTimerValue { get => __pbn__ChangeTimerValue.GetValueOrDefault(); set => __pbn__ChangeTimerValue = value; }
        public bool ShouldSerializeChangeTimerValue() => __pbn__ChangeTimerValue != null;
        private int? __pbn__ChangeTimerValue;

        [ProtoMember(28)]
        public int PriceOffsetValue2 { get => __pbn__PriceOffsetValue2.GetValueOrDefault(); set => __pbn__PriceOffsetValue2 = value; }
        public bool ShouldSerializePriceOffsetValue2() => __pbn__PriceOffsetValue2 != null;
        private int? __pbn__PriceOffsetValue2;

        [ProtoMember(29)]
        public int EndModifyTries { get => __pbn__EndModifyTries.GetValueOrDefault(); set => __pbn__EndModifyTries = value; }
        public bool ShouldSerializeEndModifyTries() => __pbn__EndModifyTries != null;
        private int? __pbn__EndModifyTries;

        [ProtoMember(30)]
        public int EndModifyOrdEvent { get => __pbn__EndModifyOrdEvent.GetValueOrDefault(); set => __pbn__EndModifyOrdEvent = value; }
        public bool ShouldSerializeEndModifyOrdEvent() => __pbn__EndModifyOrdEvent != null;
        private int? __pbn__EndModifyOrdEvent;

        [ProtoMember(31)]
        public int EndModifyOrdTickType { get => __pbn__EndModifyOrdTickType.GetValueOrDefault(); set => __pbn__EndModifyOrdTickType = value; }
        public bool ShouldSerializeEndModifyOrdTickType() => __pbn__EndModifyOrdTickType != null;
        private int? __pbn__EndModifyOrdTickType;

        [ProtoMember(32)]
        public bool CancelOnSuspend { get => __pbn__CancelOnSuspend.GetValueOrDefault(); set => __pbn__CancelOnSuspend = value; }
        public bool ShouldSerializeCancelOnSuspend() => __pbn__CancelOnSuspend != null;
        private bool? __pbn__CancelOnSuspend;

        [ProtoMember(33)]
        public bool MktVolume { get => __pbn__MktVolume.GetValueOrDefault(); set => __pbn__MktVolume = value; }
        public bool ShouldSerializeMktVolume() => __pbn__MktVolume != null;
        private bool? __pbn__MktVolume;

        [ProtoMember(34)]
        public bool VolumeSpread { get => __pbn__VolumeSpread.GetValueOrDefault(); set => __pbn__VolumeSpread = value; }
        public bool ShouldSerializeVolumeSpread() => __pbn__VolumeSpread != null;
        private bool? __pbn__VolumeSpread;

        [ProtoMember(35)]
        public bool ExcludeLimitProtection { get => __pbn__ExcludeLimitProtection.GetValueOrDefault(); set => __pbn__ExcludeLimitProtection = value; }
        public bool ShouldSerializeExcludeLimitProtection() => __pbn__ExcludeLimitProtection != null;
        private bool? __pbn__ExcludeLimitProtection;

        [ProtoMember(36)]
        public bool IncludeSelfVolume { get => __pbn__IncludeSelfVolume.GetValueOrDefault(); set => __pbn__IncludeSelfVolume = value; }
        public bool ShouldSerializeIncludeSelfVolume() => __pbn__IncludeSelfVolume != null;
        private bool? __pbn__IncludeSelfVolume;

        [ProtoMember(37)]
        public string PriceType { get => __pbn__PriceType ?? ""; set => __pbn__PriceType = value; }
        public bool ShouldSerializePriceType() => __pbn__PriceType != null;
        private string __pbn__PriceType;

        [ProtoMember(38)]
        public string VolumeChangeOn { get => __pbn__VolumeChangeOn ?? ""; set => __pbn__VolumeChangeOn = value; }
        public bool ShouldSerializeVolumeChangeOn() => __pbn__VolumeChangeOn != null;
        private string __pbn__VolumeChangeOn;

        [ProtoMember(39)]
        public string AlgoId { get => __pbn__AlgoId ?? ""; set => __pbn__AlgoId = value; }
        public bool ShouldSerializeAlgoId() => __pbn__AlgoId != null;
        private string __pbn__AlgoId;

        [ProtoMember(40)]
        public string AlgoCategory { get => __pbn__AlgoCategory ?? ""; set => __pbn__AlgoCategory = value; }
        public bool ShouldSerializeAlgoCategory() => __pbn__AlgoCategory != null;
        private string __pbn__AlgoCategory;

        [ProtoMember(41)]
        public string BseAlgoId { get => __pbn__BseAlgoId ?? ""; set => __pbn__BseAlgoId = value; }
        public bool ShouldSerializeBseAlgoId() => __pbn__BseAlgoId != null;
        private string __pbn__BseAlgoId;

        [ProtoMember(42)]
        public string BseAlgoCategory { get => __pbn__BseAlgoCategory ?? ""; set => __pbn__BseAlgoCategory = value; }
        public bool ShouldSerializeBseAlgoCategory() => __pbn__BseAlgoCategory != null;
        private string __pbn__BseAlgoCategory;

        [ProtoMember(43)]
        public string NfoAlgoId { get => __pbn__NfoAlgoId ?? ""; set => __pbn__NfoAlgoId = value; }
        public bool ShouldSerializeNfoAlgoId() => __pbn__NfoAlgoId != null;
        private string __pbn__NfoAlgoId;

        [ProtoMember(44)]
        public string NfoAlgoCategory { get => __pbn__NfoAlgoCategory ?? ""; set => __pbn__NfoAlgoCategory = value; }
        public bool ShouldSerializeNfoAlgoCategory() => __pbn__NfoAlgoCategory != null;
        private string __pbn__NfoAlgoCategory;

        [ProtoMember(45)]
        public string BfoAlgoId { get => __pbn__BfoAlgoId ?? ""; set => __pbn__BfoAlgoId = value; }
        public bool ShouldSerializeBfoAlgoId() => __pbn__BfoAlgoId != null;
        private string __pbn__BfoAlgoId;

        [ProtoMember(46)]
        public string BfoAlgoCategory { get => __pbn__BfoAlgoCategory ?? ""; set => __pbn__BfoAlgoCategory = value; }
        public bool ShouldSerializeBfoAlgoCategory() => __pbn__BfoAlgoCategory != null;
        private string __pbn__BfoAlgoCategory;

        [ProtoMember(47)]
        public string CdsAlgoId { get => __pbn__CdsAlgoId ?? ""; set => __pbn__CdsAlgoId = value; }
        public bool ShouldSerializeCdsAlgoId() => __pbn__CdsAlgoId != null;
        private string __pbn__CdsAlgoId;

        [ProtoMember(48)]
        public string CdsAlgoCategory { get => __pbn__CdsAlgoCategory ?? ""; set => __pbn__CdsAlgoCategory = value; }
        public bool ShouldSerializeCdsAlgoCategory() => __pbn__CdsAlgoCategory != null;
        private string __pbn__CdsAlgoCategory;

        [ProtoMember(49)]
        public string BcdAlgoId { get => __pbn__BcdAlgoId ?? ""; set => __pbn__BcdAlgoId = value; }
        public bool ShouldSerializeBcdAlgoId() => __pbn__BcdAlgoId != null;
        private string __pbn__BcdAlgoId;

        [ProtoMember(50)]
        public string BcdAlgoCategory { get => __pbn__BcdAlgoCategory ?? ""; set => __pbn__BcdAlgoCategory = value; }
        public bool ShouldSerializeBcdAlgoCategory() => __pbn__BcdAlgoCategory != null;
        private string __pbn__BcdAlgoCategory;

        [ProtoMember(51)]
        public ulong TimerValue { get => __pbn__TimerValue.GetValueOrDefault(); set => __pbn__TimerValue = value; }
        public bool ShouldSerializeTimerValue() => __pbn__TimerValue != null;
        private ulong? __pbn__TimerValue;

        [ProtoMember(52)]
        public ulong ModifyTimerValue { get => __pbn__ModifyTimerValue.GetValueOrDefault(); set => __pbn__ModifyTimerValue = value; }
        public bool ShouldSerializeModifyTimerValue() => __pbn__ModifyTimerValue != null;
        private ulong? __pbn__ModifyTimerValue;

        [ProtoMember(53)]
        public ulong VwapTimerValue { get => __pbn__VwapTimerValue.GetValueOrDefault(); set => __pbn__VwapTimerValue = value; }
        public bool ShouldSerializeVwapTimerValue() => __pbn__VwapTimerValue != null;
        private ulong? __pbn__VwapTimerValue;

        [ProtoMember(54)]
        public ulong EndModifyTimerValue { get => __pbn__EndModifyTimerValue.GetValueOrDefault(); set => __pbn__EndModifyTimerValue = value; }
        public bool ShouldSerializeEndModifyTimerValue() => __pbn__EndModifyTimerValue != null;
        private ulong? __pbn__EndModifyTimerValue;

        [ProtoMember(55)]
        public uint OffsetTimer { get => __pbn__OffsetTimer.GetValueOrDefault(); set => __pbn__OffsetTimer = value; }
        public bool ShouldSerializeOffsetTimer() => __pbn__OffsetTimer != null;
        private uint? __pbn__OffsetTimer;

        [ProtoMember(56)]
        public double DiscQtyPerc { get => __pbn__DiscQtyPerc.GetValueOrDefault(); set => __pbn__DiscQtyPerc = value; }
        public bool ShouldSerializeDiscQtyPerc() => __pbn__DiscQtyPerc != null;
        private double? __pbn__DiscQtyPerc;

        [ProtoMember(57)]
        public double PriceOffsetPerc { get => __pbn__PriceOffsetPerc.GetValueOrDefault(); set => __pbn__PriceOffsetPerc = value; }
        public bool ShouldSerializePriceOffsetPerc() => __pbn__PriceOffsetPerc != null;
        private double? __pbn__PriceOffsetPerc;

        [ProtoMember(58)]
        public double ArrivalPricePerc { get => __pbn__ArrivalPricePerc.GetValueOrDefault(); set => __pbn__ArrivalPricePerc = value; }
        public bool ShouldSerializeArrivalPricePerc() => __pbn__ArrivalPricePerc != null;
        private double? __pbn__ArrivalPricePerc;

        [ProtoMember(59)]
        public double SpreadArrivalPricePerc { get => __pbn__SpreadArrivalPricePerc.GetValueOrDefault(); set => __pbn__SpreadArrivalPricePerc = value; }
        public bool ShouldSerializeSpreadArrivalPricePerc() => __pbn__SpreadArrivalPricePerc != null;
        private double? __pbn__SpreadArrivalPricePerc;

        [ProtoMember(60)]
        public double QtyRandomizePerc { get => __pbn__QtyRandomizePerc.GetValueOrDefault(); set => __pbn__QtyRandomizePerc = value; }
        public bool ShouldSerializeQtyRandomizePerc() => __pbn__QtyRandomizePerc != null;
        private double? __pbn__QtyRandomizePerc;

        [ProtoMember(61)]
        public double ModifyPriceOffsetPerc { get => __pbn__ModifyPriceOffsetPerc.GetValueOrDefault(); set => __pbn__ModifyPriceOffsetPerc = value; }
        public bool ShouldSerializeModifyPriceOffsetPerc() => __pbn__ModifyPriceOffsetPerc != null;
        private double? __pbn__ModifyPriceOffsetPerc;

        [ProtoMember(62)]
        public double ModifyFillPerc { get => __pbn__ModifyFillPerc.GetValueOrDefault(); set => __pbn__ModifyFillPerc = value; }
        public bool ShouldSerializeModifyFillPerc() => __pbn__ModifyFillPerc != null;
        private double? __pbn__ModifyFillPerc;

        [ProtoMember(63)]
        public double MktProtection { get => __pbn__MktProtection.GetValueOrDefault(); set => __pbn__MktProtection = value; }
        public bool ShouldSerializeMktProtection() => __pbn__MktProtection != null;
        private double? __pbn__MktProtection;

        [ProtoMember(64)]
        public double SpreadMktProtection { get => __pbn__SpreadMktProtection.GetValueOrDefault(); set => __pbn__SpreadMktProtection = value; }
        public bool ShouldSerializeSpreadMktProtection() => __pbn__SpreadMktProtection != null;
        private double? __pbn__SpreadMktProtection;

        [ProtoMember(65)]
        public double Mpp { get => __pbn__Mpp.GetValueOrDefault(); set => __pbn__Mpp = value; }
        public bool ShouldSerializeMpp() => __pbn__Mpp != null;
        private double? __pbn__Mpp;

        [ProtoMember(66)]
        public double SpreadMpp { get => __pbn__SpreadMpp.GetValueOrDefault(); set => __pbn__SpreadMpp = value; }
        public bool ShouldSerializeSpreadMpp() => __pbn__SpreadMpp != null;
        private double? __pbn__SpreadMpp;
    }

    /// <summary>
    /// An algo running (or to run) on an order: the order's identity and the algo's parameters.
    /// Prices are in paisa, quantities in units, times in Unix seconds; the server fills the
    /// arrival, protection and volume figures.
    /// </summary>
    [ProtoContract]
    public class AlgoExecutor : ProtoMessage
    {
        [ProtoMember(1)] public string AlgoName { get; set; }
        [ProtoMember(2)] public string AlgoStatus { get; set; }
        [ProtoMember(3)] public string Segment { get; set; }
        [ProtoMember(4)] public string ExchSeg { get; set; }
        [ProtoMember(5)] public string ExecVenue { get; set; }
        [ProtoMember(6)] public string Token { get; set; }
        [ProtoMember(7)] public string TradingSymbol { get; set; }
        [ProtoMember(8)] public string UserId { get; set; }
        [ProtoMember(9)] public string AcctId { get; set; }
        [ProtoMember(10)] public string SrcUserId { get; set; }
        [ProtoMember(11)] public string CustFirm { get; set; }
        [ProtoMember(12)] public string Product { get; set; }
        [ProtoMember(13)] public string TransType { get; set; }
        [ProtoMember(14)] public int AlgoVariant { get; set; }
        [ProtoMember(15)] public int ExecCondFlag { get; set; }
        [ProtoMember(16)] public ulong BasketOrderId { get; set; }
        [ProtoMember(17)] public ulong LineOrderId { get; set; }
        [ProtoMember(18)] public long TotalOrdQty { get; set; }
        [ProtoMember(19)] public long PriceToFill { get; set; }
        [ProtoMember(20)] public bool ModifyAlgoInstance { get; set; }
        [ProtoMember(21)] public List<AlgoPriceRange> PriceBands { get; set; } = new List<AlgoPriceRange>();

        [ProtoMember(22)]
        public ulong SubLineOrderId { get => __pbn__SubLineOrderId.GetValueOrDefault(); set => __pbn__SubLineOrderId = value; }
        public bool ShouldSerializeSubLineOrderId() => __pbn__SubLineOrderId != null;
        public void ResetSubLineOrderId() => __pbn__SubLineOrderId = null;
        private ulong? __pbn__SubLineOrderId;

        [ProtoMember(23)]
        public ulong StartTime { get => __pbn__StartTime.GetValueOrDefault(); set => __pbn__StartTime = value; }
        public bool ShouldSerializeStartTime() => __pbn__StartTime != null;
        private ulong? __pbn__StartTime;

        [ProtoMember(24)]
        public ulong EndTime { get => __pbn__EndTime.GetValueOrDefault(); set => __pbn__EndTime = value; }
        public bool ShouldSerializeEndTime() => __pbn__EndTime != null;
        private ulong? __pbn__EndTime;

        [ProtoMember(25)]
        public ulong TimerValue { get => __pbn__TimerValue.GetValueOrDefault(); set => __pbn__TimerValue = value; }
        public bool ShouldSerializeTimerValue() => __pbn__TimerValue != null;
        private ulong? __pbn__TimerValue;

        [ProtoMember(26)]
        public ulong VwapTimerValue { get => __pbn__VwapTimerValue.GetValueOrDefault(); set => __pbn__VwapTimerValue = value; }
        public bool ShouldSerializeVwapTimerValue() => __pbn__VwapTimerValue != null;
        private ulong? __pbn__VwapTimerValue;

        [ProtoMember(27)]
        public int MsgFlag { get => __pbn__MsgFlag.GetValueOrDefault(); set => __pbn__MsgFlag = value; }
        public bool ShouldSerializeMsgFlag() => __pbn__MsgFlag != null;
        private int? __pbn__MsgFlag;

        [ProtoMember(28)]
        public int PriceSpread { get => __pbn__PriceSpread.GetValueOrDefault(); set => __pbn__PriceSpread = value; }
        public bool ShouldSerializePriceSpread() => __pbn__PriceSpread != null;
        private int? __pbn__PriceSpread;

        [ProtoMember(29)]
        public int MktType { get => __pbn__MktType.GetValueOrDefault(); set => __pbn__MktType = value; }
        public bool ShouldSerializeMktType() => __pbn__MktType != null;
        private int? __pbn__MktType;

        [ProtoMember(30)]
        public long MaxOrdQty { get => __pbn__MaxOrdQty.GetValueOrDefault(); set => __pbn__MaxOrdQty = value; }
        public bool ShouldSerializeMaxOrdQty() => __pbn__MaxOrdQty != null;
        private long? __pbn__MaxOrdQty;

        [ProtoMember(31)]
        public long MaxOrdValue { get => __pbn__MaxOrdValue.GetValueOrDefault(); set => __pbn__MaxOrdValue = value; }
        public bool ShouldSerializeMaxOrdValue() => __pbn__MaxOrdValue != null;
        private long? __pbn__MaxOrdValue;

        [ProtoMember(32)]
        public long BlockOrdQty { get => __pbn__BlockOrdQty.GetValueOrDefault(); set => __pbn__BlockOrdQty = value; }
        public bool ShouldSerializeBlockOrdQty() => __pbn__BlockOrdQty != null;
        private long? __pbn__BlockOrdQty;

        [ProtoMember(33)]
        public long QtyToFill { get => __pbn__QtyToFill.GetValueOrDefault(); set => __pbn__QtyToFill = value; }
        public bool ShouldSerializeQtyToFill() => __pbn__QtyToFill != null;
        public void ResetQtyToFill() => __pbn__QtyToFill = null;
        private long? __pbn__QtyToFill;

        [ProtoMember(34)]
        public long PauseQty { get => __pbn__PauseQty.GetValueOrDefault(); set => __pbn__PauseQty = value; }
        public bool ShouldSerializePauseQty() => __pbn__PauseQty != null;
        private long? __pbn__PauseQty;

        [ProtoMember(35)]
        public long LiquidityQty { get => __pbn__LiquidityQty.GetValueOrDefault(); set => __pbn__LiquidityQty = value; }
        public bool ShouldSerializeLiquidityQty() => __pbn__LiquidityQty != null;
        private long? __pbn__LiquidityQty;

        [ProtoMember(36)]
        public long OffsetQty { get => __pbn__OffsetQty.GetValueOrDefault(); set => __pbn__OffsetQty = value; }
        public bool ShouldSerializeOffsetQty() => __pbn__OffsetQty != null;
        private long? __pbn__OffsetQty;

        [ProtoMember(37)]
        public long MaxBlockOrdQty { get => __pbn__MaxBlockOrdQty.GetValueOrDefault(); set => __pbn__MaxBlockOrdQty = value; }
        public bool ShouldSerializeMaxBlockOrdQty() => __pbn__MaxBlockOrdQty != null;
        private long? __pbn__MaxBlockOrdQty;

        [ProtoMember(38)]
        public long BasePrice { get => __pbn__BasePrice.GetValueOrDefault(); set => __pbn__BasePrice = value; }
        public bool ShouldSerializeBasePrice() => __pbn__BasePrice != null;
        private long? __pbn__BasePrice;

        [ProtoMember(39)]
        public long FixedPrice { get => __pbn__FixedPrice.GetValueOrDefault(); set => __pbn__FixedPrice = value; }
        public bool ShouldSerializeFixedPrice() => __pbn__FixedPrice != null;
        public void ResetFixedPrice() => __pbn__FixedPrice = null;
        private long? __pbn__FixedPrice;

        [ProtoMember(40)]
        public long GetItDonePrice { get => __pbn__GetItDonePrice.GetValueOrDefault(); set => __pbn__GetItDonePrice = value; }
        public bool ShouldSerializeGetItDonePrice() => __pbn__GetItDonePrice != null;
        private long? __pbn__GetItDonePrice;

        [ProtoMember(41)]
        public long GetItDonePrice2 { get => __pbn__GetItDonePrice2.GetValueOrDefault(); set => __pbn__GetItDonePrice2 = value; }
        public bool ShouldSerializeGetItDonePrice2() => __pbn__GetItDonePrice2 != null;
        private long? __pbn__GetItDonePrice2;

        [ProtoMember(42)]
        public long MaxPovPrice { get => __pbn__MaxPovPrice.GetValueOrDefault(); set => __pbn__MaxPovPrice = value; }
        public bool ShouldSerializeMaxPovPrice() => __pbn__MaxPovPrice != null;
        private long? __pbn__MaxPovPrice;

        [ProtoMember(43)]
        public long PausePrice { get => __pbn__PausePrice.GetValueOrDefault(); set => __pbn__PausePrice = value; }
        public bool ShouldSerializePausePrice() => __pbn__PausePrice != null;
        private long? __pbn__PausePrice;

        [ProtoMember(44)]
        public long IndexPrice { get => __pbn__IndexPrice.GetValueOrDefault(); set => __pbn__IndexPrice = value; }
        public bool ShouldSerializeIndexPrice() => __pbn__IndexPrice != null;
        private long? __pbn__IndexPrice;

        [ProtoMember(45)]
        public long TriggerPrice { get => __pbn__TriggerPrice.GetValueOrDefault(); set => __pbn__TriggerPrice = value; }
        public bool ShouldSerializeTriggerPrice() => __pbn__TriggerPrice != null;
        private long? __pbn__TriggerPrice;

        [ProtoMember(46)]
        public long ArrivalPrice { get => __pbn__ArrivalPrice.GetValueOrDefault(); set => __pbn__ArrivalPrice = value; }
        public bool ShouldSerializeArrivalPrice() => __pbn__ArrivalPrice != null;
        private long? __pbn__ArrivalPrice;

        [ProtoMember(47)]
        public long SecondaryArrivalPrice { get => __pbn__SecondaryArrivalPrice.GetValueOrDefault(); set => __pbn__SecondaryArrivalPrice = value; }
        public bool ShouldSerializeSecondaryArrivalPrice() => __pbn__SecondaryArrivalPrice != null;
        private long? __pbn__SecondaryArrivalPrice;

        [ProtoMember(48)]
        public long PrimaryProtectionPrice { get => __pbn__PrimaryProtectionPrice.GetValueOrDefault(); set => __pbn__PrimaryProtectionPrice = value; }
        public bool ShouldSerializePrimaryProtectionPrice() => __pbn__PrimaryProtectionPrice != null;
        private long? __pbn__PrimaryProtectionPrice;

        [ProtoMember(49)]
        public long SecondaryProtectionPrice { get => __pbn__SecondaryProtectionPrice.GetValueOrDefault(); set => __pbn__SecondaryProtectionPrice = value; }
        public bool ShouldSerializeSecondaryProtectionPrice() => __pbn__SecondaryProtectionPrice != null;
        private long? __pbn__SecondaryProtectionPrice;

        [ProtoMember(50)]
        public long PrimaryArrivalProtectionPrice { get => __pbn__PrimaryArrivalProtectionPrice.GetValueOrDefault(); set => __pbn__PrimaryArrivalProtectionPrice = value; }
        public bool ShouldSerializePrimaryArrivalProtectionPrice() => __pbn__PrimaryArrivalProtectionPrice != null;
        private long? __pbn__PrimaryArrivalProtectionPrice;

        [ProtoMember(51)]
        public long SecondaryArrivalProtectionPrice { get => __pbn__SecondaryArrivalProtectionPrice.GetValueOrDefault(); set => __pbn__SecondaryArrivalProtectionPrice = value; }
        public bool ShouldSerializeSecondaryArrivalProtectionPrice() => __pbn__SecondaryArrivalProtectionPrice != null;
        private long? __pbn__SecondaryArrivalProtectionPrice;

        [ProtoMember(52)]
        public long PrimaryVloume { get => __pbn__PrimaryVloume.GetValueOrDefault(); set => __pbn__PrimaryVloume = value; }
        public bool ShouldSerializePrimaryVloume() => __pbn__PrimaryVloume != null;
        private long? __pbn__PrimaryVloume;

        [ProtoMember(53)]
        public long SecondaryVloume { get => __pbn__SecondaryVloume.GetValueOrDefault(); set => __pbn__SecondaryVloume = value; }
        public bool ShouldSerializeSecondaryVloume() => __pbn__SecondaryVloume != null;
        private long? __pbn__SecondaryVloume;

        [ProtoMember(54)]
        public long BlockVolume { get => __pbn__BlockVolume.GetValueOrDefault(); set => __pbn__BlockVolume = value; }
        public bool ShouldSerializeBlockVolume() => __pbn__BlockVolume != null;
        private long? __pbn__BlockVolume;

        [ProtoMember(55)]
        public long SecondaryBlockVolume { get => __pbn__SecondaryBlockVolume.GetValueOrDefault(); set => __pbn__SecondaryBlockVolume = value; }
        public bool ShouldSerializeSecondaryBlockVolume() => __pbn__SecondaryBlockVolume != null;
        private long? __pbn__SecondaryBlockVolume;

        [ProtoMember(56)]
        public double DiscQtyPerc { get => __pbn__DiscQtyPerc.GetValueOrDefault(); set => __pbn__DiscQtyPerc = value; }
        public bool ShouldSerializeDiscQtyPerc() => __pbn__DiscQtyPerc != null;
        private double? __pbn__DiscQtyPerc;

        [ProtoMember(57)]
        public double PovPerc { get => __pbn__PovPerc.GetValueOrDefault(); set => __pbn__PovPerc = value; }
        public bool ShouldSerializePovPerc() => __pbn__PovPerc != null;
        private double? __pbn__PovPerc;

        [ProtoMember(58)]
        public double MaxPovPerc { get => __pbn__MaxPovPerc.GetValueOrDefault(); set => __pbn__MaxPovPerc = value; }
        public bool ShouldSerializeMaxPovPerc() => __pbn__MaxPovPerc != null;
        private double? __pbn__MaxPovPerc;

        [ProtoMember(59)]
        public double ThresholdPerc { get => __pbn__ThresholdPerc.GetValueOrDefault(); set => __pbn__ThresholdPerc = value; }
        public bool ShouldSerializeThresholdPerc() => __pbn__ThresholdPerc != null;
        private double? __pbn__ThresholdPerc;

        [ProtoMember(60)]
        public double GetItDonePricePartcPerc { get => __pbn__GetItDonePricePartcPerc.GetValueOrDefault(); set => __pbn__GetItDonePricePartcPerc = value; }
        public bool ShouldSerializeGetItDonePricePartcPerc() => __pbn__GetItDonePricePartcPerc != null;
        private double? __pbn__GetItDonePricePartcPerc;

        [ProtoMember(61)]
        public double ArrivalPricePerc { get => __pbn__ArrivalPricePerc.GetValueOrDefault(); set => __pbn__ArrivalPricePerc = value; }
        public bool ShouldSerializeArrivalPricePerc() => __pbn__ArrivalPricePerc != null;
        private double? __pbn__ArrivalPricePerc;

        [ProtoMember(62)]
        public double MaxPovPerc2 { get => __pbn__MaxPovPerc2.GetValueOrDefault(); set => __pbn__MaxPovPerc2 = value; }
        public bool ShouldSerializeMaxPovPerc2() => __pbn__MaxPovPerc2 != null;
        private double? __pbn__MaxPovPerc2;

        [ProtoMember(63)]
        public double MaxPov { get => __pbn__MaxPov.GetValueOrDefault(); set => __pbn__MaxPov = value; }
        public bool ShouldSerializeMaxPov() => __pbn__MaxPov != null;
        private double? __pbn__MaxPov;

        [ProtoMember(64)]
        public double MinPov { get => __pbn__MinPov.GetValueOrDefault(); set => __pbn__MinPov = value; }
        public bool ShouldSerializeMinPov() => __pbn__MinPov != null;
        private double? __pbn__MinPov;

        [ProtoMember(65)]
        public double ModifyPartcPerc { get => __pbn__ModifyPartcPerc.GetValueOrDefault(); set => __pbn__ModifyPartcPerc = value; }
        public bool ShouldSerializeModifyPartcPerc() => __pbn__ModifyPartcPerc != null;
        private double? __pbn__ModifyPartcPerc;

        [ProtoMember(66)]
        public double ModifyPartcPerc2 { get => __pbn__ModifyPartcPerc2.GetValueOrDefault(); set => __pbn__ModifyPartcPerc2 = value; }
        public bool ShouldSerializeModifyPartcPerc2() => __pbn__ModifyPartcPerc2 != null;
        private double? __pbn__ModifyPartcPerc2;

        [ProtoMember(67)]
        public double PriceChangePerc { get => __pbn__PriceChangePerc.GetValueOrDefault(); set => __pbn__PriceChangePerc = value; }
        public bool ShouldSerializePriceChangePerc() => __pbn__PriceChangePerc != null;
        private double? __pbn__PriceChangePerc;

        [ProtoMember(68)]
        public double PriceChangePerc2 { get => __pbn__PriceChangePerc2.GetValueOrDefault(); set => __pbn__PriceChangePerc2 = value; }
        public bool ShouldSerializePriceChangePerc2() => __pbn__PriceChangePerc2 != null;
        private double? __pbn__PriceChangePerc2;

        [ProtoMember(69)]
        public double VwapPerc { get => __pbn__VwapPerc.GetValueOrDefault(); set => __pbn__VwapPerc = value; }
        public bool ShouldSerializeVwapPerc() => __pbn__VwapPerc != null;
        private double? __pbn__VwapPerc;

        [ProtoMember(70)]
        public bool PriceChangeDir { get => __pbn__PriceChangeDir.GetValueOrDefault(); set => __pbn__PriceChangeDir = value; }
        public bool ShouldSerializePriceChangeDir() => __pbn__PriceChangeDir != null;
        private bool? __pbn__PriceChangeDir;

        [ProtoMember(71)]
        public bool PriceChangeDir2 { get => __pbn__PriceChangeDir2.GetValueOrDefault(); set => __pbn__PriceChangeDir2 = value; }
        public bool ShouldSerializePriceChangeDir2() => __pbn__PriceChangeDir2 != null;
        private bool? __pbn__PriceChangeDir2;

        [ProtoMember(72)]
        public bool ModifyDir { get => __pbn__ModifyDir.GetValueOrDefault(); set => __pbn__ModifyDir = value; }
        public bool ShouldSerializeModifyDir() => __pbn__ModifyDir != null;
        private bool? __pbn__ModifyDir;

        [ProtoMember(73)]
        public bool ModifyDir2 { get => __pbn__ModifyDir2.GetValueOrDefault(); set => __pbn__ModifyDir2 = value; }
        public bool ShouldSerializeModifyDir2() => __pbn__ModifyDir2 != null;
        private bool? __pbn__ModifyDir2;

        [ProtoMember(74)]
        public string Distribution { get => __pbn__Distribution ?? ""; set => __pbn__Distribution = value; }
        public bool ShouldSerializeDistribution() => __pbn__Distribution != null;
        private string __pbn__Distribution;

        [ProtoMember(75)]
        public string IndexExchSeg { get => __pbn__IndexExchSeg ?? ""; set => __pbn__IndexExchSeg = value; }
        public bool ShouldSerializeIndexExchSeg() => __pbn__IndexExchSeg != null;
        private string __pbn__IndexExchSeg;

        [ProtoMember(76)]
        public string IndexToken { get => __pbn__IndexToken ?? ""; set => __pbn__IndexToken = value; }
        public bool ShouldSerializeIndexToken() => __pbn__IndexToken != null;
        private string __pbn__IndexToken;
    }

    /// <summary>
    /// An external algo (from an .algo file) on an order: the order's identity and the algo's
    /// fields as key/value pairs.
    /// </summary>
    [ProtoContract]
    public class teaAlgoExecutor : ProtoMessage
    {
        [ProtoMember(1)] public string AlgoName { get; set; }
        [ProtoMember(2)] public string AlgoSource { get; set; }
        [ProtoMember(3)] public string Segment { get; set; }
        [ProtoMember(4)] public string ExchSeg { get; set; }
        [ProtoMember(5)] public string ExecVenue { get; set; }
        [ProtoMember(6)] public string Token { get; set; }
        [ProtoMember(7)] public string TradingSymbol { get; set; }
        [ProtoMember(8)] public string AcctId { get; set; }
        [ProtoMember(9)] public string UserId { get; set; }
        [ProtoMember(10)] public string SrcUserId { get; set; }
        [ProtoMember(11)] public string CustFirm { get; set; }
        [ProtoMember(12)] public string Product { get; set; }
        [ProtoMember(13)] public string TransType { get; set; }
        [ProtoMember(14)] public int AlgoVariant { get; set; }
        [ProtoMember(15)] public int TickSize { get; set; }
        [ProtoMember(16)] public long LotSize { get; set; }
        [ProtoMember(17)] public long TotalOrdQty { get; set; }
        [ProtoMember(18)] public long PriceToFill { get; set; }
        [ProtoMember(19)] public long QtyToFill { get; set; }
        [ProtoMember(20)] public ulong BasketOrderId { get; set; }
        [ProtoMember(21)] public ulong LineOrderId { get; set; }
        [ProtoMember(22)] public bool ModifyAlgoInstance { get; set; }
        [ProtoMember(23)] public List<Pairs> Pairs { get; set; } = new List<Pairs>();

        [ProtoMember(24)]
        public ulong SubLineOrderId { get => __pbn__SubLineOrderId.GetValueOrDefault(); set => __pbn__SubLineOrderId = value; }
        public bool ShouldSerializeSubLineOrderId() => __pbn__SubLineOrderId != null;
        private ulong? __pbn__SubLineOrderId;

        [ProtoMember(25)]
        public int MsgFlag { get => __pbn__MsgFlag.GetValueOrDefault(); set => __pbn__MsgFlag = value; }
        public bool ShouldSerializeMsgFlag() => __pbn__MsgFlag != null;
        private int? __pbn__MsgFlag;
    }

    /// <summary>
    /// One field of an external algo.
    /// </summary>
    [ProtoContract]
    public class Pairs : ProtoMessage
    {
        [ProtoMember(1)] public string Key { get; set; }
        [ProtoMember(2)] public string Value { get; set; }
    }

    /// <summary>
    /// A price band (paisa) and the participation percentage inside it.
    /// </summary>
    [ProtoContract]
    public class AlgoPriceRange : ProtoMessage
    {
        [ProtoMember(1)] public long Low { get; set; }
        [ProtoMember(2)] public long High { get; set; }
        [ProtoMember(3)] public double Perc { get; set; }
    }

    /// <summary>
    /// The defaults of an algo as the server lists them, for every order or only for the exchange,
    /// token and user it names.
    /// </summary>
    [ProtoContract]
    public class Algodetails : ProtoMessage
    {
        [ProtoMember(1)] public string AlgoName { get; set; }
        [ProtoMember(2)] public string ExchSeg { get; set; }
        [ProtoMember(3)] public string Token { get; set; }
        [ProtoMember(4)] public string UserId { get; set; }

        [ProtoMember(5)]
        public int AlgoVariant { get => __pbn__AlgoVariant.GetValueOrDefault(); set => __pbn__AlgoVariant = value; }
        public bool ShouldSerializeAlgoVariant() => __pbn__AlgoVariant != null;
        private int? __pbn__AlgoVariant;

        [ProtoMember(6)]
        public long MaxOrdValue { get => __pbn__MaxOrdValue.GetValueOrDefault(); set => __pbn__MaxOrdValue = value; }
        public bool ShouldSerializeMaxOrdValue() => __pbn__MaxOrdValue != null;
        private long? __pbn__MaxOrdValue;

        [ProtoMember(7)]
        public double DiscQtyPerc { get => __pbn__DiscQtyPerc.GetValueOrDefault(); set => __pbn__DiscQtyPerc = value; }
        public bool ShouldSerializeDiscQtyPerc() => __pbn__DiscQtyPerc != null;
        private double? __pbn__DiscQtyPerc;

        [ProtoMember(8)]
        public double PovPerc { get => __pbn__PovPerc.GetValueOrDefault(); set => __pbn__PovPerc = value; }
        public bool ShouldSerializePovPerc() => __pbn__PovPerc != null;
        private double? __pbn__PovPerc;

        [ProtoMember(9)]
        public double ThresholdFactor { get => __pbn__ThresholdFactor.GetValueOrDefault(); set => __pbn__ThresholdFactor = value; }
        public bool ShouldSerializeThresholdFactor() => __pbn__ThresholdFactor != null;
        private double? __pbn__ThresholdFactor;

        [ProtoMember(10)]
        public double MaxPov { get => __pbn__MaxPov.GetValueOrDefault(); set => __pbn__MaxPov = value; }
        public bool ShouldSerializeMaxPov() => __pbn__MaxPov != null;
        private double? __pbn__MaxPov;

        [ProtoMember(11)]
        public double MinPov { get => __pbn__MinPov.GetValueOrDefault(); set => __pbn__MinPov = value; }
        public bool ShouldSerializeMinPov() => __pbn__MinPov != null;
        private double? __pbn__MinPov;

        [ProtoMember(12)]
        public double PriceChangePerc { get => __pbn__PriceChangePerc.GetValueOrDefault(); set => __pbn__PriceChangePerc = value; }
        public bool ShouldSerializePriceChangePerc() => __pbn__PriceChangePerc != null;
        private double? __pbn__PriceChangePerc;

        [ProtoMember(13)]
        public double PriceChangePerc2 { get => __pbn__PriceChangePerc2.GetValueOrDefault(); set => __pbn__PriceChangePerc2 = value; }
        public bool ShouldSerializePriceChangePerc2() => __pbn__PriceChangePerc2 != null;
        private double? __pbn__PriceChangePerc2;

        [ProtoMember(14)]
        public double ModifyPartcPerc { get => __pbn__ModifyPartcPerc.GetValueOrDefault(); set => __pbn__ModifyPartcPerc = value; }
        public bool ShouldSerializeModifyPartcPerc() => __pbn__ModifyPartcPerc != null;
        private double? __pbn__ModifyPartcPerc;

        [ProtoMember(15)]
        public double ModifyPartcPerc2 { get => __pbn__ModifyPartcPerc2.GetValueOrDefault(); set => __pbn__ModifyPartcPerc2 = value; }
        public bool ShouldSerializeModifyPartcPerc2() => __pbn__ModifyPartcPerc2 != null;
        private double? __pbn__ModifyPartcPerc2;

        [ProtoMember(16)]
        public bool PriceChangeDir { get => __pbn__PriceChangeDir.GetValueOrDefault(); set => __pbn__PriceChangeDir = value; }
        public bool ShouldSerializePriceChangeDir() => __pbn__PriceChangeDir != null;
        private bool? __pbn__PriceChangeDir;

        [ProtoMember(17)]
        public bool PriceChangeDir2 { get => __pbn__PriceChangeDir2.GetValueOrDefault(); set => __pbn__PriceChangeDir2 = value; }
        public bool ShouldSerializePriceChangeDir2() => __pbn__PriceChangeDir2 != null;
        private bool? __pbn__PriceChangeDir2;

        [ProtoMember(18)]
        public bool ModifyDir { get => __pbn__ModifyDir.GetValueOrDefault(); set => __pbn__ModifyDir = value; }
        public bool ShouldSerializeModifyDir() => __pbn__ModifyDir != null;
        private bool? __pbn__ModifyDir;

        [ProtoMember(19)]
        public bool ModifyDir2 { get => __pbn__ModifyDir2.GetValueOrDefault(); set => __pbn__ModifyDir2 = value; }
        public bool ShouldSerializeModifyDir2() => __pbn__ModifyDir2 != null;
        private bool? __pbn__ModifyDir2;

        [ProtoMember(20)]
        public ulong StartTime { get => __pbn__StartTime.GetValueOrDefault(); set => __pbn__StartTime = value; }
        public bool ShouldSerializeStartTime() => __pbn__StartTime != null;
        private ulong? __pbn__StartTime;

        [ProtoMember(21)]
        public ulong EndTime { get => __pbn__EndTime.GetValueOrDefault(); set => __pbn__EndTime = value; }
        public bool ShouldSerializeEndTime() => __pbn__EndTime != null;
        private ulong? __pbn__EndTime;
    }

    /// <summary>
    /// A basket, line or sub-line order with the algo to execute it (Algoexec, or Extalgoexec for
    /// an external algo). Prices are in paisa, quantities in units.
    /// </summary>
    [ProtoContract]
    public class BasketOrderParams : ProtoMessage
    {
        [ProtoMember(1)] public AlgoExecutor Algoexec { get; set; }
        [ProtoMember(2)] public teaAlgoExecutor Extalgoexec { get; set; }
        [ProtoMember(3)] public string UserId { get; set; }
        [ProtoMember(4)] public string LineOwnerUserId { get; set; }
        [ProtoMember(5)] public string SubLineOwnerUserId { get; set; }
        [ProtoMember(6)] public string BasketInitiatorUserId { get; set; }
        [ProtoMember(7)] public string BasketOwnerUserId { get; set; }
        [ProtoMember(8)] public string TradingSymbol { get; set; }
        [ProtoMember(9)] public string Token { get; set; }
        [ProtoMember(10)] public string ExchSeg { get; set; }
        [ProtoMember(11)] public string Segment { get; set; }
        [ProtoMember(12)] public string TransType { get; set; }
        [ProtoMember(13)] public string PriceType { get; set; }
        [ProtoMember(14)] public string OrdSrc { get; set; }
        [ProtoMember(15)] public string AcctId { get; set; }
        [ProtoMember(16)] public string OrdRemarks { get; set; }
        [ProtoMember(17)] public string OrdDuration { get; set; }
        [ProtoMember(18)] public string BrokerId { get; set; }
        [ProtoMember(19)] public string Region { get; set; }
        [ProtoMember(20)] public string BasketLogic { get; set; }
        [ProtoMember(21)] public string TargetCompSubId { get; set; }
        [ProtoMember(22)] public string SenderCompId { get; set; }
        [ProtoMember(23)] public string ExecutionMode { get; set; }
        [ProtoMember(24)] public ulong BasketOrderId { get; set; }
        [ProtoMember(25)] public ulong LineOrderId { get; set; }
        [ProtoMember(26)] public ulong SubLineOrderId { get; set; }
        [ProtoMember(27)] public ulong NorenTimeStamp { get; set; }
        [ProtoMember(28)] public ulong NorenNsecs { get; set; }
        [ProtoMember(29)] public long PriceToFill { get; set; }
        [ProtoMember(30)] public long QtyToFill { get; set; }
        [ProtoMember(31)] public long FixedPrice { get; set; }
        [ProtoMember(32)] public bool AutoLineInd { get; set; }
        [ProtoMember(33)] public bool NoticeExec { get; set; }

        [ProtoMember(34)]
        public long SoftPrice { get => __pbn__SoftPrice.GetValueOrDefault(); set => __pbn__SoftPrice = value; }
        public bool ShouldSerializeSoftPrice() => __pbn__SoftPrice != null;
        private long? __pbn__SoftPrice;
    }

    /// <summary>
    /// A list of keys: names asked for or listed.
    /// </summary>
    [ProtoContract]
    public class KeyFields : ProtoMessage
    {
        [ProtoMember(1)] public List<string> Keys { get; set; } = new List<string>();
    }

    /// <summary>
    /// Configuration text from the server.
    /// </summary>
    [ProtoContract]
    public class ConfigData : ProtoMessage
    {
        [ProtoMember(1)] public string Data { get; set; }
    }

    /// <summary>
    /// The indices of an exchange segment: names and tokens in parallel lists.
    /// </summary>
    [ProtoContract]
    public class Indexdata : ProtoMessage
    {
        [ProtoMember(1)] public string ExchSeg { get; set; }
        [ProtoMember(2)] public List<string> IndexNames { get; set; } = new List<string>();
        [ProtoMember(3)] public List<string> IndexTokens { get; set; } = new List<string>();
    }

    /// <summary>
    /// The server's acknowledgement of a request: ReqStatus "OK" or a rejection reason.
    /// </summary>
    [ProtoContract]
    public class GenAck : ProtoMessage
    {
        [ProtoMember(1)] public string ReqStatus { get; set; }
        [ProtoMember(2)] public string RejReason { get; set; }
    }

    /// <summary>
    /// The server's acknowledgement of a basket order; RejReason is set only on rejection.
    /// </summary>
    [ProtoContract]
    public class BasketOrderAck : ProtoMessage
    {
        [ProtoMember(1)] public ulong BasketOrderId { get; set; }
        [ProtoMember(2)] public ulong LineOrderId { get; set; }
        [ProtoMember(3)] public ulong SubLineOrderId { get; set; }

        [ProtoMember(4)]
        public string RejReason { get => __pbn__RejReason ?? ""; set => __pbn__RejReason = value; }
        public bool ShouldSerializeRejReason() => __pbn__RejReason != null;
        private string __pbn__RejReason;
    }

    /// <summary>
    /// The basket and line orders that have executors running.
    /// </summary>
    [ProtoContract]
    public class AlgoExecutorStatus : ProtoMessage
    {
        [ProtoMember(1)] public List<ulong> BasketOrderIds { get; set; } = new List<ulong>();
        [ProtoMember(2)] public List<ulong> LineOrderIds { get; set; } = new List<ulong>();
    }

    /// <summary>
    /// One slot of a named VWAP distribution: its time span (Unix seconds) and share of the volume.
    /// </summary>
    [ProtoContract]
    public class VwapData : ProtoMessage
    {
        [ProtoMember(1)] public string Distribution { get; set; }
        [ProtoMember(2)] public ulong StartTime { get; set; }
        [ProtoMember(3)] public ulong EndTime { get; set; }
        [ProtoMember(4)] public double VwapPerc { get; set; }
    }
}
