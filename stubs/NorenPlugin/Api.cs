/*
 * Stand-in for the terminal SDK (assembly NorenPlugin): the interfaces the host hands its plug-ins
 * and the plug-in interface it finds them by through MEF. Members are the ones the plug-ins call.
 */
using System.Windows.Media.Imaging;
using ProtoBuf;
using static NorenPlugin.ApiConstants;

namespace NorenPlugin
{
    /// <summary>
    /// Called with each message of a reply, and once more with IsEndofResp when it ends; Payload
    /// carries the result code.
    /// </summary>
    public delegate void OnResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

    /// <summary>
    /// Start parameters the host passes a plug-in.
    /// </summary>
    public class PluginParameters
    {
    }

    /// <summary>
    /// Where requests go; only handed back to the API.
    /// </summary>
    public class RequestEndPoint
    {
    }

    /// <summary>
    /// A plug-in as the host sees it: identity, ribbon entry, the APIs the host sets, and the view
    /// GetPlugger returns.
    /// </summary>
    public interface IUFTPlugin
    {
        PluginParameters args { get; set; }
        string PluggerName { get; set; }
        string PluggerRoleKey { get; set; }
        int NPlugSchema { get; set; }
        string PluginVersion { get; set; }
        string PluggerCaption { get; }
        IUFTActions uftActions { get; set; }
        bool LoadonLogin { get; set; }
        object GetPlugger();
        BitmapImage PluginBitmap { get; }
        IOrderApi GetOrderApi { get; set; }
        INorenApi GetNorenApi { get; set; }
        IReqApi GetRequestApi { get; set; }
        bool HideInRibbon { get; set; }
        string MenuName { get; set; }
        string GroupName { get; set; }
        IUFTDb uftDb { get; set; }
        string Shortcut { get; set; }
        string ShrtctTrgtClass { get; set; }
        string PluginBuildNum { get; set; }
    }

    /// <summary>
    /// What the terminal does for a plug-in: dialogs, logs and its folders.
    /// </summary>
    public interface IUFTActions
    {
        void ShowMessageBox(object owner, string caption, string text, IconType icon);

        /// <summary>
        /// Returns 1 when the user answers Yes or OK.
        /// </summary>
        int ShowMessageBoxDailog(object owner, string caption, string text, MsgBoxButtons buttons);

        string GetApplicationAppDataPath();

        void AddLog(string msg, string category, LogMsgType type);
    }

    /// <summary>
    /// The server connection: requests with a reply handler registered under their key, and
    /// messages sent without one.
    /// </summary>
    public interface INorenApi
    {
        RequestEndPoint GetRequestEndPoint();

        bool NorenApi_RegisterRequest(string key, NorenApiResponse handler, RequestEndPoint endPoint);

        bool NorenApi_SendRequest(string description, RequestEndPoint endPoint, string key, byte[] data, byte[] echoBack);

        bool NorenApi_SendElseMessage(string description, RequestEndPoint endPoint, string[] keys, byte[] data, bool wantReply);

        void Noren_AddToLog(string msg, string extra);

        string GetUserId();

        string GetBrokerId();
    }

    /// <summary>
    /// Searches of the terminal's own lists; the reply is an OmsProtos.EntityList.
    /// </summary>
    public interface IReqApi
    {
        bool SendEntitySearchUserId(OnResponse callBack, string searchText);

        bool SendEntitySearchAccountId(OnResponse callBack, string searchText);
    }

    /// <summary>
    /// The order API; the plug-ins only keep it.
    /// </summary>
    public interface IOrderApi
    {
    }

    /// <summary>
    /// The terminal's local data.
    /// </summary>
    public interface IUFTDb
    {
    }
}
