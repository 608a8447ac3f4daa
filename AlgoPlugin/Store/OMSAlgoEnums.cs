/*
 * The order library's codes that AlgoDataHelper reads and writes: the slot of each execution
 * parameter in a definition's FieldSet (the INDX_ numbers of AlgoConstant), the codes of the
 * definition's choices (the numbers AlgoConstant.GetLibFormat gives for their labels, which the
 * To* converters turn back into those labels), and the result code a reply's Payload starts with
 * (the characters of AlgoConstant's result codes).
 */
namespace AlgoPlugin.Store
{
    /// <summary>
    /// Slot of each execution parameter in a FieldSet and in the upload templates.
    /// </summary>
    public enum OMSAlgoParams
    {
        MaxOrdQty = AlgoConstant.INDX_MAXORD_QTY,
        BlockOrdQty = AlgoConstant.INDX_BLOCK_ORD_QTY,
        MaxBlockOrdQty = AlgoConstant.INDX_MAX_BLOCK_ORD_QTY,
        BasePrice = AlgoConstant.INDX_BASE_PRICE,
        GetItDonePrice = AlgoConstant.INDX_GID_PRICE1,
        GetItDonePrice2 = AlgoConstant.INDX_GID_PRICE2,
        PriceSpread = AlgoConstant.INDX_PRICE_SPREAD,
        DiscQtyPerc = AlgoConstant.INDX_DISC_PERC,
        PovPerc = AlgoConstant.INDX_POV_PERC,
        ModifyPartcPerc = AlgoConstant.INDX_MODIFYPARTC_PERC,
        PriceChangePerc = AlgoConstant.INDX_PRICECHANGE_PERC,
        ThresholdPerc = AlgoConstant.INDX_THRESHOLD_PERC,
        GetItDonePricePartcPerc = AlgoConstant.INDX_GID_PERC,
        MaxPov = AlgoConstant.INDX_MAX_POV,
        MinPov = AlgoConstant.INDX_MIN_POV,
        StartTime = AlgoConstant.INDX_START_TIME,
        EndTime = AlgoConstant.INDX_END_TIME,
        Distribution = AlgoConstant.INDX_DISTRIBUTION,
        TriggerPrice = AlgoConstant.INDX_TRIG_PRICE,
        PriceBand = AlgoConstant.INDX_PRICE_RANGE,
        SliceQty = AlgoConstant.INDX_SLICEORD_QTY,
        PauseOrdQty = AlgoConstant.INDX_PAUSEORD_QTY,
        MaxOrdValue = AlgoConstant.INDX_MAX_ORD_VAL,
        MaxPovPerc = AlgoConstant.INDX_MAXPOV_PERC,
        LiquidQty = AlgoConstant.INDX_LIQUID_QTY,
        OffsetQty = AlgoConstant.INDX_OFFSET_QTY,
        ExposrPrice = AlgoConstant.INDX_EXPOSR_PRICE,
        MktType = AlgoConstant.INDX_MKT_TYPE,
        InitPov = AlgoConstant.INDX_INIT_POV,
        ModifyPartcPerc2 = AlgoConstant.INDX_MODIFYPARTC_PERC2,
        PriceChangePerc2 = AlgoConstant.INDX_PRICECHANGE_PERC2,
        PriceUpDown = AlgoConstant.INDX_PRICE_DIR,
        PriceUpDown2 = AlgoConstant.INDX_PRICE_DIR2,
        ModifyUpDown = AlgoConstant.INDX_MODPRICE_DIR,
        ModifyUpDown2 = AlgoConstant.INDX_MODPRICE_DIR2,
        ArrivalAlgoPov = AlgoConstant.INDX_ARIVL_PERC,
        MinPovPerc = AlgoConstant.INDX_MINPOV_PERC,
        MaxPovPrice = AlgoConstant.INDX_MAXPOV_PRICE,
        DiffOnMax = AlgoConstant.INDX_MAX_POV1,
        PausePrice = AlgoConstant.INDX_PAUSE_PRICE,
        IndexName = AlgoConstant.INDX_INDEX_NAME,
        IndexPrice = AlgoConstant.INDX_INDEX_PRICE,
        IndexUpDown = AlgoConstant.INDX_INDEX_CHANGE,
    }

    /// <summary>
    /// Quantity basis; TWAPMIN (14) is the converter's fall-through.
    /// </summary>
    public enum OMSAlgo_QtyBsd
    {
        Fixed = 0,
        BBQ_BSQ = 1,
        TBQ_TSQ = 2,
        Vwap = 3,
        Twap = 4,
        MarketVolume = 5,
        PriceSpread = 6,
        TWAPPOV = 7,
        PDS = 8,
        TWAPPB = 9,
        Fixed_BBQ_BSQ = 10,
        Fixed_TBQ_TSQ = 11,
        BLOCKDS = 12,
        TBERG = 13,
    }

    /// <summary>
    /// Event that places an order; Order Ack (6) is the converter's fall-through.
    /// </summary>
    public enum OMSAlgo_PlaceOrdEvent
    {
        Tick = 2,
        Timer = 3,
        Fill = 4,
    }

    /// <summary>
    /// Price basis; Same-Market Depth (8) is the converter's fall-through.
    /// </summary>
    public enum OMSAlgo_PriceBsd
    {
        Fixed = 0,
        Xsite = 1,
        Same = 2,
        Mid = 3,
        LTP = 4,
        PriceSpread = 5,
        MarketDepth = 6,
        SameBestAway = 7,
    }

    /// <summary>
    /// Event that modifies an order; Partial Fill (5) is the converter's fall-through.
    /// </summary>
    public enum OMSAlgoModifyOrdEvent
    {
        Tick = 2,
        Timer = 3,
    }

    /// <summary>
    /// Price basis of a modify; Same-Lower (9) is the converter's fall-through.
    /// </summary>
    public enum OMSAlgoModifyPriceBsd
    {
        Xsite = 1,
        Same = 2,
        Mid = 3,
        LTP = 4,
        MarketDepth = 6,
    }

    /// <summary>
    /// Trigger condition; Lower than TP (3) is the converter's fall-through.
    /// </summary>
    public enum OMSAlgoExec_TrigQty
    {
        Greater_Than_Qty = 0,
        Fewer_Than_Qty = 1,
        Higher_Than_Price = 2,
    }

    /// <summary>
    /// Execution mode; Post (1) is the converter's fall-through.
    /// </summary>
    public enum OMSAlgo_ExeMode
    {
        Hit = 0,
    }

    /// <summary>
    /// Event that starts the first order; Tick (2) is the converter's fall-through.
    /// </summary>
    public enum OMSAlgo_EntryEvent
    {
        Immediate = 0,
        TimeSlot = 1,
    }

    /// <summary>
    /// First character of a reply's Payload. Failed has no character among AlgoConstant's codes,
    /// so it takes one above them.
    /// </summary>
    public enum MsgCode
    {
        Success = AlgoConstant.SUCCESS,
        Unknown = AlgoConstant.UNKNOWN_REQUEST,
        InvalidInput = AlgoConstant.INVALID_INPUT,
        Serialize = AlgoConstant.PROTO,
        Misc = AlgoConstant.MISC,
        NoMarket_Prices = AlgoConstant.PRICE_ERROR,
        RM_Down = AlgoConstant.RED_DOWN,
        DB_Down = AlgoConstant.RED_RECONCILE,
        Failed = '9',
    }
}
