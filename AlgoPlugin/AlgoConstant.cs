/*
 * Collects the fixed text and numbers that the rest of the plugin shares: server request codes,
 * access role names, parameter labels for editing screens, preference keys, basket upload column
 * headers, algo status texts and single-character result codes. Everything is a compile-time
 * constant or a plain enum, so the class holds no state and needs no setup or call order. The one
 * method, GetLibFormat, turns a display choice into the small integer the order library expects by
 * comparing it against the STR_ labels declared here. Because the labels double as lookup keys,
 * their exact text, spacing and case decide which code comes back.
 */
using System;
using System.Windows;

namespace AlgoPlugin
{
    /// <summary>
    /// Made only of const fields, enums and one pure method, so any thread may read it at any time.
    /// Public const values are copied into every assembly that compiles against them, so a change
    /// here reaches another assembly only after that assembly is rebuilt.
    /// </summary>
    public static class AlgoConstant
    {
        public const int    PLUGIN_SCHEMA       = 101;
        public const int    PLUGIN_MIN_SUPPORT  = 132;
        public const string PLUGIN_VERSION      = "1.0.0";
        public const string PLUGIN_BUILDNUM     = "20230309";
        public const string PLUGIN_ASEMVERSION  = "1.0.0.0";
        /// <summary>
        /// Each feature name is followed by the role string that goes with it, giving three pairs:
        /// the plugin itself, the editor and the basket upload.
        /// </summary>
        public const string PLUGIN_NAME         = "AlgoPlugin";
        public const string PLUGIN_ROLE         = "AR_PLUGS_ALGO";

        public const string PLUGIN_ALG_EDIT     = "AlgoEditor";
        public const string PLUGIN_EDIT_ROLE    = "AR_PLUGS_ALGOEDIT";

        public const string PLUGIN_ALG_UPLD     = "AlgoBasket Upload";
        public const string PLUGIN_UPLD_ROLE    = "AR_PLUGS_ALGOUPLD";


        /// <summary>
        /// Request codes are sent and matched as exact text, so each must stay letter for letter as
        /// written. The groups cover algo definitions, basket orders and lines, execution lists and
        /// distributions.
        /// </summary>
        public const string REQ_GET_ALGO_LIST   = "tnGtAlgDefLst";
        public const string REQ_GET_ALGO_INFO   = "tnGtAlgDefInf";
        public const string REQ_ADDMOD_ALGO     = "tnCrAlgDef";
		public const string REQ_DELETE_ALGO = "tnDlAlgDef";
        public const string REQ_GET_ALL_DEF     = "slGtAllAD";
        public const string REQ_GET_ALGO_DEF    = "slGtAD";
        public const string SUB_ALGO_DEF        = "ADB";

        /// <summary>
        /// Every basket line action has a matching sub-line code, the UNDLINE name holding the
        /// SubLine form of its line code; REQ_CREATE_BASKET alone has no sub-line partner.
        /// </summary>
        public const string REQ_PLACE_MOD_LINE          = "swPlcAlgoBsktLine";
        public const string REQ_PLACE_MOD_UNDLINE       = "swPlcAlgoBsktSubLine";
        public const string REQ_MOD_LINE                = "swModBsktLine";
        public const string REQ_MOD_UNDLINE             = "swModBsktSubLine";
        public const string REQ_CREATE_BASKET           = "swPlcBsktOrd";
        public const string REQ_CREATE_ALGO_LINE        = "swPlcBsktLine";
        public const string REQ_CREATE_ALGO_UNDLINE     = "swPlcBsktSubLine";

        public const string REQ_GET_EXELIST     = "tnGtAlgExeLst";
        public const string REQ_GET_EXEINFO     = "tnGtAlgExeInf";

        public const string REQ_GET_DISTRIB_LIST  = "tnGtDisLst";
        public const string NOREN_GET_CONFIG_DATA = "cfgGetGroup";
        public const string REQ_ORG_DISTRIB_INFO  = "tnGtDis";
        public const string REQ_RECAL_DISTRIB_INFO  = "tnGtAlgExeDis";

