/*
 * Imports algorithmic order basket rows from comma-separated files, validates them, totals them
 * and submits them, acting as the data context of the uploader window. The commands built in the
 * constructor drive the flow. A file or folder pick feeds ImportAlgoFile, which reads each file's
 * header, turns every row into an AlgoItemData through GetAlgoItemDataFrmCSV and
 * GetAlgoBasketInfo, adds it to importItems and validates it. RefreshStatusbar then recomputes the
 * buy and sell totals from rows without a ValidationErr, while DeleteRows and PlaceAlgoBasket take
 * rows out again. importItems is the shared state that every step reads and changes, and scrip
 * lookups for the older column layout are cached in SqlSearchResMap for the object's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using NorenPlugin;
using static NorenPlugin.ApiConstants;
using OmsProtos;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;
using System.Linq;

using AlgoPlugin.Store;

namespace AlgoPlugin
{
    /// <summary>
    /// Inherits OnPropertyChanged from AlgoData. Every bindable property below raises it only when
    /// the new value differs, so assigning the same instance again causes no UI refresh.
    /// </summary>
    public class VMAlgoUpload: AlgoData
    {
        AlgoUploader targetWin;

        /// <summary>
        /// Rows shown in the grid. Import appends to it, delete and place remove from it, and
        /// ResetGrid clears it; both the status-bar totals and placing iterate over it.
        /// </summary>
        private ObservableCollection<AlgoItemData> _importItems;
        /// <summary>
        /// Rows the grid reports as selected; DeleteRows reads it, copies it and removes those rows
        /// from importItems.
        /// </summary>
        private ObservableCollection<AlgoItemData> _SelectedBsktItems;
        private AlgoItemData _selImpItem;
        private AlgoItemData _curSelectedBsktItem;

        // For CSV file import we are using Symbols from Database
        public Dictionary<string, ScripData> SqlSearchResMap;

        /// <summary>
        /// Each command field is created once in the constructor and exposed through the properties
        /// in the Commands region.
        /// </summary>
        private RelayCommand _cmdPlaceAlgoBasket;
        private RelayCommand _cmdResetGrid;
        private RelayCommand _cmdImportFiles;
        private RelayCommand _cmdImportFolder;
        private RelayCommand _cmdDeleteBasket;

        /// <summary>
        /// Totals start as the text "0", and ClearStatusbar restores exactly these values whenever
        /// the grid becomes empty.
        /// </summary>
        private string _StatusBarBuyQty = "0";
        private string _StatusBarBuyVal = "0";
        private string _StatusBarSellQty = "0";
        private string _StatusBarSellVal = "0";

        /// <summary>
        /// Snapshot of online user ids taken once in the constructor. The owner column is checked
        /// against it, so a user who comes online later is rejected until a new view model is
        /// built.
        /// </summary>
        private ObservableCollection<string> onlineUser;

        /// <summary>
        /// Wires each command to its private handler, creates empty collections before any binding
        /// or import reads them, and fetches the online-user snapshot and a fresh lookup cache.
        /// </summary>
        public VMAlgoUpload(AlgoUploader win)
        {
            targetWin = win;
            cmdImportFiles = new RelayCommand(() => 
            { 
                ImportMultiFiles(); 
            });
            cmdImportFolder = new RelayCommand(() =>
            {
                ImportFolder();
            });
            cmdResetGrid = new RelayCommand(() => 
            { 
                ResetGrid(); 
            });
            cmdPlaceAlgoBasket = new RelayCommand(() =>
            {
                PlaceAlgoBasket();
            });
            cmdDeleteBasket = new RelayCommand(() =>
            {
                DeleteRows();
            });


            // Created here so the import, delete and refresh paths, which do not null-check
            // importItems, always find a collection.
            importItems = new ObservableCollection<AlgoItemData>();
            SelectedBsktItems = new ObservableCollection<AlgoItemData>();

            onlineUser = AlgoPluginStore.uftactions.GetOnlineUsers();

            // Nothing in this class clears the cache, not even ResetGrid, so resolved scrips
            // survive clearing the grid.
            SqlSearchResMap = new Dictionary<string, ScripData>();
        }

        public ObservableCollection<AlgoItemData> importItems
        {
            get
            {
                return _importItems;
            }
            set
            {
                // Object.Equals short-circuits when the same collection is assigned again, so no
                // change notification is raised in that case.
                if (Object.Equals(_importItems, value))
                {
                    return;
                }
                _importItems = value;
                OnPropertyChanged("importItems");
            }
        }

        public ObservableCollection<AlgoItemData> SelectedBsktItems
        {
            get
            {
                return _SelectedBsktItems;
            }
            set
            {
                if (Object.Equals(_SelectedBsktItems, value))
                {
                    return;
                }
                _SelectedBsktItems = value;
                OnPropertyChanged("SelectedBsktItems");
            }
        }

        /// <summary>
        /// Selected row of the import grid; DeleteRows sets it from curSelectedBsktItem after
        /// removing rows.
        /// </summary>
        public AlgoItemData selImpItem
        {
            get
            {
                return _selImpItem;
            }
            set
            {
                if (Object.Equals(_selImpItem, value))
                {
                    return;
                }
                _selImpItem = value;
                OnPropertyChanged("selImpItem");
            }
        }

        public AlgoItemData curSelectedBsktItem
        {
            get
            {
                return _curSelectedBsktItem;
            }
            set
            {
                // Same change check as the other setters, written as a positive condition:
                // notification is raised only for a different item.
                if (!Object.Equals(_curSelectedBsktItem, value))
                {
                    _curSelectedBsktItem = value;
                    OnPropertyChanged("curSelectedBsktItem");
                }
            }
        }

        #region Commands

        public RelayCommand cmdPlaceAlgoBasket
        {
            get
            {
                return _cmdPlaceAlgoBasket;
            }
            set
            {
                if (Object.Equals(_cmdPlaceAlgoBasket, value))
                {
                    return;
                }
                _cmdPlaceAlgoBasket = value;
                OnPropertyChanged("cmdPlaceAlgoBasket");
            }
        }

        public RelayCommand cmdResetGrid
        {
            get
            {
                return _cmdResetGrid;
            }
            set
            {
                if (Object.Equals(_cmdResetGrid, value))
                {
                    return;
                }
                _cmdResetGrid = value;
                OnPropertyChanged("cmdResetGrid");
            }
        }

        public RelayCommand cmdImportFiles
        {
            get
            {
                return _cmdImportFiles;
            }
            set
            {
                if (Object.Equals(_cmdImportFiles, value))
                {
                    return;
                }
                _cmdImportFiles = value;
                OnPropertyChanged("cmdImportFiles");
            }
        }

        public RelayCommand cmdImportFolder
        {
            get
            {
                return _cmdImportFolder;
            }
            set
            {
                if (Object.Equals(_cmdImportFolder, value))
                {
                    return;
                }
                _cmdImportFolder = value;
                OnPropertyChanged("cmdImportFolder");
            }
        }

        public RelayCommand cmdDeleteBasket
        {
            get
            {
                return _cmdDeleteBasket;
            }
            set
            {
                if (Object.Equals(_cmdDeleteBasket, value))
                {
                    return;
                }
                _cmdDeleteBasket = value;
                OnPropertyChanged("cmdDeleteBasket");
            }
        }
        #endregion

        #region Status Bar Properties
        /// <summary>
        /// The status-bar values are preformatted strings; string.Equals stops an unchanged total
        /// from raising PropertyChanged on every refresh.
        /// </summary>
        public string StatusBarBuyQty
        {
            get
            {
                return _StatusBarBuyQty;
            }
            set
            {
                if (string.Equals(_StatusBarBuyQty, value))
                {
                    return;
                }
                _StatusBarBuyQty = value;
                OnPropertyChanged("StatusBarBuyQty");
            }
        }

        public string StatusBarBuyVal
        {
            get
            {
                return _StatusBarBuyVal;
            }
            set
            {
                if (string.Equals(_StatusBarBuyVal, value))
                {
                    return;
                }
                _StatusBarBuyVal = value;
                OnPropertyChanged("StatusBarBuyVal");
            }
        }

        public string StatusBarSellQty
        {
            get
            {
                return _StatusBarSellQty;
            }
            set
            {
                if (string.Equals(_StatusBarSellQty, value))
                {
                    return;
                }
                _StatusBarSellQty = value;
                OnPropertyChanged("StatusBarSellQty");
            }
        }

        public string StatusBarSellVal
        {
            get
            {
                return _StatusBarSellVal;
            }
            set
            {
                if (string.Equals(_StatusBarSellVal, value))
                {
                    return;
                }
                _StatusBarSellVal = value;
                OnPropertyChanged("StatusBarSellVal");
            }
        }
        #endregion

        /// <summary>
        /// Clears all rows, asking for OK/Cancel confirmation unless bDontAsk is true. An empty
        /// grid returns before any prompt, and any answer other than Ok leaves the rows untouched.
        /// </summary>
        public void ResetGrid(bool bDontAsk = false)
        {
            if (importItems.Count == 0)
            {
                return;
            }

            if (!bDontAsk &&
                (AlgoPluginStore.uftactions.ShowMessageBoxDailog(null, "Confirmation", "Do you want to Clear Basket List",
                    MsgBoxButtons.OkCancel) != 1))
            {
                return;
            }
            // The status bar is zeroed directly rather than recomputed, because there are no rows
            // left to sum.
            importItems.Clear();

            ClearStatusbar();
        }

        /// <summary>
        /// Removes the selected rows from importItems; a null or empty selection does nothing.
        /// </summary>
        private void DeleteRows()
        {
            if (SelectedBsktItems == null)
            {
                return;
            }
            if (SelectedBsktItems.Count == 0)
            {
                return;
            }

            // The selection is copied first because the bound selection collection may change
            // while rows leave the grid, and enumerating a collection that changes throws.
            List<AlgoItemData> tempSelItems = new List<AlgoItemData>();

            tempSelItems.AddRange(SelectedBsktItems);

            foreach(AlgoItemData curBasket in tempSelItems)
            {
                importItems.Remove(curBasket);
            }

            // After deletion the import-grid selection is pointed at the current basket item.
            selImpItem = curSelectedBsktItem;

            // Totals are recomputed from the remaining rows; when none remain, RefreshStatusbar
            // falls back to ClearStatusbar.
            RefreshStatusbar();
        }

        /// <summary>
        /// Sums quantity and value of every row without a ValidationErr, split into buy and sell
        /// sides, and writes the totals as strings. An empty grid resets everything to "0", and
        /// null rows or rows with errors are skipped.
        /// </summary>
        private void RefreshStatusbar()
        {
            if (importItems.Count == 0)
            {
                ClearStatusbar();
                return;
            }

            long tempBuyQty = 0;
            long tempSellQty = 0;
            double tempBuyVal = 0;
            double tempSellVal = 0;
            double tempMultiplier = 1;
            double tempPriceMultiplier = 1;

            // These start at neutral values, no scrip and multipliers of 1, and hold the last
            // non-null scrip's details from one iteration to the next.
            ScripData tempScripDet = null;

            foreach (AlgoItemData iter in importItems)
            {
                if (iter == null || !string.IsNullOrEmpty(iter.ValidationErr))
                {
                    continue;
                }

                if (iter.curBluInfo.scripInfo != null)
                {
                    tempScripDet = iter.curBluInfo.scripInfo;
                    tempMultiplier =iter.curBluInfo.scripInfo.Multiplier;
                    tempPriceMultiplier = iter.curBluInfo.scripInfo.PriceMultiplier;
                }

                // Quantity comes from the row's OrdQty text; the price comes from
                // AlgoDataHelper.GetBLURefPrice for the row.
                long curQty = GeneralConvertor.GetLongValue(iter.OrdQty);
                double curPrice = AlgoDataHelper.GetBLURefPrice(iter);

                // BUY, BORROW and RECALL count as buys; every other TransType, including SELL,
                // counts as a sell.
                if (iter.curBluInfo.TransType == "BUY" || 
                    iter.curBluInfo.TransType == "BORROW" ||
                    iter.curBluInfo.TransType == "RECALL")
                {
                    tempBuyQty += curQty;
                    // Value is price times the actual quantity from GetActualQty times both
                    // multipliers. For example, price 100, an actual quantity of 10 and
                    // multipliers of 1 and 1 add 1000 to the buy value.
                    tempBuyVal += (curPrice * GeneralConvertor.GetActualQty(curQty, tempScripDet) * tempMultiplier * tempPriceMultiplier);
                }
                else
                {
                    tempSellQty += curQty;
                    tempSellVal += (curPrice * GeneralConvertor.GetActualQty(curQty, tempScripDet) * tempMultiplier * tempPriceMultiplier);
                }
            }

            StatusBarBuyQty = tempBuyQty.ToString();
            // N2 gives two decimals with the current culture's group separators, so 1000 shows as
            // 1,000.00 under an English culture.
            StatusBarBuyVal = string.Format("{0:N2}", tempBuyVal);
            StatusBarSellVal = string.Format("{0:N2}", tempSellVal);
            StatusBarSellQty = tempSellQty.ToString();
        }

        private void ClearStatusbar()
        {
            StatusBarSellVal = "0";
            StatusBarSellQty = "0";
            StatusBarBuyVal = "0";
            StatusBarBuyQty = "0";
        }

        /// <summary>
        /// Lets the user pick one or more .csv or .txt files and imports them all. Cancelling,
        /// closing the dialog or selecting nothing returns with no change, and any exception is
        /// passed to NPlugShow_DebugMessage instead of escaping the command.
        /// </summary>
        private void ImportMultiFiles()
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                // DefaultExt only sets the extension the dialog proposes; the filter below limits
                // what can be picked.
                dlg.DefaultExt = ".csv"; // Required file extension 

                dlg.Title = "Import Algo Basket Files";

                dlg.Filter = "AlgoUpload Files|*.csv;*.txt"; // Optional file extensions
                dlg.Multiselect = true;


                // ShowDialog returns a nullable bool, and only true means the user confirmed.
                bool? result = dlg.ShowDialog();

                if (result != true)
                {
                    return;
                }

                if (dlg.FileNames == null || dlg.FileNames.Length == 0)
                {
                    return;
                }

                ImportAlgoFile(dlg.FileNames.ToList());

                // Totals are refreshed once after all files have been read, not once per row.
                RefreshStatusbar();
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }
        }

        /// <summary>
        /// Imports every .csv and .txt file directly inside a chosen folder. Subfolders are not
        /// searched, because GetFiles is called without a search option.
        /// </summary>
        private void ImportFolder()
        {
            try
            {
                string folderPath = string.Empty;

                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    dlg.Description = "Import Algo Basket Files";
                    dlg.ShowNewFolderButton = false;

                    // The dialog result is not checked; only an empty SelectedPath stops the
                    // import below.
                    dlg.ShowDialog();
                    folderPath = dlg.SelectedPath;

                }

                if (string.IsNullOrEmpty(folderPath))
                {
                    return;
                }

                DirectoryInfo dinfo = new DirectoryInfo(folderPath);

                if (dinfo == null)
                {
                    return;
                }

                string[] ext = new string[] { "*.csv", "*.txt" };

                // Each pattern is searched separately and the results are concatenated, so .csv
                // files come first and .txt files after. ImportAlgoFile checks the extension
                // again, which matters because on Windows a three-letter pattern also matches
                // longer extensions that start with it.
                IEnumerable<FileInfo> allFiles = ext.SelectMany(x => dinfo.GetFiles(x));

                if (allFiles == null)
                    return;

                List<FileInfo> algoFileList = allFiles.ToList();

                if (algoFileList.Count == 0)
                    return;


                // Full paths are passed on so that ImportAlgoFile can read the files whatever the
                // current directory is.
                List<string> algoFileNameList = new List<string>();
                foreach (FileInfo curFile in algoFileList)
                {
                    algoFileNameList.Add(curFile.FullName);
                }

                ImportAlgoFile(algoFileNameList);

                RefreshStatusbar();
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }
        }

        /// <summary>
        /// Reads each file, checks its name and header, then converts every data row and appends
        /// the results to importItems. A bad file is logged as an AlgoImpErr entry and skipped,
        /// while an exception stops the remaining files but keeps the rows already added.
        /// </summary>
        private void ImportAlgoFile(List<string> filePathList)
        {
            if (filePathList == null || filePathList.Count == 0)
                return;

            try
            {
                foreach (string curFile in filePathList)
                {
                    // Files without a .csv or .txt extension are skipped silently; the comparison
                    // ignores case because both sides are uppercased.
                    string ext = Path.GetExtension(curFile);
                    if (string.IsNullOrEmpty(ext))
                    {
                        continue;
                    }
                    if (ext.ToUpper() != ".CSV" && ext.ToUpper() != ".TXT")
                    {
                        continue;
                    }

                    string OnlyFileName = Path.GetFileName(curFile);
                    // The algorithm name is the file name up to the first hyphen, so
                    // ALGO1-batch2.csv yields ALGO1, and that name must appear in
                    // AlgoPluginStore.algoNames.
                    string strAlgoName = Path.GetFileNameWithoutExtension(curFile);

                    if (strAlgoName.Contains("-"))
                    {
                        strAlgoName = strAlgoName.Split('-')[0];
                    }

                    if (!AlgoPluginStore.algoNames.Contains(strAlgoName))
                    {
                        AlgoPluginStore.uftactions.AddLog("AlgoImpErr:AlgoName '" + strAlgoName + "' is invalid");
                        continue;
                    }

                    // The whole file is read into memory; fewer than two lines means there is no
                    // data row after the header.
                    string[] lines = File.ReadAllLines(curFile);

                    if (lines == null || lines.Length < 2)
                    {
                        AlgoPluginStore.uftactions.AddLog("AlgoImpErr:Algo File '" + OnlyFileName + "' is invalid");
                        continue;
                    }

                    // Getting Header
                    string[] headerLine = lines[0].Split(',');
                    // Lines are split on bare commas with no quote handling, so a quoted cell that
                    // contains a comma shifts every later column.
                    if (headerLine == null || headerLine.Length == 0)
                    {
                        AlgoPluginStore.uftactions.AddLog("AlgoImpErr:Algo File '" + OnlyFileName + "' is invalid");
                        continue;
                    }
                    // The first header must be exactly Exchange, case included, and at least 15
                    // headers are required; every failure here gets the same invalid-file log
                    // line.
                    if (headerLine[0] != AlgoConstant.COL_EXCH)
                    {
                        AlgoPluginStore.uftactions.AddLog("AlgoImpErr:Algo File '" + OnlyFileName + "' is invalid");
                        continue;
                    }
                    if (headerLine.Length < 15)
                    {
                        AlgoPluginStore.uftactions.AddLog("AlgoImpErr:Algo File '" + OnlyFileName + "' is invalid");
                        continue;
                    }

                    List<string> listHeaders = headerLine.ToList();

                    if (listHeaders == null)
                    {
                        AlgoPluginStore.uftactions.AddLog("AlgoImpErr:Algo File '" + OnlyFileName + "' is invalid");
                        continue;
                    }

                    // iRowNum counts file lines from 1. The header is row 1 and the first data row
                    // is row 2, which matches the row number printed in error logs.
                    int iRowNum = 0;

                    foreach (string iter in lines)
                    {
                        iRowNum++;
                        if (iRowNum == 1)
                        {
                            continue;
                        }

                        // A null result means the row was blank, did not match the header width,
                        // had no usable algorithm definition or failed a check. Only the
                        // GetAlgoBasketInfo failures are logged; the others are dropped without a
                        // message.
                        AlgoItemData curData = GetAlgoItemDataFrmCSV(strAlgoName, iter, OnlyFileName, listHeaders, iRowNum);

                        if (curData != null)
                        {
                            // Rows are added before ValidateUserInput runs and stay in the grid
                            // whatever it finds. Only a non-empty ValidationErr keeps a row out of
                            // the totals and out of placing.
                            importItems.Add(curData);
                            AlgoDataHelper.ValidateUserInput(curData, curData.curBluInfo, curData.AlgoName, false);
                        }
                    }


                }

            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }
        }

        /// <summary>
        /// Builds one grid row from a CSV line. It needs an algorithm definition with ExecutorData
        /// and a non-empty FieldSet, a line with exactly as many cells as the header, and a basket
        /// line that GetAlgoBasketInfo accepts; otherwise it returns null. Order-level fields come
        /// from GetAlgoBasketInfo, executor data from the definition, and algorithm parameters from
        /// optional named columns.
        /// </summary>
        private AlgoItemData GetAlgoItemDataFrmCSV(string strAlgoName, 
            string strLine,
            string strFileName, 
            List<string> listHeaders,
            int iRowNum)
        {
            if (string.IsNullOrWhiteSpace(strLine))
            {
                return null;
            }

            // Algorithm Defn 
            AlgoDefinition curAlgoDefn = AlgoPluginStore.GetAlgoDefinition_AnyVar(strAlgoName);
            if (curAlgoDefn == null || curAlgoDefn.ExecutorData == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(curAlgoDefn.FieldSet))
            {
                return null;
            }
            // FieldSet is split on commas. Each GetFieldData call below passes a position in this
            // array to AlgoDataHelper.IsReqOrOptional to decide whether that column is read at
            // all.
            string[] strFields = curAlgoDefn.FieldSet.Split(',');

            if (strFields == null || strFields.Length == 0)
            {
                return null;
            }

            // Row width must equal header width exactly, so a trailing comma or a missing cell
            // drops the row without a log.
            string[] LineOrder = strLine.Split(',');
            if (LineOrder == null || LineOrder.Length != listHeaders.Count)
            {
                return null;
            }

            // Files without a Segment header use the older layout, whose order columns sit three
            // places further right. iOldFrmt is that shift, so the owner column is 4 in the new
            // layout and 7 in the old one.
            int iOldFrmt = 0;
            if (!listHeaders.Contains(AlgoConstant.COL_SEG))
            {
                iOldFrmt = 3;
            }

            // GetAlgoBasketInfo may overwrite cells of LineOrder in place (order type, price,
            // duration), and the reads below see those changed values.
            AlgoBasketOrderInfo iterBluInfo = GetAlgoBasketInfo(listHeaders, LineOrder, strAlgoName, strFileName, iRowNum, iOldFrmt);

            if (iterBluInfo == null || iterBluInfo.scripInfo == null)
            {
                return null;
            }

            AlgoItemData curData = new AlgoItemData();

            curData.AlgoName = strAlgoName;
            AlgoDataHelper.AlgoBsktOrdInfoToAlgoItemData(curData, iterBluInfo);

            // For the ANY exchange the execution venue comes from the venue column, which is
            // column 2 in the new layout and column 1 in the old one; a blank cell keeps ANY.
            if(iterBluInfo.Exchange == "ANY")
            {
                if (iOldFrmt == 0)
                    curData.selectedExeVenue = string.IsNullOrWhiteSpace(LineOrder[2]) ? "ANY" : LineOrder[2];
                else
                    curData.selectedExeVenue = string.IsNullOrWhiteSpace(LineOrder[1]) ? "ANY" : LineOrder[1];
            }

            // A blank owner cell falls back to the logged-in user, the same choice
            // GetAlgoBasketInfo makes for LineOwnerUserId.
            curData.selectedUser = string.IsNullOrWhiteSpace(LineOrder[4 + iOldFrmt]) ? AlgoPluginStore.uftactions.GetLoggedInUser() :
                                       LineOrder[4 + iOldFrmt];

            // Soft price is held in paisa on the params and converted back to rupees only when
            // ShouldSerializeSoftPrice reports it as set.
            if (((BasketOrderParams)curData.curBluInfo.args).ShouldSerializeSoftPrice())
            {
                curData.SoftPrice = GeneralConvertor.ConvertPaisaToRupees(((BasketOrderParams)curData.curBluInfo.args).SoftPrice, iterBluInfo.scripInfo).ToString();
            }

            // This runs before the column reads below, so any property that both assign ends with
            // the CSV value whenever its cell is filled.
            AlgoDataHelper.CopyExeProtoItemData(curAlgoDefn.ExecutorData, ref curData,
                                                    iterBluInfo.algoWinMode,
                                                    iterBluInfo.scripInfo);

            // strOut is reused for every field; GetFieldData resets it to empty on each call, and
            // a false result leaves the target property unchanged.
            string strOut = string.Empty;
            if (GetFieldData(strFields, AlgoConstant.INDX_MKT_TYPE, "MKT Type", listHeaders, LineOrder, ref strOut))
            {
                curData.selectedMktType = strOut;
            }

            // Times are parsed by AlgoDataHelper.GetTime, which receives the current StartTime or
            // EndTime as its second argument.
            if (GetFieldData(strFields, AlgoConstant.INDX_START_TIME, "Start Time", listHeaders, LineOrder, ref strOut))
            {
                curData.StartTime = AlgoDataHelper.GetTime(strOut, curData.StartTime);
            }

            if (GetFieldData(strFields, AlgoConstant.INDX_END_TIME, "End Time", listHeaders, LineOrder, ref strOut))
            {
                curData.EndTime = AlgoDataHelper.GetTime(strOut, curData.EndTime);
            }

            if (GetFieldData(strFields, AlgoConstant.INDX_SLICEORD_QTY, "Slice Qty", listHeaders, LineOrder, ref strOut))
            {
                curData.SliceQty = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_DISC_PERC, "DiscQty %", listHeaders, LineOrder, ref strOut))
            {
                curData.DiscQtyPerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_EXPOSR_PRICE, "Exposure Price", listHeaders, LineOrder, ref strOut))
            {
                curData.ExposrPrice = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_TRIG_PRICE, "Trigger Price", listHeaders, LineOrder, ref strOut))
            {
                curData.TriggerPrice = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_POV_PERC, "POV %", listHeaders, LineOrder, ref strOut))
            {
                curData.PovPerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MAXPOV_PERC, "Max POV %", listHeaders, LineOrder, ref strOut))
            {
                curData.MaxPovPerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_PRICE_SPREAD, "Price Spread", listHeaders, LineOrder, ref strOut))
            {
                curData.PriceSpread = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_BASE_PRICE, "Base Price", listHeaders, LineOrder, ref strOut))
            {
                curData.BasePrice = strOut;
            }

            if (GetFieldData(strFields, AlgoConstant.INDX_DISTRIBUTION, "Distribution", listHeaders, LineOrder, ref strOut))
            {
                curData.Distribution = strOut;
            }

            if (GetFieldData(strFields, AlgoConstant.INDX_LIQUID_QTY, "Liquidity Qty", listHeaders, LineOrder, ref strOut))
            {
                curData.LiquidQty = strOut;
            }

            if (GetFieldData(strFields, AlgoConstant.INDX_OFFSET_QTY, "Offset Qty", listHeaders, LineOrder, ref strOut))
            {
                curData.OffsetQty = strOut;
            }

            if (GetFieldData(strFields, AlgoConstant.INDX_THRESHOLD_PERC, "Threshold Factor", listHeaders, LineOrder, ref strOut))
            {
                curData.ThresholdPerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_BLOCK_ORD_QTY, "Block Qty", listHeaders, LineOrder, ref strOut))
            {
                curData.BlockOrdQty = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MAX_BLOCK_ORD_QTY, "Max Block Qty", listHeaders, LineOrder, ref strOut))
            {
                curData.MaxBlockOrdQty = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_GID_PRICE1, "GID Price 1", listHeaders, LineOrder, ref strOut))
            {
                curData.GetItDonePrice = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_GID_PRICE2, "GID Price 2", listHeaders, LineOrder, ref strOut))
            {
                curData.GetItDonePrice2 = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_GID_PERC, "GID Partc %", listHeaders, LineOrder, ref strOut))
            {
                curData.GetItDonePricePartcPerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_PAUSEORD_QTY, "Pause Qty", listHeaders, LineOrder, ref strOut))
            {
                curData.PauseOrdQty = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MAXORD_QTY, "Max Qty", listHeaders, LineOrder, ref strOut))
            {
                curData.MaxOrdQty = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MAX_ORD_VAL, "Max Value", listHeaders, LineOrder, ref strOut))
            {
                curData.MaxOrdValue = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_ARIVL_PERC, "Arrival Price %", listHeaders, LineOrder, ref strOut))
            {
                curData.ArrivalPerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MINPOV_PERC, "Min POV %", listHeaders, LineOrder, ref strOut))
            {
                curData.MinPovPerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MAX_POV1, "Max POV1 %", listHeaders, LineOrder, ref strOut))
            {
                curData.MaxPovPerc1 = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MAXPOV_PRICE, "Max POV Price", listHeaders, LineOrder, ref strOut))
            {
                curData.MaxPovPrice = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_PAUSE_PRICE, "Pause Price", listHeaders, LineOrder, ref strOut))
            {
                curData.PausePrice = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_INDEX_NAME, "Index Name", listHeaders, LineOrder, ref strOut))
            {
                curData.IndexName = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_INDEX_CHANGE, "Index Price Direction", listHeaders, LineOrder, ref strOut))
            {
                // Direction cells are converted through UpDownToBool instead of being stored as
                // text; the same holds for the price and modify state columns below.
                curData.IndexUpDown = AlgoDataHelper.UpDownToBool(strOut);
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_INDEX_PRICE, "Index Price", listHeaders, LineOrder, ref strOut))
            {
                curData.IndexPrice = strOut;
            }

            // The three low/high/POV bands are read as a group only when slot 20 of the field set
            // passes IsReqOrOptional, and each is looked up by header name alone.
            if (AlgoDataHelper.IsReqOrOptional(strFields, AlgoConstant.INDX_PRICE_RANGE))
            {
                if (GetFieldData(AlgoConstant.COL_LOWPRICE1, listHeaders, LineOrder, ref strOut))
                {
                    curData.FrmPrice1 = strOut;
                }
                if (GetFieldData(AlgoConstant.COL_HIGHPRICE1, listHeaders, LineOrder, ref strOut))
                {
                    curData.ToPrice1 = strOut;
                }
                if (GetFieldData(AlgoConstant.COL_POVPERC1, listHeaders, LineOrder, ref strOut))
                {
                    curData.Perc1 = strOut;
                }
                if (GetFieldData(AlgoConstant.COL_LOWPRICE2, listHeaders, LineOrder, ref strOut))
                {
                    curData.FrmPrice2 = strOut;
                }
                if (GetFieldData(AlgoConstant.COL_HIGHPRICE2, listHeaders, LineOrder, ref strOut))
                {
                    curData.ToPrice2 = strOut;
                }
                if (GetFieldData(AlgoConstant.COL_POVPERC2, listHeaders, LineOrder, ref strOut))
                {
                    curData.Perc2 = strOut;
                }
                if (GetFieldData(AlgoConstant.COL_LOWPRICE3, listHeaders, LineOrder, ref strOut))
                {
                    curData.FrmPrice3 = strOut;
                }
                if (GetFieldData(AlgoConstant.COL_HIGHPRICE3, listHeaders, LineOrder, ref strOut))
                {
                    curData.ToPrice3 = strOut;
                }
                if (GetFieldData(AlgoConstant.COL_POVPERC3, listHeaders, LineOrder, ref strOut))
                {
                    curData.Perc3 = strOut;
                }
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_INIT_POV, "Initial Partc %", listHeaders, LineOrder, ref strOut))
            {
                curData.InitPov = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MIN_POV, "Min Partc %", listHeaders, LineOrder, ref strOut))
            {
                curData.MinPov = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MAX_POV, "Max Partc %", listHeaders, LineOrder, ref strOut))
            {
                curData.MaxPov = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_PRICE_DIR, "Price State 1", listHeaders, LineOrder, ref strOut))
            {
                curData.PriceUpDown = AlgoDataHelper.UpDownToBool(strOut);
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_PRICECHANGE_PERC, "Price Change1 %", listHeaders, LineOrder, ref strOut))
            {
                curData.PriceChangePerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MODPRICE_DIR, "Modify Partc State 1", listHeaders, LineOrder, ref strOut))
            {
                curData.ModifyUpDown = AlgoDataHelper.UpDownToBool(strOut);
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MODIFYPARTC_PERC, "Modify Partc1 %", listHeaders, LineOrder, ref strOut))
            {
                curData.ModifyPartcPerc = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_PRICE_DIR2, "Price State 2", listHeaders, LineOrder, ref strOut))
            {
                curData.PriceUpDown2 = AlgoDataHelper.UpDownToBool(strOut);
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_PRICECHANGE_PERC2, "Price Change2 %", listHeaders, LineOrder, ref strOut))
            {
                curData.PriceChangePerc2 = strOut;
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MODPRICE_DIR2, "Modify Partc State 2", listHeaders, LineOrder, ref strOut))
            {
                curData.ModifyUpDown2 = AlgoDataHelper.UpDownToBool(strOut);
            }
            if (GetFieldData(strFields, AlgoConstant.INDX_MODIFYPARTC_PERC2, "Modify Partc2 %", listHeaders, LineOrder, ref strOut))
            {
                curData.ModifyPartcPerc2 = strOut;
            }
            return curData;
        }

        /// <summary>
        /// Returns true, with strOut set to the cell, only when the field-set slot passes
        /// IsReqOrOptional, the header exists and the cell is not blank. Header names must match
        /// exactly, case and spaces included, because List.IndexOf uses string equality.
        /// </summary>
        private bool GetFieldData(string[] strFields, int indx, string fieldName, 
            List<string> listHeaders, string[] csvData, ref string strOut)
        {
            strOut = string.Empty;
            if (!AlgoDataHelper.IsReqOrOptional(strFields, indx))
            {
                return false;
            }

            int iTemp = listHeaders.IndexOf(fieldName);
            if (iTemp < 0)
            {
                return false;
            }

            // This index stays in range because the caller has already required the row to have
            // exactly as many cells as the header list.
            strOut = csvData[iTemp];

            if (string.IsNullOrWhiteSpace(strOut))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same lookup without the field-set check, used for the price bands, whose gate the caller
        /// checks once for the whole group.
        /// </summary>
        private bool GetFieldData( string fieldName,
            List<string> listHeaders, string[] csvData, ref string strOut)
        {
            strOut = string.Empty;

            int iTemp = listHeaders.IndexOf(fieldName);
            if (iTemp < 0)
            {
                return false;
            }

            strOut = csvData[iTemp];

            if (string.IsNullOrWhiteSpace(strOut))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves a scrip for the older layout. With no instrument it looks up by exchange and
        /// trading symbol without caching; otherwise it queries the database by the full instrument
        /// description and caches each answer.
        /// </summary>
        public ScripData GetScripInfoForBasketItem(string strExch, string strInstr, string strSym, string strOpType, string strStrike, string strExpDate)
        {
            if (string.IsNullOrEmpty(strInstr))
            {
                return AlgoPluginStore.uftactions.GetScripInfoFrmTrdSym(strExch, strSym);
            }

            // Expiry is uppercased, then either stripped of apostrophes when it starts with one
            // or, when it is nine characters long, given hyphens: 31MAR2021 becomes 31-MAR2021 and
            // then 31-MAR-2021.
            if (!string.IsNullOrWhiteSpace(strExpDate))
            {
                strExpDate = strExpDate.ToUpper();
                if (strExpDate.StartsWith("\'"))
                {
                    strExpDate = strExpDate.Replace("\'", string.Empty);
                }
                else if (strExpDate.Length == 9)
                { // 31MAR2021
                    strExpDate = strExpDate.Insert(2, "-").Insert(6, "-");
                }
            }

            // The cache key joins all six parts with | after the expiry has been normalised, so
            // 31mar2021 and 31-MAR-2021 share one entry.
            string strUniqueKey = strExch + "|" + strInstr + "|" +
                        strSym + "|" + strOpType + "|" + strStrike + "|" + strExpDate;

            if (SqlSearchResMap.ContainsKey(strUniqueKey))
            {
                return SqlSearchResMap[strUniqueKey];
            }

            // The database result is cached even when it is null, so a missing scrip is not
            // queried again for the lifetime of this view model.
            ScripData outData = AlgoPluginStore.uftDb.GetScripInfo(strExch, strInstr, strSym, strOpType, strStrike, strExpDate);

            SqlSearchResMap.Add(strUniqueKey, outData);

            return outData;
        }

        /// <summary>
        /// Validates one row's order columns and builds an AlgoBasketOrderInfo wrapping a
        /// BasketOrderParams. The first failed check logs an AlgoImpErr line naming the file and
        /// row and returns null. Checks run in this order: scrip, quantity, order type and price,
        /// duration, soft price, side, account, owner, variant, then the notice-execution columns.
        /// </summary>
        public AlgoBasketOrderInfo GetAlgoBasketInfo(List<string> listHeaders, string[] csvData, string strAlgoName, string strFileName, int iRowNum, int iOldFrmt)
        {
            // validationErr starts as the field name and is passed by ref to the validators, and
            // whatever text they leave is appended to the log line.
            string validationErr = "Qty";

            ScripData tempScripInfo = null;
            bool NoticeExec = false;

            if (iOldFrmt == 0)
            {
                // With exchange ANY the scrip is found by its unique key in column 3 in either
                // layout, taking the first match.
                if (csvData[0] == "ANY")
                {
                    List<ScripData> fndScrips = AlgoPluginStore.uftactions.GetScripInfoFrmUniqueKey(csvData[3]);
                    if (fndScrips != null && fndScrips.Count > 0)
                    {
                        tempScripInfo = fndScrips[0];
                    }
                }
                else
                {
                    // The new layout names the scrip by trading symbol in column 3.
                    tempScripInfo = AlgoPluginStore.uftactions.GetScripInfoFrmTrdSym(csvData[0], csvData[3]);
                }
            }
            else
            {
                if (csvData[0] == "ANY")
                {
                    List<ScripData> fndScrips = AlgoPluginStore.uftactions.GetScripInfoFrmUniqueKey(csvData[3]);
                    if (fndScrips != null && fndScrips.Count > 0)
                    {
                        tempScripInfo = fndScrips[0];
                    }
                }
                else
                {
                    // The old layout describes the scrip by instrument, symbol, option type,
                    // strike and expiry in columns 2 to 6.
                    tempScripInfo = GetScripInfoForBasketItem(csvData[0], csvData[2], csvData[3],
                                csvData[4], csvData[5], csvData[6]);
                }
            }

            // Every failure message starts with this prefix, for example AlgoImpErr for b.csv at
            // Row: 2.
            string strCommErr = String.Format("AlgoImpErr for {0} at Row: {1}", strFileName, iRowNum);

            if (tempScripInfo == null)
            {
                AlgoPluginStore.uftactions.AddLog(strCommErr + " : Scrip Not Found");
                return null;
            }

            // Quantity sits in column 10 of the new layout, 13 of the old, and is validated
            // against the scrip before anything else about the order.
            if (!AlgoDataHelper.ORD_ValidateQty(csvData[10 + iOldFrmt], tempScripInfo, ref validationErr))
            {
                AlgoPluginStore.uftactions.AddLog(strCommErr + " " + validationErr);
                return null;
            }

            // A scrip whose OptionType is DS forces the order type to DS, overwriting the cell; a
            // DS order type on any other scrip is rejected.
            if (tempScripInfo.OptionType == "DS")
            {
                csvData[8 + iOldFrmt] = "DS";
            }
            else
            {
                if (csvData[8 + iOldFrmt] == "DS")
                {
                    AlgoPluginStore.uftactions.AddLog(strCommErr + " : Invalid OrderType");
                    return null;
                }
            }

            // LMT and DS prices must pass the tick-size check. MKT has its price cell overwritten
            // with 0, and any other order type text, lowercase included, is rejected.
            if (csvData[8 + iOldFrmt] == "LMT" ||
                 csvData[8 + iOldFrmt] == "DS")
            {
                validationErr = "Price";
                if (!AlgoDataHelper.ValidatePriceForTickSize(csvData[11 + iOldFrmt], tempScripInfo, ref validationErr))
                {
                    AlgoPluginStore.uftactions.AddLog(strCommErr + " " + validationErr);
                    return null;
                }
            }
            else if (csvData[8 + iOldFrmt] == "MKT")
            {
                csvData[11 + iOldFrmt] = "0";
            }
            else
            {
                AlgoPluginStore.uftactions.AddLog(strCommErr + " : Invalid OrderType");
                return null;
            }

            // Duration is the one text column uppercased before checking, so gtc passes, while
            // order type and side are compared case-sensitively.
            if (!string.IsNullOrWhiteSpace(csvData[9 + iOldFrmt]))
            {
                csvData[9 + iOldFrmt] = csvData[9 + iOldFrmt].ToUpper();
            }
            string strTemp = csvData[9 + iOldFrmt];

            if (strTemp != "DAY" && strTemp != "GTC" && strTemp != "GTD" && strTemp != "AMO")
            {
                AlgoPluginStore.uftactions.AddLog(strCommErr + " : Invalid Order Duration");
                return null;
            }

            // A soft price is checked against the tick size only when GetDoubleValue gives a
            // non-zero value for it.
            if (GeneralConvertor.GetDoubleValue(csvData[13 + iOldFrmt]) != 0)
            {
                validationErr = "SoftPrice";
                if (!AlgoDataHelper.ValidatePriceForTickSize(csvData[13 + iOldFrmt], tempScripInfo, ref validationErr))
                {
                    AlgoPluginStore.uftactions.AddLog(strCommErr + " " + validationErr);
                    return null;
                }
            }

            // Side must be exactly BUY or SELL; a blank cell gets the same log line as an unknown
            // value.
            if (string.IsNullOrWhiteSpace(csvData[6 + iOldFrmt]))
            {
                AlgoPluginStore.uftactions.AddLog(strCommErr + " : Invalid TransType");
                return null;
            }
            if (csvData[6 + iOldFrmt] != "BUY" && csvData[6 + iOldFrmt] != "SELL")
            {
                AlgoPluginStore.uftactions.AddLog(strCommErr + " : Invalid TransType");
                return null;
            }

            // The account id must resolve through GetAccountInfo.
            AccountInfo curAcctInfo = AlgoPluginStore.uftactions.GetAccountInfo(csvData[5 + iOldFrmt]);
            if (curAcctInfo == null)
            {
                AlgoPluginStore.uftactions.AddLog(strCommErr + " : Invalid Account");
                return null;
            }

            // A non-blank owner must be in the online-user snapshot; a blank owner is allowed and
            // later becomes the logged-in user.
            if (!string.IsNullOrWhiteSpace(csvData[4 + iOldFrmt]))
            {
                if (!onlineUser.Contains(csvData[4 + iOldFrmt]))
                {
                    AlgoPluginStore.uftactions.AddLog(strCommErr + " : Invalid/InActive OwnerId");
                    return null;
                }
            }

            // A non-blank variant must be valid for this algorithm; a blank one passes and leaves
            // AlgoVariant unset below.
            if (!string.IsNullOrWhiteSpace(csvData[14 + iOldFrmt]))
            {
                if (!AlgoPluginStore.IsValidAlgoVar(strAlgoName, csvData[14 + iOldFrmt]))
                {
                    AlgoPluginStore.uftactions.AddLog(strCommErr + " : Invalid Algo Variant");
                    return null;
                }
            }

            // Notice-execution columns are considered only when both the TarSubId and SenderCompId
            // headers exist, and they are read at positions 15 and 16 of the layout. A
            // SenderCompId must be valid and then requires a TargetSubId; a TargetSubId alone is
            // allowed and is what turns NoticeExec on.
            if (listHeaders.Contains(AlgoConstant.COL_TRGTSUBID) && listHeaders.Contains(AlgoConstant.COL_SENDCOMP))
            {
                if (!string.IsNullOrWhiteSpace(csvData[16 + iOldFrmt]))
                {
                    if (!AlgoPluginStore.uftactions.IsSenderCompoIdIsValid(csvData[16 + iOldFrmt]))
                    {
                        AlgoPluginStore.uftactions.AddLog(strCommErr + " : SenderCompId '" + csvData[16 + iOldFrmt] + "' not valid");
                        return null;
                    }
                    if (string.IsNullOrWhiteSpace(csvData[15 + iOldFrmt]))
                    {
                        AlgoPluginStore.uftactions.AddLog(strCommErr + " : TargetSubId not set");
                        return null;
                    }
                }
                

                if (!string.IsNullOrWhiteSpace(csvData[15 + iOldFrmt]))
                {
                    NoticeExec = true;
                }
            }

            // Order parameters use the stored units: prices go through ConvertRupeesToPaisa and
            // quantity through GetActualQty.
            BasketOrderParams tempBasketParams = new BasketOrderParams();

            AlgoDataHelper.UpdateTimeStamp(tempBasketParams);
            // For ANY the scrip's unique key is sent as TradingSymbol and no Token is set;
            // otherwise both token and trading symbol come from the resolved scrip.
            if (csvData[0] == "ANY")
            {
                tempBasketParams.TradingSymbol = tempScripInfo.UniqueKey;
            }
            else
            {
                tempBasketParams.Token = tempScripInfo.Token;
                tempBasketParams.TradingSymbol = tempScripInfo.TradingSymbol;
            }

            tempBasketParams.ExchSeg = csvData[0];
            tempBasketParams.Segment = tempScripInfo.Segment;
            // Side is stored as B or S and mapped back to BUY or SELL for the display copy below.
            tempBasketParams.TransType = csvData[6 + iOldFrmt] == "BUY" ? "B" : "S";
            tempBasketParams.PriceType = csvData[8 + iOldFrmt];
            tempBasketParams.OrdSrc = "TT";
            tempBasketParams.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(csvData[11 + iOldFrmt], tempScripInfo);
            if (!string.IsNullOrWhiteSpace(csvData[13 + iOldFrmt]))
            {
                tempBasketParams.SoftPrice = GeneralConvertor.ConvertRupeesToPaisa(csvData[13 + iOldFrmt], tempScripInfo);
            }
            tempBasketParams.QtyToFill = GeneralConvertor.GetActualQty(GeneralConvertor.GetLongValue(csvData[10 + iOldFrmt]), tempScripInfo);
            // Initiator, user and basket owner are all the logged-in user; only the line owner can
            // come from the file.
            tempBasketParams.BasketInitiatorUserId = AlgoPluginStore.uftactions.GetLoggedInUser();
            tempBasketParams.AcctId = csvData[5 + iOldFrmt];
            tempBasketParams.UserId = AlgoPluginStore.uftactions.GetLoggedInUser();
            tempBasketParams.OrdRemarks = csvData[12 + iOldFrmt];
            tempBasketParams.OrdDuration = csvData[9 + iOldFrmt];
            tempBasketParams.BrokerId = AlgoPluginStore.NorenApi.GetBrokerId();
            tempBasketParams.Region = AlgoPluginStore.NorenApi.GetRegionId();
            tempBasketParams.BasketOwnerUserId = AlgoPluginStore.uftactions.GetLoggedInUser();
            tempBasketParams.LineOwnerUserId = string.IsNullOrWhiteSpace(csvData[4 + iOldFrmt]) ?
                    AlgoPluginStore.uftactions.GetLoggedInUser() : csvData[4 + iOldFrmt];
            tempBasketParams.BasketLogic = "TT";
            tempBasketParams.AutoLineInd = true;

            // Notice fields are set only when a TargetSubId was given, and SenderCompId only when
            // it is also present.
            if (NoticeExec)
            {
                tempBasketParams.NoticeExec = NoticeExec;
                tempBasketParams.TargetCompSubId = csvData[15 + iOldFrmt];
                if (!string.IsNullOrWhiteSpace(csvData[16 + iOldFrmt]))
                {
                    tempBasketParams.SenderCompId = csvData[16 + iOldFrmt];
                }
            }

            // The display copy converts the stored values back, so total, unallocated and maximum
            // quantity start out equal and prices are shown in rupees.
            AlgoBasketOrderInfo outData = new AlgoBasketOrderInfo();

            outData.CustFirm = "C";
            outData.Exchange = tempBasketParams.ExchSeg;
            outData.AcctId = tempBasketParams.AcctId;
            // Basket, line and sub-line ids are all 0 for a newly imported row.
            outData.BasketId = "0";
            outData.LineId = "0";
            outData.SubLineId = "0";
            outData.TotQty = GeneralConvertor.GetDisplayQty(tempBasketParams.QtyToFill, tempScripInfo);
            outData.UnAlocQty = outData.TotQty;
            outData.MaxQtyToPlace = outData.TotQty;
            outData.PriceToFill = GeneralConvertor.ConvertPaisaToRupees(tempBasketParams.PriceToFill, tempScripInfo);
            if (tempBasketParams.ShouldSerializeSoftPrice())
            {
                outData.SoftPrice = GeneralConvertor.ConvertPaisaToRupees(tempBasketParams.SoftPrice, tempScripInfo).ToString();
            }
            outData.PriceType = tempBasketParams.PriceType;
            outData.OrdDur = tempBasketParams.OrdDuration;
            outData.TransType = tempBasketParams.TransType == "B" ? "BUY" : "SELL";
            outData.UserId = tempBasketParams.UserId;
            outData.OwnerId = tempBasketParams.BasketOwnerUserId;
            outData.SrcUserId = tempBasketParams.BasketOwnerUserId;
            outData.TargetSubId = tempBasketParams.TargetCompSubId;
            outData.scripInfo = tempScripInfo;

            outData.args = tempBasketParams;

            // Rows imported from a file are marked with entry mode LIB and no blu type.
            outData.algoWinMode = AlgoEntryMode.LIB;
            outData.bluType = BluType.NONE;
            outData.BasketLogic = "TT";
            if (!string.IsNullOrWhiteSpace(csvData[14 + iOldFrmt]))
            {
                outData.AlgoVariant = AlgoDataHelper.LibExecutionType(csvData[14 + iOldFrmt]);
            }

            return outData;
        }

        /// <summary>
        /// Submits every row without a ValidationErr as its own algo basket and removes the
        /// submitted rows from the grid. An empty grid shows an error. If any row has an error, the
        /// user must confirm that those rows will be left out, and cancelling submits nothing.
        /// </summary>
        private void PlaceAlgoBasket()
        {
            if (importItems.Count == 0)
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", 
                        "Algo Basket is Empty", IconType.Error);
                return;
            }

            bool bShowWarning = false;

            // This loop only decides whether the warning is needed; it does not stop at the first
            // error row.
            foreach (AlgoItemData iter in importItems)
            {
                if (!string.IsNullOrEmpty(iter.ValidationErr))
                {
                    bShowWarning = true;
                }
            }

            if (bShowWarning)
            {
                string msgText = "AlgoBaskets with Validation Errors will be excluded from Place.\n Do you want to continue?";
                int mbRes = AlgoPluginStore.uftactions.ShowMessageBoxDailog(null, "Confirmation", msgText, MsgBoxButtons.OkCancel);

                if (mbRes != 1)
                {
                    return;
                }
            }

            bool bBasketPlaced = false;
            List<AlgoItemData> listBasket = new List<AlgoItemData>();

            foreach (AlgoItemData iter in importItems)
            {
                if (!string.IsNullOrEmpty(iter.ValidationErr))
                {
                    continue;
                }

                // A null from FillExecutionParam skips the row without a message and leaves it in
                // the grid.
                AlgoExecutor exeAlgo = AlgoDataHelper.FillExecutionParam(iter, iter.curBluInfo, string.Empty, true);
                if (exeAlgo == null)
                {
                    continue;
                }

                // CreateAlgoBasket is called once per row, so each row becomes a separate basket.
                AlgoOrdEntryVModel.CreateAlgoBasket(exeAlgo, iter);

                listBasket.Add(iter);

                bBasketPlaced = true;
            }

            // Submitted rows are removed after the loop, because removing from importItems while
            // enumerating it with foreach throws InvalidOperationException.
            foreach (AlgoItemData curBasket in listBasket)
            {
                importItems.Remove(curBasket);
            }
            RefreshStatusbar();

            // The toast appears only when at least one row was submitted.
            if (bBasketPlaced)
            {
                AlgoPluginStore.uftactions.ShowToastMessage("Algo Basket Placed", 1, false);
            }
        }
    }

}
