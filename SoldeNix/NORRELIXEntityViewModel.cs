/*
 * Backs the entity limits panel. The user picks Accounts or Dealers, searches ids on the server,
 * and loads or saves the chosen entity's limits and assigned profile. Search requests go out
 * through SoldeNixStores.ReqApi, and OnSearchUserIdResponse fills AccountUserList with the
 * results. A limits request carries the prefixed entity id as echo bytes, so OnGetEntityParam can
 * finish by calling BuildDefaultLimitItems for that entity. The loaded BluParam is held in
 * bluentitydata, cached in EntityDict and shown through EntityProperties, with money converted
 * between paisa and rupees. SetTargetWin must run before any search, because the search paths read
 * and drive the window's UserCombo.
 */
using DevExpress.Xpf.Editors;
using NorenPlugin;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using SoldeNix.Annotations;

namespace SoldeNix
{
    /// <summary>
    /// Entity ids sent to the server are the bare id with a two-character prefix: "C-" for accounts
    /// and "D-" for dealers, chosen from IsProfile. The copies shown on screen have the prefix
    /// removed.
    /// </summary>
    public class NORRELIXEntityViewModel : BaseViewModel
    {
        public string _selectedaccount;
        public string _entity;
        public string _entitytype;
        /// <summary>
        /// Keyed by the prefixed id, so an account and a dealer with the same bare id stay apart.
        /// Each server row replaces the entry of its id.
        /// </summary>
        public Dictionary<string, OmsProtos.BluParam> EntityDict;
        public ObservableCollection<string> _accountlist;
        public List<string> _entitytypes;
        public BluEntityData _entityprop;
        public string _selentitytype;
        public string _selectedprofile;

        /// <summary>
        /// Set by SetTargetWin. Searching, clearing and the search response all dereference its
        /// UserCombo, so they throw if it is unset.
        /// </summary>
        private NORRELIXEntityUserControl targetwin;
        /// <summary>
        /// True only while Dealers is selected. It picks the "D-" prefix and the user-id search
        /// instead of the account-id search.
        /// </summary>
        public bool IsProfile { get; set; }

        public RelayCommand cmdRefreshAccount { get; set; }
        public RelayCommand cmdUpdateLimits { get; set; }
        public RelayCommand cmdSearchUserId { get; set; }

        public string SelectedAccount
        {
            get { return this._selectedaccount; }
            set
            {
                this._selectedaccount = value;
                OnPropertyChanged("SelectedAccount");
            }
        }
        public string Entity
        {
            get { return this._entity; }
            set
            {
                this._entity = value;
                OnPropertyChanged("Entity");
            }
        }

        public string EntityType
        {
            get { return this._entitytype; }
            set
            {
                this._entitytype = value;
                OnPropertyChanged("EntityType");
            }
        }

        public ObservableCollection<string> AccountUserList
        {
            get { return this._accountlist; }
            set
            {
                this._accountlist = value;
                OnPropertyChanged("AccountUserList");
            }
        }
        public List<string> Entitytypes
        {
            get { return this._entitytypes; }
            set
            {
                this._entitytypes = value;
                OnPropertyChanged("Entitytypes");
            }
        }

        public BluEntityData EntityProperties
        {
            get { return this._entityprop; }
            set
            {
                this._entityprop = value;
                OnPropertyChanged("EntityProperties");
            }
        }
        /// <summary>
        /// The BluParam currently on screen. UpdateLimits reads its Limits as the values to save,
        /// and EntityProperties.bluentitydata is pointed at this same object.
        /// </summary>
        public OmsProtos.BluParam bluentitydata { get; set; }

        /// <summary>
        /// Only flips IsProfile: "Dealers" gives true, and "Accounts" or any other text gives
        /// false.
        /// </summary>
        public string selectedEntityType
        {
            get { return this._selentitytype; }
            set
            {
                this._selentitytype = value;
                if (_selentitytype == "Dealers")
                {
                    this.IsProfile = true;
                }
                else
                {
                    this.IsProfile = false;
                }
                OnPropertyChanged("selectedEntityType");
            }
        }