        public const string REQ_CREATE_DISTRIB    = "nddCrtDist";
        public const string REQ_DELETE_DISTRIB    = "tnDlDis";
        public const string REQ_GET_SCRIPGRPS     = "nddGtDistGrp";
        /// <summary>
        /// Index names and tokens per exchange segment, read into indexList and indexMap.
        /// </summary>
        public const string REQ_GET_INDEX_LIST    = "tnGtIdxLst";

        /// <summary>
        /// Declared internal rather than public, so only code in this assembly can use these two
        /// update codes. They follow the same line and sub-line pairing as the basket codes above.
        /// </summary>
        internal const string NOREN_PAUSE_RESUME_LINE     = "swUpdtAlgoBsktLine";
        internal const string NOREN_PAUSE_RESUME_UNDLINE  = "swUpdtAlgoBsktSubLine";

        /// <summary>
        /// Display texts for algo choices. GetLibFormat compares text against these with ordinal,
        /// case-sensitive equality, so a label that differs in case or spacing falls through to 0.
        /// </summary>
        public const string STR_AGGRESSIVE      = "Aggressive";
        public const string STR_PASSIVE         = "Passive";
        public const string STR_NORMAL          = "Normal";
        public const string STR_IMMEDIATE       = "Immediate";
        public const string STR_TIMESLOT        = "Time Slot";
        public const string STR_TICK            = "Tick";
        public const string STR_TIMER           = "Timer";
        public const string STR_FILL            = "Fill";
        public const string STR_PAR_FILL        = "Partial Fill";
        public const string STR_ORDACK          = "Order Ack";
        public const string STR_FIXED           = "Fixed";
        public const string STR_BBQSQ           = "BBQ/BSQ";
        public const string STR_TBQSQ           = "TBQ/TSQ";
        public const string STR_VWAP            = "VWAP";
        public const string STR_TWAP            = "TWAP";
        public const string STR_POV_TRDVOL      = "MarketVolume";
        public const string STR_PSPREAD         = "Price Spread";
        public const string STR_TWAPOV          = "TWAPPOV";
        public const string STR_PDS             = "PDS";
        public const string STR_TWAPPRCRANGE    = "TWAPPB";
        public const string STR_FXBBQSQ         = "Fixed-BBQ/BSQ";
        public const string STR_FXTBQSQ         = "Fixed-TBQ/TSQ";
        public const string STR_BLOCKDS         = "Block DS";
        public const string STR_ABS             = "Absolute";
        public const string STR_TBERG           = "TBERG";
        public const string STR_TWAPMIN         = "TWAPMIN";
        /// <summary>
        /// Differs from STR_PSPREAD only by its trailing space. GetLibFormat maps this one to 5 and
        /// STR_PSPREAD to 6, so trimming the text would change the code it yields.
        /// </summary>
        public const string STR_PSPREAD2        = "Price Spread ";
        public const string STR_MKT_DEPTH       = "Market Depth";
        public const string STR_SAME_LOW        = "Same-Lower";

        /// <summary>
        /// Hyphenated labels are separate entries in GetLibFormat, 7 and 8. They are matched whole,
        /// never split into their parts.
        /// </summary>
        public const string STR_SMXSITE         = "Same-Xsite";
        public const string STR_SMMKT_DEPTH     = "Same-Market Depth";

