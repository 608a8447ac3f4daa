/*
 * Loads user-written algorithm field layouts from .algo text files and later maps live order
 * key/value pairs onto those layouts. LoadExtAlgos clears the shared AlgoPluginStore collections
 * and hands each file to ParseAlgoFromFile. ParseAlgoFromFile drops blank and comment lines and
 * passes the rest to FormAlgoExeFromFileData, which builds one AlgoExtParams per field. Only a
 * fully valid file is stored, in extAlgoInfoMap and myAlgoNames under its file name.
 * GetExtAlgoParams reads extAlgoInfoMap, so it finds nothing until LoadExtAlgos has run.
 */
using NorenPlugin;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using static NorenPlugin.ApiConstants;

namespace AlgoPlugin.Store
{
    class MyAlgoHndl
    {
        /// <summary>
        /// Returns true only when at least one algorithm ended up in extAlgoInfoMap. A missing
        /// folder, no .algo files, or every file failing to parse all give false. An exception is
        /// shown through NPlugShow_DebugMessage, and the count check below still decides the
        /// result.
        /// </summary>
        internal bool LoadExtAlgos()
        {
            try
            {
                // Both collections are cleared before anything else, so a reload replaces the
                // earlier set instead of adding to it, and on an early return they stay empty.
                AlgoPluginStore.extAlgoInfoMap.Clear();
                AlgoPluginStore.myAlgoNames.Clear();

                string algoSourceDir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                // The folder is always Plugins\extAlgo under the directory of the running
                // executable, whatever the current working directory is.
                algoSourceDir = string.Concat(algoSourceDir, @"\Plugins\extAlgo");

                if (!Directory.Exists(algoSourceDir))
                    return false;

                var dInfo = new DirectoryInfo(algoSourceDir);
                if (dInfo == null)
                    return false;

                var algoFiles = dInfo.GetFiles("*.algo");
                if (algoFiles == null || algoFiles.Length == 0)
                    return false;

                foreach(var file in algoFiles)
                {
                    // The file name without its extension becomes the algorithm name, so Twap.algo
                    // is registered as Twap. ParseAlgoFromFile catches its own exceptions, so one
                    // bad file does not stop the remaining files from loading.
                    ParseAlgoFromFile(Path.GetFileNameWithoutExtension(file.Name), file.FullName);
                }

            }
            catch (Exception Ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(Ex);
            }

            if (AlgoPluginStore.extAlgoInfoMap.Count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// A name already present in extAlgoInfoMap is rejected and logged, so when two files give
        /// the same name only the one parsed first is kept.
        /// </summary>
        private void ParseAlgoFromFile(string algoName , string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(algoName) || string.IsNullOrEmpty(filePath))
                    return;
                if (AlgoPluginStore.extAlgoInfoMap.ContainsKey(algoName))
                {
                    AlgoPluginStore.uftactions.AddLog("FileRead: Algo with same name : " + algoName + " already loaded", String.Empty, LogMsgType.ERROR);
                    return ;
                }

                string[] algoLines = File.ReadAllLines(filePath);
                if (algoLines == null || algoLines.Length == 0)
                    return ;

                List<string> extAlgoData = new List<string>(algoLines);

                if (extAlgoData == null || extAlgoData.Count == 0)
                    return ;

                List<string> cleanedData = new List<string>();

                //Remove Comments
                foreach (string _data in extAlgoData)
                {
                    // Lines that are whitespace-only or whose first characters are // are dropped.
                    // A // that appears later in a line, or after leading spaces, stays in as
                    // data.
                    if (string.IsNullOrWhiteSpace(_data) || _data.StartsWith("//"))
                        continue;
                    cleanedData.Add(_data);
                }
                if (cleanedData.Count == 0)
                    return ;

                // cleanedData is passed by ref, but the callee only reads it.
                var algoExeData = FormAlgoExeFromFileData(ref cleanedData, algoName);
                if (algoExeData == null)
                {

                    AlgoPluginStore.uftactions.AddLog("FileRead: Algo : " + algoName + " is invalid. Check logs for more info", String.Empty, LogMsgType.ERROR);
                    return ;
                }

                AlgoPluginStore.extAlgoInfoMap.Add(algoName, algoExeData);
                AlgoPluginStore.myAlgoNames.Add(algoName);

                // When the order entry view model is in my-algo mode, the name is also added to
                // its source list, alongside myAlgoNames.
                if (AlgoPluginStore.algoOrdEntry.vModel.bMyAlgo)
                {
                    AlgoPluginStore.algoOrdEntry.vModel.srcAlgoName.Add(algoName);
                }
            }
            catch (Exception Ex)
            {

                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(Ex);
            }
        }
        /// <summary>
        /// Turns each cleaned line into one AlgoExtParams. Any malformed line makes it return null
        /// for the whole algorithm, so a single bad line rejects the file. Lines marked NR are
        /// skipped and produce no field.
        /// </summary>
        private List<AlgoExtParams> FormAlgoExeFromFileData(ref List<string> algoCleanData,string algoName)
        {
            try
            {
                var thisAlgoDef = new List<AlgoExtParams>();

                foreach (string _dataLine in algoCleanData)
                {
                    var fieldType = AlgoConstant.extFieldDataType.text;
                    var fieldLevel = AlgoConstant.extFieldType.Optional;
                    string defaultValue = string.Empty;
                    string groupName = string.Empty;

                    var uiFields = _dataLine.Split('|');

                    // Each line must split into exactly five pipe-separated columns: name, data
                    // type, field type, default value and group, as in Qty|QTY|RE|100|Main. An
                    // empty default still needs its separator, as in Note|TXT|||, which becomes an
                    // Optional text field in group Others.
                    if (uiFields == null || uiFields.Length == 0 || uiFields.Length != 5)
                    {
                        string log = "FileRead: Algo : " + algoName + " is invalid. Must Follow Syntax *FieldName|*FieldDataType|FieldType|DefaultValue|GroupName";
                        AlgoPluginStore.uftactions.AddLog(log, String.Empty, LogMsgType.ERROR);
                        return null;
                    }

                    // The level comes from the start of the third column: RE gives Required, FI
                    // gives Fixed, NR drops the field, and anything else is Optional. For example,
                    // Price|PRC|FI|10|Main becomes Fixed.
                    if (uiFields[2].StartsWith("RE"))
                        fieldLevel = AlgoConstant.extFieldType.Required;
                    else if (uiFields[2].StartsWith("FI"))
                        fieldLevel = AlgoConstant.extFieldType.Fixed;
                    else
                    {
                        if(uiFields[2].StartsWith("NR"))
                        {
                            //We need to skip these fields
                            continue;
                        }
                        fieldLevel = AlgoConstant.extFieldType.Optional;

                    }

                    // The data type is found by a substring search of the line with pipes on both
                    // sides, tested in this order. An unknown or missing token falls through to
                    // text.
                    if(_dataLine.Contains(AlgoConstant.STR_QTY))
                        fieldType = AlgoConstant.extFieldDataType.Qty;
                    else if(_dataLine.Contains(AlgoConstant.STR_INT))
                        fieldType = AlgoConstant.extFieldDataType.Int;
                    else if (_dataLine.Contains(AlgoConstant.STR_PRICE))
                        fieldType = AlgoConstant.extFieldDataType.Price;
                    else if (_dataLine.Contains(AlgoConstant.STR_DBL))
                        fieldType = AlgoConstant.extFieldDataType.Dbl;
                    else if (_dataLine.Contains(AlgoConstant.STR_PERC))
                        fieldType = AlgoConstant.extFieldDataType.Perc;
                    else if (_dataLine.Contains(AlgoConstant.STR_TIME))
                        fieldType = AlgoConstant.extFieldDataType.Time;
                    else
                        fieldType = AlgoConstant.extFieldDataType.text;


                    defaultValue = uiFields[3];
                    groupName = uiFields[4];

                    // A blank group column puts the field under Others.
                    if (String.IsNullOrWhiteSpace(groupName))
                        groupName = "Others";

                    // Only Fixed fields must carry a non-blank default. Required and Optional
                    // fields may leave it empty, but a Fixed field without one invalidates the
                    // whole algorithm.
                    if(string.IsNullOrWhiteSpace(defaultValue) && fieldLevel == AlgoConstant.extFieldType.Fixed)
                    {
                        string log = "FileRead: Algo : " + algoName + " is invalid.Fixed field " + uiFields[0] +" must have default value";
                        AlgoPluginStore.uftactions.AddLog(log, String.Empty, LogMsgType.ERROR);
                        return null;
                    }


                    // The field name is the first column exactly as written, spaces included.
                    // GetExtAlgoParams compares it with order pair keys by exact match.
                    var aDefinition = new AlgoExtParams(uiFields[0], groupName, defaultValue, fieldLevel, fieldType);
                    thisAlgoDef.Add(aDefinition);
                }

                return thisAlgoDef;
            }
            catch(Exception Ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(Ex);
                return null;
            }
        }
        /// <summary>
        /// Fills algoItemData.extAlgoInfo with copies of the loaded field layout that carry this
        /// order's values. It stays null when the algorithm is unknown, has no pairs, or no pair
        /// key matches a field name. Every pair is compared with every field, so the output follows
        /// the order of the pairs, not the file.
        /// </summary>
        internal void GetExtAlgoParams(teaAlgoExecutor teaAlgo, AlgoItemData algoItemData, ScripData scripData)
        {
            if (teaAlgo == null || algoItemData == null)
                return;
            // Reset first, so a list from an earlier order never survives one of the early
            // returns.
            algoItemData.extAlgoInfo = null;

            if (!AlgoPluginStore.extAlgoInfoMap.ContainsKey(teaAlgo.AlgoName))
                return;

            var thisAlgoInfo = AlgoPluginStore.extAlgoInfoMap[teaAlgo.AlgoName];
            List<AlgoExtParams> matchedAlgoParams = new List<AlgoExtParams>();

            var thisAlgoPairs = teaAlgo.Pairs;
            if (thisAlgoPairs == null || thisAlgoPairs.Count == 0)
                return;
            try
            {
                foreach (var pair in thisAlgoPairs)
                {
                    foreach (var currAlgoExData in thisAlgoInfo)
                    {
                        if (pair.Key == currAlgoExData.fieldName)
                        {
                            // Values are written to this new object built from the stored
                            // definition, not to the definition held in extAlgoInfoMap.
                            AlgoExtParams newAeData = new AlgoExtParams(currAlgoExData);
                            if (currAlgoExData.fieldDataType == AlgoConstant.extFieldDataType.Qty)
                            {
                                // Quantity and price values arrive as strings, are read as longs
                                // and converted through GeneralConvertor using the scrip. Commas
                                // are removed from the quantity's text, and the culture's group
                                // separator from the price's, so its decimal separator stays.
                                long outQty = GeneralConvertor.GetDisplayQty(GeneralConvertor.GetLongValue(pair.Value), scripData);
                                newAeData.fieldValue = outQty.ToString().Replace(",", "");
                            }
                            else if (currAlgoExData.fieldDataType == AlgoConstant.extFieldDataType.Price)
                            {
                                double outPrc = GeneralConvertor.ConvertPaisaToRupees(GeneralConvertor.GetLongValue(pair.Value), scripData);
                                newAeData.fieldValue = outPrc.ToString().Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");
                            }
                            else if(currAlgoExData.fieldDataType == AlgoConstant.extFieldDataType.Time)
                            {
                                // Time values are read as Unix time and formatted by
                                // AlgoDataHelper.
                                newAeData.fieldValue = AlgoDataHelper.algoUtil_GetTimeFromUnixTime(GeneralConvertor.GetLongValue(pair.Value));
                            }
                            else
                            {
                                newAeData.fieldValue = pair.Value;
                            }

                            matchedAlgoParams.Add(newAeData);
                        }
                    }
                }
            }
            catch(Exception Ex)
            {
                // If an exception stops the loop partway, the fields matched so far are still
                // assigned below.
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(Ex);
            }

            if (matchedAlgoParams.Count > 0)
                algoItemData.extAlgoInfo = matchedAlgoParams;
        }
    }
}