        /// <summary>
        /// Returns the shared store collection that NORRELIXProfileViewModel.ProfileNames also returns,
        /// so both panels list the same profile names.
        /// </summary>
        public ObservableCollection<string> ProfileNames
        {
            get
            {
                return SoldeNixStores._bluProfilesStore._bluProfileStore;
            }
        }
        public string SelectedProfile
        {
            get { return this._selectedprofile; }
            set
            {
                this._selectedprofile = value;
                OnPropertyChanged("SelectedProfile");
            }
        }

        public void SetTargetWin(NORRELIXEntityUserControl win)
        {
            targetwin = win;
        }

        /// <summary>
        /// Starts in Accounts mode, because selectedEntityType is set to the first entry, which
        /// leaves IsProfile false.
        /// </summary>
        public NORRELIXEntityViewModel()
        {
            EntityProperties = new BluEntityData();
            bluentitydata = new OmsProtos.BluParam();
            cmdRefreshAccount = new RelayCommand(() => { RefreshAccount(); });
            cmdUpdateLimits = new RelayCommand(() => { UpdateLimits(); });
            cmdSearchUserId = new RelayCommand(() => { SearchUserAccountId(); });
            AccountUserList = new ObservableCollection<string>();
            EntityDict = new Dictionary<string, OmsProtos.BluParam>();
            Entitytypes = new List<string>();
            Entitytypes.Add("Accounts");
            Entitytypes.Add("Dealers");
            selectedEntityType = Entitytypes[0];
        }

        /// <summary>
        /// Searches with the text typed in UserCombo after clearing the previous results. Text that
        /// is empty, whitespace or equal to the combo's NullText shows an error and sends nothing.
        /// Both kinds of search answer through OnSearchUserIdResponse.
        /// </summary>
        public void SearchUserAccountId()
        {
            string strentity = targetwin.UserCombo.Text;
            if (this.AccountUserList.Count > 0)
            {
                AccountUserList.Clear();
            }
            if (!string.IsNullOrEmpty(strentity) && !string.IsNullOrWhiteSpace(strentity) && strentity != targetwin.UserCombo.NullText)
            {
                if (this.IsProfile)
                {
                    SoldeNixStores.ReqApi.SendEntitySearchUserId(new OnResponse(OnSearchUserIdResponse), strentity);

                }
                else
                {
                    SoldeNixStores.ReqApi.SendEntitySearchAccountId(new OnResponse(OnSearchUserIdResponse), strentity);
                }
            }
            else
            {
                SoldeNixStores.uftactions.ShowMessageBox(null, "Error", "Please Enter Search Text", ApiConstants.IconType.Error);
            }
        }

        /// <summary>
        /// The combo text is reset only when there were results to clear, but the change
        /// notification is raised either way.
        /// </summary>
        public void ClearAccountList()
        {
            if (this.AccountUserList.Count > 0)
            {
                AccountUserList.Clear();
                targetwin.UserCombo.Text = string.Empty;
            }
            OnPropertyChanged("AccountUserList");
        }