        public const string STR_HIT_MKT         = "Hit(MKT)";
        public const string STR_POST            = "Post";
        public const string STR_XSITE           = "Xsite";
        public const string STR_SAME            = "Same";
        public const string STR_MID             = "Mid";
        public const string STR_LTP             = "LTP";
        public const string STR_AT_LTP          = "At LTP";
        public const string STR_BB_BS           = "BB/BS";
        public const string STR_VOLUME          = "Volume";
        public const string STR_ARRIVAL         = "Arrival";
        public const string STR_PREVCLOSE       = "PrevClose";
        public const string STR_ATP             = "ATP";
        public const string STR_FOTP            = "FOTP";
        public const string STR_GREATER_QTY     = "Greater Qty";
        public const string STR_SMALLER_QTY     = "Smaller Qty";
        public const string STR_HIGHER_THAN_TP  = "Higher than TP";
        public const string STR_LOWER_THAN_TP   = "Lower than TP";
        /// <summary>
        /// Same text as STR_NORMAL, so the two cannot be told apart by value, and GetLibFormat
        /// returns 2 for either.
        /// </summary>
        public const string STR_MKT_NORMAL      = "Normal";
        public const string STR_MKT_PAMO        = "PreAMO";
        public const string STR_MKT_AMO         = "AMO";
        public const string STR_UP              = "UP";
        public const string STR_DOWN            = "DOWN";
        /// <summary>
        /// Final-event choices. GetLibFormat maps No Action to 0, Cancel Order to 1, Modify Price
        /// Max to 2 and Modify to Same-Lower to 9.
        /// </summary>
        public const string STR_FINAL_NOACT     = "No Action";
        public const string STR_FINAL_CANCEL    = "Cancel Order";
        public const string STR_FINAL_MOD       = "Modify Price Max";
        public const string STR_FINAL_MODMPP    = "Modify to MPP";
        public const string STR_FINAL_XSITE     = "Modify Xsite";
        public const string STR_FINAL_SAME      = "Modify Same";
        public const string STR_FINAL_MID       = "Modify Mid";
        public const string STR_FINAL_MKTDEP    = "Modify Market Depth";
        public const string STR_FINAL_EXCLUPARTI = "Cancel NonTraded Orders";
        public const string STR_FINAL_SAMELOW   = "Modify to Same-Lower";

        /// <summary>
        /// Parameter names used as row labels when an algo definition is edited. CANCEL_ORDER holds
        /// the text Final Order event, and OFFSET_TIMER carries its unit inside the label.
        /// </summary>
        public const string PLACE_ORD_EVENT         = "Place Order Event";
        public const string QTY_BSD                 = "Qty Based";
        public const string EXEC_MODE               = "Execution Mode";
        public const string PRICE_BSD               = "Price Based";
        public const string MODIFY_ORD_EVENT        = "Modify Order Event";
        public const string MODIFY_PRICE_BSD        = "Modify Price Based";
        public const string PLACE_ORD_TICK_TYPE     = "Place OrderTick Type";
        public const string MODIFY_ORD_TICK_TYPE    = "Modify OrderTick Type";
        public const string PRICE_OFFSET_TYPE       = "PriceOffset Type";
        public const string PRICE_OFFSET_TYPE2      = "PriceOffset Type 2";
        public const string MODIFY_PRICE_OFFSET_TYPE = "Modify PriceOffset Type";
        public const string CANCEL_ORDER            = "Final Order event";
        public const string CANCEL_ON_SUSP          = "Cancel On Suspend";
        public const string VOL_ABV_LIMIT           = "Volume Above Limit";
        public const string VOL_CHANGE_ON           = "Volume Based On";
        public const string VOL_SP                  = "Volume SP";
        public const string PROT_PERC_LMT           = "Protection % On LMT";
        public const string PRICE_TYPE              = "Order Type";
        public const string MODIFY_PRICE_TYPE       = "Modify Order Type";
        public const string TIMER_VALUE             = "Timer Value";
        public const string MODIFY_TRIES            = "Modify Tries";
        public const string MODIFY_TIMER_VALUE      = "ModifyTimer Value";
        public const string CANCEL_TIMER_VALUE      = "CancelTimer Value";
        public const string FINAL_EVNT_VALUE        = "Final Event Timer";
        public const string VWAP_TIMER_VALUE        = "VWAP Timer Value";
        public const string INCLD_SELF_VOL          = "Include Self Volume";
        public const string ENDMOD_TRIES            = "End Modify Tries";
        public const string ENDMOD_ORD_EVNT         = "End Modify Order Event";
        public const string ENDMOD_TIMER            = "End Modify Timer Value";
        public const string ENDMOD_TICKTYPE         = "End Modify Tick Type";
        public const string DISC_QTY_PERC           = "Disc Qty %";
        public const string PRICE_OFFSET_BSD        = "Price Offset Based";
        public const string PRICE_OFFSET_PERC       = "Price Offset";
        public const string PRICE_OFFSET_PERC2      = "Price Offset 2";
        public const string PRICE_ARRIVAL_PERC      = "Arrival Price %";
        public const string PRICE_ARRIVAL_PERC_SP   = "Arrival Price-SP %";
        public const string QTY_RANDOMIZE_PERC      = "Qty Randomize %";
        public const string MODIFY_PRICE_OFFSET_BSD = "Modify PriceOffset Based";
        public const string MODIFY_PRICE_OFFSET_PERC = "Modify Price Offset";
        public const string MODIFY_FILL_PERC        = "Modify Fill %";
        public const string MKT_PROTECTION          = "Protection %";
        public const string MKT_PROTECTION_SP       = "Protection-SP %";
        public const string MPP_PERC                = "MPP %";
        public const string MPP_PERC_SP             = "MPP-SP %";
        public const string MKT_PROT_BASED          = "Protection Based";
        public const string TRIGGER_CONDITION        = "Trigger Condition";
        public const string OFFSET_TIMER            = "Offset Time (In sec)";
        
