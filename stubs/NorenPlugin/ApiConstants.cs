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
    }
}