        /// <summary>
        /// Builds a BluLimits from bluentitydata.Limits and sends it, then requests the entity's
        /// limits again so the panel reloads from the server. With no entity selected it shows an
        /// error; with no profile selected it returns without a message.
        /// </summary>
        public void UpdateLimits()
        {
            if (string.IsNullOrEmpty(SelectedAccount))
            {
                SoldeNixStores.uftactions.ShowMessageBox(null, "Error", "Please Select Entity", ApiConstants.IconType.Error);
                return;
            }
            if (string.IsNullOrEmpty(SelectedProfile))
            {
                return;
            }
            // Before any limits answer, the values typed into the grid are sent for the selected id.
            if (this.bluentitydata?.Limits == null)
            {
                this.bluentitydata = EntityProperties.bluentitydata;
                this.bluentitydata.Limits ??= new OmsProtos.BluLimits();
                this.bluentitydata.Limits.EntityId = SelectedAccount;
            }
            OmsProtos.BluParam entityparam = this.bluentitydata;
            OmsProtos.BluLimits entitylimits = new OmsProtos.BluLimits();
            entitylimits.SrcUserId = SoldeNixStores.NorenApi.GetUserId();
            entitylimits.SrcBrokerId = SoldeNixStores.NorenApi.GetBrokerId();
            // For a bare id "AB12" this gives "D-AB12" in Dealers mode and "C-AB12" in Accounts
            // mode.
            if (this.IsProfile)
            {
                entitylimits.EntityId = SoldeNixConstants.PREFIX_DEALERS + SelectedAccount;
            }
            else
            {
                entitylimits.EntityId = SoldeNixConstants.PREFIX_ACCOUNTS + SelectedAccount;
            }
            entitylimits.ProfileName = SelectedProfile;
            // Money fields go through dConvertRupeesToPaisa with 100, pairing with the
            // dConvertPaisaToRupees calls used when loading. The two issue-capital percentages are
            // copied unchanged.
            entitylimits.Cash = NorenNORRELIXUtils.dConvertRupeesToPaisa(entityparam.Limits.Cash, 100);
            entitylimits.TurnoverLimit = NorenNORRELIXUtils.dConvertRupeesToPaisa(entityparam.Limits.TurnoverLimit, 100);
            entitylimits.TurnoverLimitSoft = NorenNORRELIXUtils.dConvertRupeesToPaisa(entityparam.Limits.TurnoverLimitSoft, 100);
            entitylimits.PendingOrderLimit = NorenNORRELIXUtils.dConvertRupeesToPaisa(entityparam.Limits.PendingOrderLimit, 100);
            entitylimits.PendingOrderLimitSoft = NorenNORRELIXUtils.dConvertRupeesToPaisa(entityparam.Limits.PendingOrderLimitSoft, 100);
            entitylimits.IssueCapitalPerc = entityparam.Limits.IssueCapitalPerc;
            entitylimits.IssueCapitalPercSoft = entityparam.Limits.IssueCapitalPercSoft;
            entitylimits.BasketLimit = NorenNORRELIXUtils.dConvertRupeesToPaisa(entityparam.Limits.BasketLimit, 100);
            entitylimits.BasketLimitSoft = NorenNORRELIXUtils.dConvertRupeesToPaisa(entityparam.Limits.BasketLimitSoft, 100);
            ReqHandler.UpdateEntityLimits(entitylimits);
            // Limits.EntityId holds the bare id here because loading strips the prefix;
            // GetLimitsDetails adds the prefix back from IsProfile.
            GetLimitsDetails(entityparam.Limits.EntityId);
        }

        public void RefreshAccount()
        {
            if (!string.IsNullOrEmpty(SelectedAccount))
            {
                GetLimitsDetails(SelectedAccount);
            }
        }

        /// <summary>
        /// Prefixes the bare id by mode, for example account "AB12" becomes "C-AB12". The prefixed
        /// id is also sent as ASCII echo bytes, which OnGetEntityParam reads back at the end of the
        /// response to know which entity was asked for.
        /// </summary>
        public void GetLimitsDetails(string Entity)
        {
            string strentityId;
            OmsProtos.BluGetParamInput inputdata = new OmsProtos.BluGetParamInput();
            if (!this.IsProfile)
            {
                strentityId = SoldeNixConstants.PREFIX_ACCOUNTS + Entity;
            }
            else
            {
                strentityId = SoldeNixConstants.PREFIX_DEALERS + Entity;
            }
            inputdata.EntityId = strentityId;
            byte[] EchoBack = System.Text.Encoding.ASCII.GetBytes(strentityId);
            ReqHandler.GetLimitsParams(inputdata, new OnResponse(OnGetEntityParam), EchoBack);
        }