        /// <summary>
        /// Long forms of a field's requirement level. They match the four pipe tokens below one for
        /// one, in the same order.
        /// </summary>
        public const string STR_REQUIRED        = "Required"; 
        public const string STR_OPTIONAL        = "Optional"; 
        public const string STR_FIXEDVALUE      = "Fixed Value"; 
        public const string STR_NOT_REQUIRED    = "Not Required"; 

        /// <summary>
        /// Each token begins with a pipe, so it can follow another value in a pipe-separated
        /// string.
        /// </summary>
        public const string STR_RE              = "|RE"; 
        public const string STR_OP              = "|OP"; 
        public const string STR_FI              = "|FI"; 
        public const string STR_NR              = "|NR"; 
        
        /// <summary>
        /// Data type tokens are wrapped in pipes on both sides. The set is smaller than
        /// extFieldDataType, which also has DblNonZNEG and LongNonZNeg with no token here.
        /// </summary>
        public const string STR_QTY             = "|QTY|"; 
        public const string STR_INT             = "|INT|"; 
        public const string STR_PRICE           = "|PRC|";
        public const string STR_DBL             = "|DBL|";
        public const string STR_PERC            = "|PER|";
        public const string STR_TIME            = "|TIM|";
        public const string STR_TEXT            = "|STR|";


        /// <summary>
        /// NT_ codes are compared as exact text. The FIX forms below reuse 1T and WO after the FIX
        /// prefix. The three ending in AL are those same three FIX forms with AL added.
        /// </summary>
        public const string NT_1TOUCH = "1T"; 
        public const string NT_WORKED = "WO"; 

        public const string NT_FIX_DMA          = "FIXDM";
        public const string NT_FIX_1TOUCH       = "FIX1T";
        public const string NT_FIX_WORKED       = "FIXWO";
        public const string NT_FIX_DMA_ALGO     = "FIXDMAL";
        public const string NT_FIX_1TOUCH_ALGO  = "FIX1TAL";
        public const string NT_FIX_WORKED_ALGO  = "FIXWOAL";

        /// <summary>
        /// UI_LIOC is the text a user sees, and LIB_LIOC is the one-letter value handed to the
        /// order library for the same choice. Each must be converted to the other when crossing
        /// that boundary.
        /// </summary>
        public const string STR_LIMIT           = "Limit";
        public const string STR_MKT             = "Market";
        public const string UI_LIOC             = "LMT IOC";
        public const string LIB_LIOC            = "I";

        /// <summary>
        /// Requirement levels as numeric strings, in a different order from extFieldType. For
        /// example, extFieldType.Optional is 1 while INT_OPTIONAL is 3. Formatting an extFieldType
        /// value as a number therefore does not give these strings.
        /// </summary>
        public const string INT_NOT_REQUIRED    = "0";
        public const string INT_REQUIRED        = "1";
        public const string INT_FIXEDVALUE      = "2";
        public const string INT_OPTIONAL        = "3";

