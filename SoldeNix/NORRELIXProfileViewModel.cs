/*
 * Backs the profile panel. On construction it requests the rule catalogue and the profile names
 * from the server. It loads one profile's limits into Properties and ticks that profile's rules in
 * the shared rule store. It creates, updates or copies profiles from the rules the user has
 * ticked. Server answers come back through OnResponse callbacks that run on the UI thread and
 * write into SoldeNixStores, which the grid and combo read through AllRules and ProfileNames.
 * Properties.bluprofiledata, the profile in the grid (the last loaded one, or the values typed in),
 * is the object sent on save, with its order values back in paisa, so its other settings travel
 * with any save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using SoldeNix.Annotations;
using NorenPlugin;
using System.Windows;
using ProtoBuf;
using OmsProtos;
using System.Windows.Input;
using DevExpress.Xpf.Grid;

namespace SoldeNix
{
	public class NORRELIXProfileViewModel : BaseViewModel
	{
		private NORRELIXProfileUserControl targetwin;
		public BluProfile bluprofiledata { get; set; } = new BluProfile();

		/// <summary>
		/// Chooses which fixed profile name RefreshProfile requests.
		/// </summary>
		public bool IsUserProfile { get; set; }

		public BluProfileData _properties; 
		public BluProfileData Properties
		{
			get { return this._properties; }
			set
			{
				this._properties = value;
				OnPropertyChanged("Properties");
			}
		}

		public ICommand cmdRefreshProfile { get; set; } 
		public RelayCommand cmdUpdateProfile { get; set; }
		public RelayCommand cmdRefresh { get; set; }
		public RelayCommand cmdCreateProfile { get; set; }

		public string _selectedprofile;
		public string selectedProfile
		{
			get { return this._selectedprofile; }
			set
			{
				this._selectedprofile = value;
				OnPropertyChanged("selectedProfile");
			}
		}

		public string _textprofilename;
		public string textProfileName
		{
			get { return this._textprofilename; }
			set
			{
				this._textprofilename = value;
				OnPropertyChanged("textProfileName");
			}
		}

		/// <summary>
		/// Name of the profile last loaded by LoadProfileInfo. Saving compares the selected name
		/// with it to choose between update and copy.
		/// </summary>
		public string _viewprofilename;
		public string viewProfileName
		{
			get { return this._viewprofilename; }
			set
			{
				this._viewprofilename = value;
				OnPropertyChanged("viewProfileName");
			}
		}

		// the check filter section
		public bool p_bShowAll = true;
		public string p_strApplied = "Applied";
		/// <summary>
		/// Caption of the Applied filter, recounted by UpdateCheckCount.
		/// </summary>
		public string strApplied
		{
			get { return this.p_strApplied; }
			set
			{
				if (this.p_strApplied == value) return;
				this.p_strApplied = value;
				OnPropertyChanged("strApplied");
			}
		}
		public string p_strNotApplied = "Not Applied";
		/// <summary>
		/// Caption of the Not Applied filter, recounted by UpdateCheckCount.
		/// </summary>
		public string strNotApplied
		{
			get { return this.p_strNotApplied; }
			set
			{
				if (this.p_strNotApplied == value) return;
				this.p_strNotApplied = value;
				OnPropertyChanged("strNotApplied");
			}
		}
		/// <summary>
		/// The three show toggles work like radio buttons: only setting one to true changes the
		/// grid filter, and setting one to false does nothing.
		/// </summary>
		public bool bShowAll
		{
			get { return this.p_bShowAll; }
			set
			{
				this.p_bShowAll = value;
				if (p_bShowAll)
				{
					SetRulesFilter(null);
				}
			}
		}

		public bool p_bShowApplied = false;
		public bool bShowApplied
		{
			get { return this.p_bShowApplied; }
			set
			{
				this.p_bShowApplied = value;
				if (p_bShowApplied)
				{
					SetRulesFilter(true);
				}
			}
		}

		public bool p_bShowNotApplied = false;
		public bool bShowNotApplied
		{
			get { return this.p_bShowNotApplied; }
			set
			{
				this.p_bShowNotApplied = value;
				if (p_bShowNotApplied)
				{
					SetRulesFilter(false);
				}
			}
		}

		/// <summary>
		/// Sets the auto-filter on the rules grid's bCheck column: null shows every rule, true only
		/// ticked rules, and false only unticked ones.
		/// </summary>
		private void SetRulesFilter(bool? bFilter)
		{
			var column = this.targetwin.rulesGrid.Columns["bCheck"];
			column.AutoFilterValue = bFilter;
		}

		public ObservableCollection<GridViewRules> AllRules
		{
			get
			{
				return SoldeNixStores._bluRulesStore.AllRedRules;
			}
		}

		public ObservableCollection<string> ProfileNames
		{
			get
			{
				return SoldeNixStores._bluProfilesStore._bluProfileStore;
			}
		}

		public GridViewRules SelectedRule { get; set; }

		/// <summary>
		/// cmdUpdateProfile and cmdCreateProfile fix the save mode through OnUpdateProfile and
		/// OnAddProfile, whose argument is ignored.
		/// </summary>
		public NORRELIXProfileViewModel()
		{
			GetBluRuleList();
			GetBluProfileList();
			Properties = new BluProfileData();
			cmdUpdateProfile = new RelayCommand(() => { this.OnUpdateProfile(true); });
			cmdRefreshProfile = new RelayCommand(() => { RefreshProfile(); });
			cmdCreateProfile = new RelayCommand(() => { this.OnAddProfile(false); });
			cmdRefresh = new RelayCommand(() => { this.RefreshProfileList(); });
		}

		public void RefreshProfileList()
		{
			ReqHandler.GetBluProfileList(new OnResponse(OnProfileListResponse));
		}

		public void SetTargetWin(NORRELIXProfileUserControl win)
		{
			targetwin = win;
		}

		private void OnUpdateProfile(object obj)
		{
			this.OnAddUpdateProfile(true);
		}

		private void OnAddProfile(object obj)
		{
			this.OnAddUpdateProfile(false);
		}
		/// <summary>
		/// Validates, asks for confirmation, then sends the grid's profile renamed to the target name,
		/// with its rule ids rebuilt from the ticked rules. In update mode the target is the
		/// selected profile: if it equals the loaded one this is an update, otherwise the loaded
		/// settings are copied under the selected name. In create mode the typed name must not
		/// already be in ProfileNames.
		/// </summary>
		private void OnAddUpdateProfile(bool bIsUpdate)
		{
			string strTemp;
			List<uint> lOrds = new List<uint>();
			List<uint> lPos =new List<uint>();

			if (ValidateProfileWin(bIsUpdate, out strTemp) == false)
			{
				return;
			}

			if (bIsUpdate)
			{
				if (strTemp == this.viewProfileName)
				{
					string confirmMsg = "Do you want to Update Profile : " + strTemp + " ?";

					// The save goes ahead only when the dialog returns 1; any other result
					// cancels.
					if (SoldeNixStores.uftactions.ShowMessageBoxDailog(null, "Confirmation", confirmMsg, ApiConstants.MsgBoxButtons.YesNo)
						!= 1)
					{
						return;
					}
				}
				else
				{
					string confirmMsg = "Do you want to Copy Profile : " + viewProfileName + " to " + strTemp + " ?";

					if (SoldeNixStores.uftactions.ShowMessageBoxDailog(null, "Confirmation", confirmMsg, ApiConstants.MsgBoxButtons.YesNo)
						!= 1)
					{
						return;
					}
				}
			}

			else
			{
				if (this.ProfileNames.Contains(strTemp))
				{
					SoldeNixStores.uftactions.ShowMessageBox(null, "Error", "Profile with same name already Exist.", ApiConstants.IconType.Warning);
					return;
				}
			}
			var profile = Properties.bluprofiledata;

			profile.ProfileName = strTemp;
			
			foreach (var item in SoldeNixStores._bluRulesStore.AllRedRules)
			{
				if(item.bCheck== true)
				{
					// Only the exact type "Order Rules" counts as an order rule; every other
					// ticked rule goes to the position list.
					if (item.RuleType == "Order Rules") 
						lOrds.Add(item.RuleId);
					else 
						lPos.Add(item.RuleId);
				}
			
			}
			profile.OrderRuleIds = lOrds.ToArray();
			profile.PositionRuleIds = lPos.ToArray();

			// The grid shows the order values in rupees; they go out in paisa, as they came in.
			var sent = Serializer.DeepClone(profile);
			sent.SingleOrderValue = NorenNORRELIXUtils.dConvertRupeesToPaisa(profile.SingleOrderValue, 100);
			sent.SingleOrderValueSoft = NorenNORRELIXUtils.dConvertRupeesToPaisa(profile.SingleOrderValueSoft, 100);
            ReqHandler.SendUpdateProfileElse(sent);
			
			// The profile list is requested again after the delay of 500 given to
			// ExecuteWithDelay, so a newly saved name can appear in ProfileNames.
			NorenNORRELIXUtils.ExecuteWithDelay(500, () =>
			{
                ReqHandler.GetProfileList(new OnResponse(OnProfileListResponse));
            });
		}

		/// <summary>
		/// Unticks every rule before the request, so rules from the previous profile do not stay
		/// ticked once LoadProfileInfo ticks the new profile's rules.
		/// </summary>
		public void GetSelectedProfileInfo()
		{
			if (string.IsNullOrEmpty(this.selectedProfile))
			{
				SoldeNixStores.uftactions.ShowMessageBox(null, "Error", "Please Select Profile", ApiConstants.IconType.Error);
				return;
			}
			this.ClearRules();
			BluProfileList profileInputs = new BluProfileList();
			profileInputs.ProfileNames.Add(this.selectedProfile);
			ReqHandler.GetProfileInfo(new OnResponse(OnProfileInfo), profileInputs);
		}

		public void GetBluProfileList()
		{
			ReqHandler.GetBluProfileList(new OnResponse(OnProfileListResponse));
		}

		public void GetBluRuleList()
		{
			ReqHandler.GetBluRuleList(new OnResponse(OnGetBluRuleList));
		}

		private void ClearRules()
		{
			if (AllRules == null) return;
			foreach (var item in AllRules)
			{
				item.bCheck = false;
			}
		}

		/// <summary>
		/// Rebuilds the two filter captions. For example, 12 rules with 5 ticked give "Applied (5)"
		/// and "Not Applied (7)".
		/// </summary>
		public void UpdateCheckCount()
		{
			int applyCount = 0;
			foreach (var item in SoldeNixStores._bluRulesStore.AllRedRules)
			{
				if (item.bCheck) applyCount++;
			}

			this.strApplied = string.Format("Applied ({0})", applyCount);
			this.strNotApplied = string.Format("Not Applied ({0})", SoldeNixStores._bluRulesStore.AllRedRules.Count - applyCount);
		}

		/// <summary>
		/// Each data message is merged into the shared profile-name store; the end marker is only
		/// logged.
		/// </summary>
		public void OnProfileListResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
		{
			BluProfileList Profilelist = Response as BluProfileList;

			Application.Current.Dispatcher.Invoke(delegate
			{
				if (IsEndofResp == false)
				{
					if (Profilelist != null)
					{
						SoldeNixStores._bluProfilesStore.AddUpdate_BluProfiles(Profilelist);
					}
				}
				else
				{
					// at the end of table... requested rows ended
					SoldeNixStores.NorenApi.Noren_AddToLog("Response Received for Get Blu Profile List", "");
				}
			}
								);
		}

		public void OnGetBluRuleList(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
		{
			BluRuleList Rulelist = Response as BluRuleList;

			Application.Current.Dispatcher.Invoke(delegate
			{
				if (IsEndofResp == false)
				{
					if (Rulelist != null)
					{
						SoldeNixStores._bluRulesStore.AddRulesToRedRulesStore(Rulelist);
					}
				}
				else
				{
					// at the end of table... requested rows ended
					SoldeNixStores.NorenApi.Noren_AddToLog("Response Received for Get Blu Rule List", "");
				}
			}
								);
		}

		/// <summary>
		/// Data messages go to LoadProfileInfo. By the end marker, viewProfileName already holds
		/// the loaded name that gets logged.
		/// </summary>
		public void OnProfileInfo(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
		{
			BluProfile ProfileData = Response as BluProfile;

			Application.Current.Dispatcher.Invoke(delegate
			{
				if (IsEndofResp == false)
				{
					LoadProfileInfo(ProfileData);
				}
				else
				{
					// at the end of table... requested rows ended
					SoldeNixStores.NorenApi.Noren_AddToLog("Response Received for Get ProfileInfo: " + this.viewProfileName, "");
				}
			}
								);
		}

		/// <summary>
		/// Update needs both a loaded profile and a selected target; create needs a typed name. On
		/// failure it shows the error, returns false and leaves the out name empty.
		/// </summary>
		private bool ValidateProfileWin(bool bIsUpdate, out string strProfileName)
		{
			strProfileName = string.Empty;
			if (bIsUpdate)
			{
				if (string.IsNullOrEmpty(this.viewProfileName))
				{
					SoldeNixStores.uftactions.ShowMessageBox(null, "Error", "No profile loaded to update!", ApiConstants.IconType.Error);
					return false;
				}

				if (string.IsNullOrEmpty(this.selectedProfile))
				{
					SoldeNixStores.uftactions.ShowMessageBox(null, "Error", "Please select profile to update", ApiConstants.IconType.Error);
					return false;
				}

				strProfileName = this.selectedProfile;
			}
			else
			{
				if (string.IsNullOrEmpty(this.textProfileName))
				{
					SoldeNixStores.uftactions.ShowMessageBox(null, "Error", "Please enter profile name", ApiConstants.IconType.Error);
					return false;
				}

				strProfileName = this.textProfileName;
			}
			return true;
		}

		/// <summary>
		/// Makes the received profile the current bluprofiledata and the one the grid edits, so
		/// quantities and percentages stay as they are, and the two order values are converted in
		/// it from paisa to rupees. Every rule is unticked, so only this profile's rules show
		/// ticked whichever request loaded it; order rule ids go to CheckRules with true and
		/// position rule ids with false, then the captions are recounted. A null profile is
		/// ignored, and null or empty id arrays are skipped.
		/// </summary>
		public void LoadProfileInfo(BluProfile ProfileInfo)
		{
			if (ProfileInfo == null)
			{
				return;
			}
			bluprofiledata = ProfileInfo;
			Properties.bluprofiledata = bluprofiledata;

			viewProfileName = ProfileInfo.ProfileName;
			this.Properties.SingleOrderQty = bluprofiledata.SingleOrderQty;
			this.Properties.SingleOrderQtySoft = bluprofiledata.SingleOrderQtySoft;
			Properties.SingleOrderValue = NorenNORRELIXUtils.dConvertPaisaToRupees(bluprofiledata.SingleOrderValue, 100);
			Properties.SingleOrderValueSoft = NorenNORRELIXUtils.dConvertPaisaToRupees(bluprofiledata.SingleOrderValueSoft, 100);
			this.Properties.LtpChangePerc = bluprofiledata.LtpChangePerc;
			this.Properties.LtpChangePercSoft = bluprofiledata.LtpChangePercSoft;
			this.Properties.IntrinsicPerc = bluprofiledata.IntrinsicPerc;
			this.Properties.IntrinsicPercSoft = bluprofiledata.IntrinsicPercSoft;

			this.ClearRules();
			if (bluprofiledata.OrderRuleIds != null && bluprofiledata.OrderRuleIds.Length > 0)
			{
				SoldeNixStores._bluRulesStore.CheckRules(bluprofiledata.OrderRuleIds, true);
			}

			if (bluprofiledata.PositionRuleIds != null && bluprofiledata.PositionRuleIds.Length > 0)
			{
				SoldeNixStores._bluRulesStore.CheckRules(bluprofiledata.PositionRuleIds, false);
			}

			this.UpdateCheckCount();
			OnPropertyChanged("Properties");
		}

		/// <summary>
		/// Requests one fixed profile, "BLU_USER" when IsUserProfile is true and "BLU_ACCT"
		/// otherwise, as the user/account toggle does. Properties is reset to an empty
		/// BluProfileData first, and the answer is loaded through OnProfileInfo.
		/// </summary>
		public void RefreshProfile()
		{
			BluProfileList profileInputs = new BluProfileList();
			if (this.IsUserProfile)
			{
				profileInputs.ProfileNames.Add("BLU_USER");
			}
			else
			{
				profileInputs.ProfileNames.Add("BLU_ACCT");
			}
			this.Properties = new BluProfileData();
			ReqHandler.GetProfileInfo(new OnResponse(OnProfileInfo), profileInputs);
		}
	}
}