        /// <summary>
        /// Applies one BluParam row: the prefixed id becomes the cache key and the object's own id
        /// is stripped (key "C-AB12", shown "AB12"). The row becomes bluentitydata, its values are
        /// copied into EntityProperties with paisa turned into rupees (the basket limits, which the
        /// grid does not show, in the row itself), and SelectedProfile follows the profile named in
        /// the row.
        /// </summary>
        public void AddParamsLimitstoList(OmsProtos.BluParam LimitData)
        {
            string key = LimitData.Limits.EntityId;
            LimitData.Limits.EntityId = LimitData.Limits.EntityId.Remove(0, 2);
            if (LimitData == null)
            {
                return;
            }
            this.bluentitydata = LimitData;
            EntityDict[key] = bluentitydata;
            EntityProperties.bluentitydata = this.bluentitydata;
            EntityProperties.EntityId = LimitData.Limits.EntityId;
            SelectedProfile = LimitData.Profile.ProfileName;
            EntityProperties.Cash = NorenNORRELIXUtils.dConvertPaisaToRupees(LimitData.Limits.Cash, 100);
            EntityProperties.TurnOverLimit = NorenNORRELIXUtils.dConvertPaisaToRupees(LimitData.Limits.TurnoverLimit, 100);
            EntityProperties.TurnOverLimitSoft = NorenNORRELIXUtils.dConvertPaisaToRupees(LimitData.Limits.TurnoverLimitSoft, 100);
            EntityProperties.PendingOrderLimit = NorenNORRELIXUtils.dConvertPaisaToRupees(LimitData.Limits.PendingOrderLimit, 100);
            EntityProperties.PendingOrderLimitSoft = NorenNORRELIXUtils.dConvertPaisaToRupees(LimitData.Limits.PendingOrderLimitSoft, 100);
            EntityProperties.IssueCapitalPerc = LimitData.Limits.IssueCapitalPerc;
            EntityProperties.IssueCapitalPercSoft = LimitData.Limits.IssueCapitalPercSoft;
            LimitData.Limits.BasketLimit = NorenNORRELIXUtils.dConvertPaisaToRupees(LimitData.Limits.BasketLimit, 100);
            LimitData.Limits.BasketLimitSoft = NorenNORRELIXUtils.dConvertPaisaToRupees(LimitData.Limits.BasketLimitSoft, 100);
            OnPropertyChanged("EntityProperties");
        }

        /// <summary>
        /// Runs at the end of every limits response with the echoed prefixed id. If no cache entry
        /// exists for that id, a new BluParam with zeroed limits under the bare id becomes
        /// bluentitydata and is cached, with no profile selected. If an entry exists, it becomes
        /// bluentitydata again with its id re-stripped and its own profile (none for a zeroed
        /// entry) selected.
        /// </summary>
        public void BuildDefaultLimitItems(string EntityId)
        {
            string strtempEntityId = EntityId;
            OmsProtos.BluParam ParamData = null;
            if (!EntityDict.ContainsKey(strtempEntityId))
            {
                // "D-AB12" becomes "AB12" here; the unstripped strtempEntityId stays the cache
                // key.
                EntityId = EntityId.Remove(0, 2);
                this.bluentitydata = new OmsProtos.BluParam();
                if (this.bluentitydata.Limits == null)
                {
                    this.bluentitydata.Limits = new OmsProtos.BluLimits();
                }
                this.bluentitydata.Limits.EntityId = EntityId;
                this.bluentitydata.Limits.Cash = 0;
                this.bluentitydata.Limits.TurnoverLimit = 0;
                this.bluentitydata.Limits.TurnoverLimitSoft = 0;
                this.bluentitydata.Limits.PendingOrderLimit = 0;
                this.bluentitydata.Limits.IssueCapitalPerc = 0;
                this.bluentitydata.Limits.IssueCapitalPercSoft = 0;
                this.bluentitydata.Limits.BasketLimit = 0;
                this.bluentitydata.Limits.BasketLimitSoft = 0;

                EntityProperties.bluentitydata = this.bluentitydata;
                EntityProperties.EntityId = this.bluentitydata.Limits.EntityId;
                EntityProperties.Cash = 0;
                EntityProperties.TurnOverLimit = 0;
                EntityProperties.TurnOverLimitSoft = 0;
                EntityProperties.PendingOrderLimit = 0;
                EntityProperties.PendingOrderLimitSoft = 0;
                EntityProperties.IssueCapitalPerc = 0;
                EntityProperties.IssueCapitalPercSoft = 0;
                SelectedProfile = null;
                EntityDict.Add(strtempEntityId, bluentitydata);
                OnPropertyChanged("EntityProperties");
                return;
            }
            else
            {
                // Taken after data rows arrived, when AddParamsLimitstoList cached the server's
                // row under this same prefixed id.
                ParamData = EntityDict[strtempEntityId];


                if (ParamData == null)
                {
                    return;
                }
                this.bluentitydata = ParamData;
                this.bluentitydata.Limits.EntityId = EntityId.Remove(0, 2);
                SelectedProfile = ParamData.Profile?.ProfileName;
                EntityProperties.bluentitydata = this.bluentitydata;
                EntityProperties.EntityId = this.bluentitydata.Limits.EntityId;
                OnPropertyChanged("EntityProperties");
                return;
            }
        }