        /// <summary>
        /// Preference keys sharing the APLUG_ prefix. If one is renamed, values saved under the old
        /// text no longer match the new key.
        /// </summary>
        public const string PREF_STARTIME           = "APLUG_STARTIME";
        public const string PREF_ENDTIME            = "APLUG_ENDTIME";
        public const string PREF_PAUSEOFF           = "APLUG_PAUSEOFF";
        public const string PREF_TIME_FORM          = "APLUG_12HR";
        public const string PREF_DEF_VENUE          = "APLUG_DEFVEN";
        public const string PREF_DEF_VARIN          = "APLUG_DEFVARIN";
        public const string PREF_DEF_AUTOSIZE       = "APLUG_AUTOSIZE";
        public const string PREF_DEF_PERC_ON_TOTQTY = "APLUG_PERC_ON_TOTQTY";
        public const string PREF_DEF_PERCQTY        = "APLUG_PERC_QTY";
        public const string PREF_DEF_PERC_S_QTY   = "APLUG_PERC_S_QTY";
        public const string PREF_DEF_PERC_PAUSEPRC  = "APLUG_PERC_PAUSEPRC";
        public const string PREF_SHOW_STS           = "APLUG_SHOW_STSBAR";
        public const string PREF_ENTR_PLACE         = "APLUG_ENTR_PLACE";

        public const string MY_ALGO_SRC_EXT      = "ext";

        /// <summary>
        /// Section headings that group the execution parameters on screen.
        /// </summary>
        public const string STR_EXE_PARAM = "Algo Execution Parameters";
        public const string STR_VWAP_PARAM = "VWAP Parameters";
        public const string STR_PS_PARAMS = "Price Spread Parameters";
        public const string STR_IS_PARAM = "IS Parameters";
        public const string STR_GID_PARAM = "Get It Done Parameters";
        public const string STR_INDEX_PARAM = "Index Parameters";
        public const string STR_GEN_PARAM = "Other Generic Parameters";

        /// <summary>
        /// Display names for execution parameters. Each lines up with an INDX_ slot below that has
        /// a similar name stem.
        /// </summary>
        public const string STR_MAXORD_QTY       = "Max Qty";
        public const string STR_MAXORD_VAL       = "Max Value";
        public const string STR_BLOCK_ORD_QTY    = "Block Qty";
        public const string STR_SLICE_ORD_QTY    = "Slice Qty";
        public const string STR_PAUSE_ORD_QTY    = "Pause Qty";
        public const string STR_LIQUID_QTY    = "Liquidity Qty";
        public const string STR_OFFSET_QTY    = "Offset Qty";
        public const string STR_MAX_BLOCK_ORD_QTY    = "Max Block Qty";

        public const string STR_BASE_PRICE      = "Base Price";
        public const string STR_EXPOSR_PRICE    = "Exposure Price";
        public const string STR_GID_PRICE1      = "GID Price 1";
        public const string STR_GID_PRICE2      = "GID Price 2";
        public const string STR_GID_PERC        = "GID Partc %";
        /// <summary>
        /// Same text as STR_PSPREAD, so GetLibFormat returns 6 for this label as well.
        /// </summary>
        public const string STR_PRICE_SPREAD    = "Price Spread";
        public const string STR_TRIG_PRICE      = "Trigger Price";
        public const string STR_PRICE_RANGE     = "Price Range";

        public const string STR_DISC_PERC       = "DiscQty %";
        public const string STR_POV_PERC        = "POV %";
        public const string STR_MAXPOV_PERC     = "Max POV %";
        public const string STR_THRESHOLD_PERC  = "Threshold Factor";
        public const string STR_START_TIME      = "Start Time";
        public const string STR_END_TIME        = "End Time";
        public const string STR_DISTRIBUTION    = "Distribution";
        public const string STR_PRO_RATA        = "Pro Rata %";
        public const string STR_MKT_TYPE        = "MKT Type";
        /// <summary>
        /// Same text as PRICE_ARRIVAL_PERC, so the two cannot be told apart by value.
        /// </summary>
        public const string STR_ARIVL_PERC      = "Arrival Price %";

