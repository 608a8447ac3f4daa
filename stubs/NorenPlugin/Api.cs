/*
 * Stand-in for the terminal SDK (assembly NorenPlugin): the interfaces the host hands its plug-ins
 * and the plug-in interface it finds them by through MEF. Members are the ones the plug-ins call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Imaging;
using OmsProtos;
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
    /// Called with each message pushed under a subscribed key, with the keys it was published under.
    /// </summary>
    public delegate void OnPublish(IExtensible Publish, string[] SubScriptionKey);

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
    /// What the terminal does for a plug-in: dialogs, toasts, logs, settings, its folders, its
    /// scrip master and market watch, its users and roles, and its windows.
    /// </summary>
    public interface IUFTActions
    {
        void ShowMessageBox(object owner, string caption, string text, IconType icon = IconType.None);

        /// <summary>
        /// Returns 1 when the user answers Yes or OK.
        /// </summary>
        int ShowMessageBoxDailog(object owner, string caption, string text, MsgBoxButtons buttons);

        string GetApplicationAppDataPath();

        void AddLog(string msg, string category = "", LogMsgType type = LogMsgType.Log);

        /// <summary>
        /// A short notice; level 3 warns. bAutoHide false keeps it until dismissed.
        /// </summary>
        void ShowToastMessage(string msg, int level = 0, bool bAutoHide = true);

        /// <summary>
        /// Reports an exception the plug-in caught.
        /// </summary>
        void NPlugShow_DebugMessage(Exception ex);

        /// <summary>
        /// The plug-in setting saved under key, or defValue when none is saved.
        /// </summary>
        T NPlug_GetSettings<T>(string key, T defValue);

        /// <summary>
        /// Saves value under key; saving the default removes the entry.
        /// </summary>
        void NPlug_SaveSettings<T>(string key, T value, T defValue);

        string GetLoggedInUser();

        ObservableCollection<string> GetOnlineUsers();

        List<string> GetOrderTypes();

        List<string> GetEnabledExchange();

        bool IsRoleEnabled(string role);

        /// <summary>
        /// A market value of the scrip keyed "exchange|token" (LTP, Upper_Circuit, Lower_Circuit,
        /// Previous_Close, SetmntPrice), as a number or as text; null when not known.
        /// </summary>
        object GetWatchProperty(string watchKey, string property, DataType type);

        /// <summary>
        /// Starts watching the scrip's market values for owner.
        /// </summary>
        void AddWatchFromPlugin(object listener, string exch, string token, int owner, bool bPluginWatch);

        void RemoveWatchFromPlugin(string exch, string token, int owner, bool bPluginWatch);

        /// <summary>
        /// Every scrip of the security with this unique key, one per exchange.
        /// </summary>
        List<ScripData> GetScripInfoFrmUniqueKey(string uniqueKey);

        ScripData GetScripInfoFrmTrdSym(string exch, string tradingSymbol);

        /// <summary>
        /// The account, or null when the terminal does not know it.
        /// </summary>
        AccountInfo GetAccountInfo(string acctId);

        bool IsSenderCompoIdIsValid(string senderCompId);

        /// <summary>
        /// Shows a plug-in window (modal when bModal), handing args to a WindowBase first. The
        /// window is typed object so that the interface names no WPF type and can be implemented
        /// where WPF does not load (the tests' fakes on .NET 10).
        /// </summary>
        void InvokeWindow(object win, bool bModal, params object[] args);

        /// <summary>
        /// Shows a plug-in view as a document of the terminal's main window.
        /// </summary>
        void AddToDocumentGroup(object panel, string name);

        /// <summary>
        /// Takes the executor the algo entry built for a basket the terminal is submitting.
        /// </summary>
        void algoPlugin_SubmitCallBack(AlgoExecutor executor, object args);

        /// <summary>
        /// Tells the terminal the FIX work order basket was accepted.
        /// </summary>
        void algoPlugin_Accept_FIXWO(string basketId);
    }

    /// <summary>
    /// The server connection: requests with a reply handler registered under their key, and
    /// messages sent without one.
    /// </summary>
    public interface INorenApi
    {
        RequestEndPoint GetRequestEndPoint();

        bool NorenApi_RegisterRequest(string key, NorenApiResponse handler, RequestEndPoint endPoint);

        /// <summary>
        /// Registers a handler for the messages the server pushes under key.
        /// </summary>
        bool NorenApi_Subscribe(string key, NorenApiPublish handler, RequestEndPoint endPoint);

        bool NorenApi_SendRequest(string description, RequestEndPoint endPoint, string key, byte[] data, byte[] echoBack);

        bool NorenApi_SendElseMessage(string description, RequestEndPoint endPoint, string[] keys, byte[] data, bool wantReply);

        void Noren_AddToLog(string msg, string extra);

        string GetUserId();

        string GetBrokerId();

        string GetRegionId();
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
        /// <summary>
        /// The scrip described by exchange, instrument, symbol, option type, strike and expiry
        /// (empty parts match anything), or null.
        /// </summary>
        ScripData GetScripInfo(string exch, string instrument, string symbol, string optionType, string strike, string expiry);
    }
}