        /// <summary>
        /// Builds a fresh collection from one EntityList message, so each message replaces the
        /// earlier results rather than adding to them.
        /// </summary>
        public void SetEnabledUser(EntityList entitydata)
        {
            List<string> users = new List<string>();
            foreach (EntityListItem entity in entitydata.Entities)
            {
                users.Add(entity.Id);
            }
            AccountUserList = new ObservableCollection<string>(users);
            OnPropertyChanged("AccountUserList");
        }

        /// <summary>
        /// Callback for GetLimitsParams; its work runs on the UI thread through Dispatcher.Invoke.
        /// Data messages go to AddParamsLimitstoList, and the end marker decodes the echoed id and
        /// hands it to BuildDefaultLimitItems.
        /// </summary>
        public void OnGetEntityParam(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            BluParam LimitData = Response as BluParam;

            Application.Current.Dispatcher.Invoke(delegate
            {
                if (IsEndofResp == false)
                {
                    if (LimitData != null)
                    {
                        AddParamsLimitstoList(LimitData);
                    }
                    OnPropertyChanged("EntityList");
                    return;
                }
                else
                {
                    // at the end of table... requested rows ended
                    string entityid = Encoding.ASCII.GetString(EchoBack);
                    // An empty echo skips the default-or-restore step, but the response is still
                    // logged.
                    if (!string.IsNullOrEmpty(entityid))
                    {
                        BuildDefaultLimitItems(entityid);
                    }
                    SoldeNixStores.NorenApi.Noren_AddToLog("Response Received for GetLimits : " + entityid, "");
                }
            }
                                );
        }

        /// <summary>
        /// Callback for both search kinds. Each data message replaces the result list through
        /// SetEnabledUser. The end marker clears the typed text, opens the combo popup on the
        /// results and logs how many arrived.
        /// </summary>
        public void OnSearchUserIdResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                EntityList entitydata = Response as EntityList;

                if (IsEndofResp == true)
                {
                    targetwin.UserCombo.Text = string.Empty;
                    targetwin.UserCombo.ShowPopup();
                    // at the end of table... requested rows ended
                    SoldeNixStores.uftactions.AddLog("Response Received for Entity Search, Total Number of Entities Retrieved: " + AccountUserList.Count.ToString(),
                    "REQUEST", ApiConstants.LogMsgType.Log);
                    return;
                }
                else
                {
                    if (entitydata != null)
                    {
                        SetEnabledUser(entitydata);
                    }
                }
            }
                                );
        }

    }
    /// <summary>
    /// used to interactive with gui components
    /// </summary>
    public abstract class ViewModelBase : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe on another thread between the
        /// null check and the call cannot leave a null delegate to invoke.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var e = PropertyChanged;
            if (e != null)
                e(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// hook button click events, for example for the main window show button click event
    /// 
    /// </summary>
    public class RelayCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// Wraps a parameterless Action. The command parameter is ignored and CanExecute always
        /// returns true, so bound controls stay enabled.
        /// </summary>
        Action mAction;

        /// <summary>
        /// Initialised with an empty handler so the event is never null; this class never raises
        /// it.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };

        public RelayCommand(Action action)
        {
            mAction = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            mAction();
        }
    }
}