        public const string STR_MINPOV_PERC     = "Min POV %";
        public const string STR_MAXPOV_PRICE    = "Max POV Price";
        public const string STR_MAX_POV1        = "Max POV1 %";
        public const string STR_PAUSE_PRICE     = "Pause Price";
        public const string STR_INIT_POV        = "Initial Partc %";
        public const string STR_MAX_POV         = "Max Partc %";
        public const string STR_MIN_POV         = "Min Partc %";
        public const string STR_MODIFYPARTC_PERC = "Modify Partc1 %";
        public const string STR_MODIFYPARTC_PERC2 = "Modify Partc2 %";
        public const string STR_PRICECHANGE_PERC    = "Price Change1 %";
        public const string STR_PRICECHANGE_PERC2   = "Price Change2 %";
        public const string STR_PRICE_DIR           = "Price State 1";
        public const string STR_PRICE_DIR2          = "Price State 2";
        public const string STR_MODPRICE_DIR        = "Modify Partc State 1";
        public const string STR_MODPRICE_DIR2       = "Modify Partc State 2";
        public const string STR_INDEX_NAME          = "Index Name";
        public const string STR_INDEX_PRICE         = "Index Price";
        public const string STR_INDEX_CHANGE        = "Index Price Direction";

        /// <summary>
        /// Slot numbers for execution parameters in an array of MAX_EXE_PARAMS entries. Numbers 18
        /// and 23 to 34 are given no name here, so the slots are not dense, and a loop over every
        /// slot also visits those.
        /// </summary>
        public const int INDX_MAXORD_QTY     = 0;
        public const int INDX_BLOCK_ORD_QTY  = 1;
        public const int INDX_MAX_BLOCK_ORD_QTY  = 2;
        public const int INDX_BASE_PRICE     = 3;
        public const int INDX_GID_PRICE1     = 4;
        public const int INDX_GID_PRICE2     = 5;
        public const int INDX_PRICE_SPREAD   = 6;
        public const int INDX_DISC_PERC      = 7;
        public const int INDX_POV_PERC       = 8;
        public const int INDX_MODIFYPARTC_PERC= 9;
        /// <summary>
        /// The five constants INDX_PRICECHANGE_PERC through INDX_MIN_POV (10 to 14) are also what
        /// GetLibFormat returns for its last five labels. Renumbering any of them changes those
        /// library codes too.
        /// </summary>
        public const int INDX_PRICECHANGE_PERC = 10;
        public const int INDX_THRESHOLD_PERC  = 11;
        public const int INDX_GID_PERC        = 12;
        public const int INDX_MAX_POV         = 13;
        public const int INDX_MIN_POV         = 14;
        public const int INDX_START_TIME      = 15;
        public const int INDX_END_TIME        = 16;
        public const int INDX_DISTRIBUTION    = 17;
        public const int INDX_TRIG_PRICE      = 19;
        public const int INDX_PRICE_RANGE     = 20;
        public const int INDX_SLICEORD_QTY    = 21;
        public const int INDX_PAUSEORD_QTY    = 22;
        public const int INDX_MAX_ORD_VAL     = 35;
        public const int INDX_MAXPOV_PERC     = 36;
        public const int INDX_PRO_RATA        = 37;
        public const int INDX_LIQUID_QTY      = 38;
        public const int INDX_OFFSET_QTY      = 39;
        public const int INDX_EXPOSR_PRICE    = 40;
        public const int INDX_MKT_TYPE        = 41;
        public const int INDX_INIT_POV        = 42;
        public const int INDX_MODIFYPARTC_PERC2 = 43;
        public const int INDX_PRICECHANGE_PERC2 = 44;
        public const int INDX_PRICE_DIR         = 45;
        public const int INDX_PRICE_DIR2        = 46;
        public const int INDX_MODPRICE_DIR      = 47;
        public const int INDX_MODPRICE_DIR2     = 48;
        public const int INDX_ARIVL_PERC        = 49;
        public const int INDX_MINPOV_PERC       = 50;
        public const int INDX_MAXPOV_PRICE      = 51;
        public const int INDX_MAX_POV1   = 52;
        public const int INDX_PAUSE_PRICE   = 53;
        public const int INDX_INDEX_NAME    = 54;
        public const int INDX_INDEX_PRICE   = 55;
        public const int INDX_INDEX_CHANGE  = 56;
        /// <summary>
        /// One more than the highest slot, 56, so an array of this length has a place for every
        /// INDX_ value. Adding a slot above 56 requires raising this value with it.
        /// </summary>
        public const int MAX_EXE_PARAMS       = 57;

