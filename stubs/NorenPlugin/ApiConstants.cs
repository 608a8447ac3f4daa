/*
 * Stand-in for the terminal SDK (assembly NorenPlugin): the constant enums shared by the host and
 * its plug-ins. Where the plug-ins spell one member two ways, both names carry one value.
 */
namespace NorenPlugin
{
    public static class ApiConstants
    {
        /// <summary>
        /// The icon a message box shows.
        /// </summary>
        public enum IconType
        {
            None,
            Information,
            Warning,
            Error
        }

        /// <summary>
        /// The buttons a dialog offers; ShowMessageBoxDailog returns 1 for Yes or OK.
        /// </summary>
        public enum MsgBoxButtons
        {
            OK,
            OkCancel,
            OKCancel = OkCancel,
            YesNo
        }

        /// <summary>
        /// The kind of a log line.
        /// </summary>
        public enum LogMsgType
        {
            Log,
            Info,
            INFO = Info,
            Warning,
            Error,
            ERROR = Error,
            Alert
        }

        /// <summary>
        /// How the algo entry is opened: the window's mode, or where the order came from.
        /// </summary>
        public enum AlgoEntryMode
        {
            SELF,
            CREATEALGO,
            PLACEALGO,
            MODIFY,
            DISPLAY,
            SUBMIT,
            SUBMIT_BKT,
            LIB,
            FromWatch,
            FromWatch_AlgoRetry,
            FromBlb,
            FromRetry,
            FromExitRetry
        }

        /// <summary>
        /// The level of a basket order: the basket, one of its lines, or a line's sub-line.
        /// </summary>
        public enum BluType
        {
            NONE,
            Basket,
            BasketLine,
            Line = BasketLine,
            BasketSubLine,
            UnderLine = BasketSubLine
        }

        /// <summary>
        /// The form GetWatchProperty returns a market value in: a number, or text.
        /// </summary>
        public enum DataType
        {
            NumberValue,
            Double,
            String
        }
    }
}