        /// <summary>
        /// Column headers for an upload file, matched as exact text, including the slash in
        /// BUY/SELL.
        /// </summary>
        public const string COL_EXCH        = "Exchange";
        public const string COL_SEG         = "Segment";
        public const string COL_EXEVEN      = "ExeVenue";
        public const string COL_TRDSYM      = "TrdSym";
        public const string COL_INSTR       = "Instr";
        public const string COL_SYM         = "Symbol";
        public const string COL_OPTYPE      = "OptionType";
        public const string COL_STRIKE      = "Strike";
        public const string COL_EXPDATE     = "ExpDate";
        public const string COL_OWNER       = "OwnerId";
        public const string COL_ACCID       = "AccountId";
        public const string COL_TRANSTYPE   = "BUY/SELL";
        public const string COL_CUSTFIRM    = "CustFirm";
        public const string COL_ORDTYPE     = "OrderType";
        public const string COL_DUR         = "Duration";
        public const string COL_QTY         = "Qty";
        public const string COL_PRICE       = "Price";
        public const string COL_REMARKS     = "Remarks";
        public const string COL_SOFTPRICE   = "SoftPrice";
        public const string COL_ALGOVAR     = "AlgoVariant";
        public const string COL_SENDCOMP    = "SenderCompId";
        public const string COL_TRGTSUBID   = "TarSubId";

        /// <summary>
        /// Three numbered price bands. Each is made of a low price, a high price and a POV
        /// percentage sharing the same trailing number.
        /// </summary>
        public const string COL_LOWPRICE1   = "Low Price 1";
        public const string COL_HIGHPRICE1  = "High Price 1";
        public const string COL_POVPERC1    = "POV % 1";
        public const string COL_LOWPRICE2   = "Low Price 2";
        public const string COL_HIGHPRICE2  = "High Price 2";
        public const string COL_POVPERC2    = "POV % 2";
        public const string COL_LOWPRICE3   = "Low Price 3";
        public const string COL_HIGHPRICE3  = "High Price 3";
        public const string COL_POVPERC3    = "POV % 3";

        /// <summary>
        /// Every member has an explicit value, text being 8. If these are stored or sent as
        /// integers, new members belong at the end so existing numbers do not shift.
        /// </summary>
        public enum extFieldDataType
        {
            Qty = 0,
            Int = 1,
            Price = 2,
            Dbl = 3,
            DblNonZNEG = 4,
            LongNonZNeg = 5,
            Perc = 6,
            Time = 7,
            text = 8,
        }

        /// <summary>
        /// Only three levels, with no Not Required member, unlike the four INT_ strings above, and
        /// numbered in a different order from them.
        /// </summary>
        public enum extFieldType
        {
            Required = 0,
            Optional = 1,
            Fixed = 2,
            /// <summary>
            /// A field that must carry a value, which is what Required means.
            /// </summary>
            AlwaysPresent = Required,
        }

        public enum prefGroup
        {
            Init            = 0,
            General         = 1,
            ModCancelOrd    = 2
        }

        /// <summary>
        /// Two time layouts with colons between fields. The first is 12-hour, with the AM/PM
        /// designator after a colon; the second is 24-hour.
        /// </summary>
        public const string STD_TIME_FORMAT  = "hh:mm:ss:tt";
        public const string STD_24HR_FORMAT  = "HH:mm:ss";
        /// <summary>
        /// Starts with a newline, so it can be appended to another message and appear on its own
        /// line. Its two examples follow STD_TIME_FORMAT and STD_24HR_FORMAT.
        /// </summary>
        public const string TIME_ERRMSG      = "\n(Expected Format : 12:00:00:PM or 14:00:00)";

        /// <summary>
        /// Status texts for an algo execution, each a whole word in title case that must be
        /// compared exactly.
        /// </summary>
        public const string ALGO_ACTIVE      = "Active";
        public const string ALGO_SUSPEND     = "Suspended";
        public const string ALGO_COMPLETE    = "Complete";
        public const string ALGO_REJECT      = "Rejected";
        public const string ALGO_CANCEL      = "Cancelled";
        public const string ALGO_STOPD       = "Stopped";
        
        /// <summary>
        /// Result codes '0' to '8' are chars, so compare them against a char taken from a reply
        /// rather than an int. As an integer, '0' is 48, not 0.
        /// </summary>
        public const char SUCCESS       = '0';
        public const char UNKNOWN_REQUEST = '1';
        public const char INVALID_INPUT = '2';
        public const char PROTO         = '3';
        public const char MISC          = '4';
        public const char NODATA        = '5';
        public const char PRICE_ERROR   = '6';
        public const char RED_DOWN      = '7';
        public const char RED_RECONCILE = '8';

        /// <summary>
        /// Converts a display label to the integer the order library expects. Each code group mixes
        /// labels from different choice lists, so a number means different things depending on the
        /// list its label came from. For example, Aggressive, Immediate and Fixed all give 0.
        /// </summary>
        public static int GetLibFormat(string strText)
        {
            // Null or empty input gives 0. That is the same value as the first group and as any
            // unmatched text, so a caller cannot tell these cases apart from the result.
            if (string.IsNullOrEmpty(strText)) return 0;

            // Checks run top to bottom and stop at the first match; each label sits in one group
            // only. Example: Partial Fill misses groups 0 to 4 and matches the 5 group. Codes 10
            // to 14 come from INDX_ constants rather than literals, so Fixed-BBQ/BSQ returns
            // INDX_PRICECHANGE_PERC, which is 10, and TWAPMIN returns INDX_MIN_POV, which is 14.
            if(strText == STR_AGGRESSIVE || strText == STR_IMMEDIATE || 
                strText == STR_FIXED || strText == STR_HIT_MKT ||
                strText == STR_BB_BS || strText == STR_GREATER_QTY || strText == STR_FINAL_NOACT)
                return 0;
            else if(strText == STR_PASSIVE || strText == STR_TIMESLOT || 
                strText == STR_BBQSQ || strText == STR_FINAL_CANCEL || 
                strText == STR_POST || strText == STR_XSITE || strText == STR_VOLUME || strText == STR_SMALLER_QTY)
                return 1;
            else if(strText == STR_NORMAL || strText == STR_TICK || strText == STR_TBQSQ || 
                strText == STR_FINAL_MOD || strText == STR_SAME || strText == STR_LTP ||
                strText == STR_HIGHER_THAN_TP)
                return 2;
            else if(strText == STR_TIMER || strText == STR_VWAP || 
                strText == STR_MID || strText == STR_LOWER_THAN_TP)
                return 3;
            else if(strText == STR_FILL || strText == STR_TWAP || strText == STR_AT_LTP)
                return 4;
            else if(strText == STR_POV_TRDVOL || strText == STR_PAR_FILL || strText == STR_PSPREAD2)
                return 5;
            else if(strText == STR_ORDACK || strText == STR_PSPREAD || strText == STR_MKT_DEPTH)
                return 6;
            else if(strText == STR_TWAPOV || strText == STR_SMXSITE)
                return 7;
            else if (strText == STR_PDS || strText == STR_SMMKT_DEPTH)
                return 8;
            else if (strText == STR_TWAPPRCRANGE || strText == STR_SAME_LOW || strText == STR_FINAL_SAMELOW)
                return 9;
            else if (strText == STR_FXBBQSQ)
                return INDX_PRICECHANGE_PERC;
            else if (strText == STR_FXTBQSQ)
                return INDX_THRESHOLD_PERC;
            else if (strText == STR_BLOCKDS)
                return INDX_GID_PERC;
            else if (strText == STR_TBERG)
                return INDX_MAX_POV;
            else if (strText == STR_TWAPMIN)
                return INDX_MIN_POV;

            // Text not listed, including a listed label with different case or extra spaces, ends
            // here and returns 0. Price Spread with a trailing space is the one label whose
            // spacing matters: it matches 5, while Price Spread without the space matches 6.
            return 0;
        }
    }
}
