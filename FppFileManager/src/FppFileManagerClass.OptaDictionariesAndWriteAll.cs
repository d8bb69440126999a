/*
 * Builds nested lookup dictionaries of profile and bar records from the shared FpProDataList, and
 * writes a job's output files on a worker thread. ReloadDictionariesOPTA filters the list by
 * reader type and index value. Depending on the first and second order types, it fills one of
 * DictByClassCodeOPTA, DictByClassUseOPTA, DictByUseOPTA or DictByCodeOPTA, and the third order
 * type can sort each bar list by a data field. A new group is detected only when its key differs
 * from the previous record's key, so the grouping relies on FpProDataList already being ordered by
 * those keys. WriteAllItems starts a background thread that calls the OPT/OPA, LST/LSA and FIT
 * writers as the Save flags select.
 */
using DorraLor.Core.FPPro;
using FppLogManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace FppFileManager
{
    //////////////////////////////////  FILE MANAGER CLASS  //////////////////////////////////
    public partial class FppFileManagerClass
    {
        /// <summary>
        /// Adds entries to the existing dictionaries rather than replacing them, so a key left from
        /// an earlier call makes Dictionary.Add throw. Class records are filtered by readerType
        /// only, while profile and bar records must also match indexValue. Order types other than
        /// the handled combinations build nothing.
        /// </summary>
        public void ReloadDictionariesOPTA(ItemDataOrderType firstOrderType, ItemDataOrderType secondOrderType, ItemDataOrderType thirdOrderType, DorraLor.Core.FPPro.FPReaderType readerType, int indexValue)
        {
            // One try covers every branch, so any exception stops the build at that point and
            // leaves the dictionary being filled partly populated.
            try
            {
                // OPT/LST files with "shape" search
                if (firstOrderType == ItemDataOrderType.ORDER_CLASS)
                {
                    // Starting value for change detection, so the first class record counts as a
                    // new class.
                    string lastClassType = "ciaosonolaprimaclasse";
                    foreach (var itemClass in FpProDataList.Where(o => o.readerType == readerType && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_CLASS))
                    {
                        // Only adjacent repeats are skipped. If a classType comes back after a
                        // different one, this block runs again and the final Add for that class
                        // throws on the existing key.
                        if (lastClassType != itemClass.classType)
                        {
                            lastClassType = itemClass.classType;
                            if (secondOrderType == ItemDataOrderType.ORDER_CODE)
                            {
                                // Key is
                                // classType+series+code+externalTreatment+internalTreatment; the
                                // value maps BarId text to the bar records of that bar's shape.
                                Dictionary<string, Dictionary<string, List<FPProItemData>>> classCodeDictionary = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();
                                string tempStringCode = string.Empty;
                                foreach (var itemProf in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_PROFILE && o.classType == itemClass.classType))
                                {
                                    // Same adjacent-change test on the concatenated key, so
                                    // consecutive profiles with equal keys produce one entry.
                                    if (tempStringCode != itemClass.classType + itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString())
                                    {
                                        Dictionary<string, List<FPProItemData>> codeBarDictionary = new Dictionary<string, List<FPProItemData>>();
                                        tempStringCode = itemClass.classType + itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString();
                                        int barCheck = -1;
                                        // Consecutive bars with the same BarId are collapsed by
                                        // barCheck, which starts at -1 so the first bar is always
                                        // taken.
                                        foreach (var itemBar in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.classType == itemClass.classType && o.series == itemProf.series && o.code == itemProf.code && o.externalTreatment == itemProf.externalTreatment && o.internalTreatment == itemProf.internalTreatment))
                                        {
                                            // A list is created for every bar visited but stored
                                            // only when the BarId changes.
                                            List<FPProItemData> itemList = new List<FPProItemData>();
                                            if (barCheck != itemBar.BarId)
                                            {
                                                barCheck = itemBar.BarId;
                                                // Records are gathered by shapeId, not BarId, so
                                                // every bar sharing this shape and profile keys
                                                // lands in the list whatever its own BarId.
                                                foreach (FPProItemData item in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.classType == itemClass.classType && o.series == itemBar.series && o.code == itemBar.code && o.externalTreatment == itemBar.externalTreatment && o.internalTreatment == itemBar.internalTreatment && o.shapeId == itemBar.shapeId))
                                                {
                                                    itemList.Add(item);
                                                }
                                                //ORDER LIST INSIDE
                                                if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                                                {
                                                    // ORDER_LEN_CRE sorts ascending by data2 in this
                                                    // branch and in the item usage branch, while the
                                                    // class usage and item code branches use data1. Any
                                                    // other third order keeps FpProDataList order.
                                                    itemList = itemList.OrderBy(o => o.data2).ToList();
                                                }
                                                else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                                                {
                                                    itemList = itemList.OrderByDescending(o => o.data2).ToList();
                                                }
                                                // BarId text is the key. A BarId that reappears
                                                // after a different one under the same profile key
                                                // makes Add throw.
                                                codeBarDictionary.Add(barCheck.ToString(), itemList);
                                            }
                                        }
                                        classCodeDictionary.Add(tempStringCode, codeBarDictionary);
                                    }
                                }
                                // Every class gets an entry here, even when no profile matches and
                                // the inner dictionary stays empty.
                                DictByClassCodeOPTA.Add(lastClassType, classCodeDictionary);
                            }
                            else if (secondOrderType == ItemDataOrderType.ORDER_UTIL)
                            {
                                // Layout is usage text, then
                                // series+code+externalTreatment+internalTreatment+usage, then
                                // BarId text, then bar records.
                                Dictionary<string, Dictionary<string, Dictionary<string, List<FPProItemData>>>> classUseDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, List<FPProItemData>>>>();
                                // -1 is the starting value, so the first profile's usage always
                                // opens a group.
                                int tempIntUse = -1;
                                foreach (var itemUse in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_PROFILE && o.classType == itemClass.classType))
                                {
                                    // Adjacent-change test on usage. A usage that reappears later
                                    // makes the Add into classUseDictionary throw.
                                    if (itemUse.usage != tempIntUse)
                                    {
                                        tempIntUse = itemUse.usage;
                                        Dictionary<string, Dictionary<string, List<FPProItemData>>> useCodeDictionary = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();
                                        string tempStringCode = string.Empty;
                                        foreach (var itemProf in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_PROFILE && o.classType == itemClass.classType && o.usage == itemUse.usage))
                                        {
                                            // Created for every profile, but only added when the
                                            // key changes. Repeats of the same key discard it.
                                            Dictionary<string, List<FPProItemData>> codeBarDictionary = new Dictionary<string, List<FPProItemData>>();
                                            if (tempStringCode != itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString() + itemProf.usage.ToString())
                                            {
                                                int barCheck = -1;
                                                tempStringCode = itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString() + itemProf.usage.ToString();
                                                // Unlike the class code branch, the bars here must
                                                // also match the profile's usage.
                                                foreach (var itemBar in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.classType == itemClass.classType && o.series == itemProf.series && o.code == itemProf.code && o.externalTreatment == itemProf.externalTreatment && o.internalTreatment == itemProf.internalTreatment && o.usage == itemProf.usage))
                                                {
                                                    List<FPProItemData> itemList = new List<FPProItemData>();
                                                    if (barCheck != itemBar.BarId)
                                                    {
                                                        barCheck = itemBar.BarId;
                                                        // This inner gathering does not filter on usage, so
                                                        // the list can include same-shape bars of other
                                                        // usages.
                                                        foreach (FPProItemData item in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.classType == itemClass.classType && o.series == itemBar.series && o.code == itemBar.code && o.externalTreatment == itemBar.externalTreatment && o.internalTreatment == itemBar.internalTreatment && o.shapeId == itemBar.shapeId))
                                                        {
                                                            itemList.Add(item);
                                                        }
                                                        //ORDER LIST INSIDE
                                                        if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                                                        {
                                                            // This branch sorts by data1, not data2.
                                                            itemList = itemList.OrderBy(o => o.data1).ToList();
                                                        }
                                                        else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                                                        {
                                                            itemList = itemList.OrderByDescending(o => o.data1).ToList();
                                                        }
                                                        codeBarDictionary.Add(barCheck.ToString(), itemList);
                                                    }
                                                }
                                                useCodeDictionary.Add(tempStringCode, codeBarDictionary);
                                            }
                                        }
                                        // Usage is stored as text, for example usage 2 becomes key
                                        // "2".
                                        classUseDictionary.Add(tempIntUse.ToString(), useCodeDictionary);
                                    }
                                }
                                DictByClassUseOPTA.Add(lastClassType, classUseDictionary);
                            }
                        }
                    }
                }

                // ITEM files
                else if (firstOrderType == ItemDataOrderType.ORDER_NONE || firstOrderType == ItemDataOrderType.ORDER_ITEM)
                {
                    // Item files ignore classType, so profiles from all classes with equal series,
                    // code and treatments share one key.
                    if (secondOrderType == ItemDataOrderType.ORDER_UTIL)
                    {
                        string tempStringCode = string.Empty;
                        foreach (var itemProf in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_PROFILE))
                        {
                            if (tempStringCode != itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString())
                            {
                                tempStringCode = itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString();
                                // Layout is series+code+externalTreatment+internalTreatment, then
                                // BarId text, then usage text, then bar records.
                                Dictionary<string, Dictionary<string, List<FPProItemData>>> useCodeDictionary = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();
                                int barCheck = -1;
                                foreach (var itemBar in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.series == itemProf.series && o.code == itemProf.code && o.externalTreatment == itemProf.externalTreatment && o.internalTreatment == itemProf.internalTreatment))
                                {
                                    if (barCheck != itemBar.BarId)
                                    {
                                        Dictionary<string, List<FPProItemData>> codeBarDictionary = new Dictionary<string, List<FPProItemData>>();
                                        barCheck = itemBar.BarId;
                                        // setId text is tracked here so each set under a bar is
                                        // processed once, even when its records are not adjacent
                                        // in the list.
                                        HashSet<string> setsDone = new HashSet<string>();
                                        foreach (var itemSet in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.series == itemBar.series && o.code == itemBar.code && o.externalTreatment == itemBar.externalTreatment && o.internalTreatment == itemBar.internalTreatment && o.shapeId == itemBar.shapeId))
                                        {
                                            if (!setsDone.Add(Convert.ToString(itemSet.setId)))
                                            {
                                                continue;
                                            }
                                            string lastUsage = string.Empty;
                                            List<FPProItemData> itemBarList = new List<FPProItemData>();
                                            // Only the first record of each run of equal usage is
                                            // kept. For example, usages 3, 3, 5, 3 keep the first,
                                            // third and fourth records, and lastUsage ends as "3".
                                            foreach (var itemBar2 in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.series == itemBar.series && o.code == itemBar.code && o.externalTreatment == itemBar.externalTreatment && o.internalTreatment == itemBar.internalTreatment && o.shapeId == itemBar.shapeId && o.setId == itemSet.setId))
                                            {
                                                if (lastUsage != itemBar2.usage.ToString())
                                                {
                                                    lastUsage = itemBar2.usage.ToString();
                                                    itemBarList.Add(itemBar2);
                                                }
                                            }
                                            // The sort happens after the usage filter, so it
                                            // reorders the kept records only.
                                            if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                                            {
                                                itemBarList = itemBarList.OrderBy(o => o.data2).ToList();
                                            }
                                            else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                                            {
                                                itemBarList = itemBarList.OrderByDescending(o => o.data2).ToList();
                                            }
                                            // An empty set is skipped; lastUsage would still be
                                            // the empty string then.
                                            if (itemBarList.Count > 0)
                                            {
                                                // The key is the usage of the last kept record ("3"
                                                // in the example above). Two sets under one bar that
                                                // end on the same usage make Add throw.
                                                codeBarDictionary.Add(lastUsage, itemBarList);
                                            }
                                        }
                                        // Stored even if every set was empty, giving an empty
                                        // inner dictionary.
                                        useCodeDictionary.Add(barCheck.ToString(), codeBarDictionary);
                                    }
                                }
                                // Because classType is not part of this key, a profile key that
                                // comes back after another one makes Add throw.
                                DictByUseOPTA.Add(tempStringCode, useCodeDictionary);
                            }
                        }
                    }
                    else if (secondOrderType == ItemDataOrderType.ORDER_CODE)
                    {
                        // Same grouping as the class code branch, without classType in either the
                        // filter or the key.
                        string tempStringCode = string.Empty;
                        foreach (var itemProf in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_PROFILE))
                        {
                            if (tempStringCode != itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString())
                            {
                                tempStringCode = itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString();
                                Dictionary<string, List<FPProItemData>> codeBarDictionary = new Dictionary<string, List<FPProItemData>>();
                                int barCheck = -1;
                                foreach (var itemBar in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.series == itemProf.series && o.code == itemProf.code && o.externalTreatment == itemProf.externalTreatment && o.internalTreatment == itemProf.internalTreatment))
                                {
                                    // A list is created per bar visited, but it is kept only when
                                    // the BarId differs from the previous bar's.
                                    List<FPProItemData> itemList = new List<FPProItemData>();
                                    if (barCheck != itemBar.BarId)
                                    {
                                        barCheck = itemBar.BarId;
                                        foreach (FPProItemData item in FpProDataList.Where(o => o.readerType == readerType && o.indexValue == indexValue && o.itemType == DorraLor.Core.FPPro.FPItemType.ITEMTYPE_BAR && o.series == itemBar.series && o.code == itemBar.code && o.externalTreatment == itemBar.externalTreatment && o.internalTreatment == itemBar.internalTreatment && o.shapeId == itemBar.shapeId))
                                        {
                                            itemList.Add(item);
                                        }
                                        //ORDER LIST INSIDE
                                        if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                                        {
                                            // Sorted by data1 here, whereas the class code branch
                                            // sorts by data2.
                                            itemList = itemList.OrderBy(o => o.data1).ToList();
                                        }
                                        else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                                        {
                                            itemList = itemList.OrderByDescending(o => o.data1).ToList();
                                        }
                                        codeBarDictionary.Add(barCheck.ToString(), itemList);
                                    }
                                }
                                // Each entry maps BarId text to the shape's bar records under the
                                // series+code+treatment key.
                                DictByCodeOPTA.Add(tempStringCode, codeBarDictionary);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace.
                LogManager.WriteLogException("ReloadDictionariesOPTA EXCEPTION - " + ex.Message);
            }
        }

        /// <summary>
        /// Returns as soon as the thread starts, without signalling when writing ends. Callers must
        /// not assume the files exist on return.
        /// </summary>
        public void WriteAllItems()
        {
            // A background thread does not keep the process alive, so a write still running at
            // process exit is cut off.
            Thread tempThread = new Thread(_WriteAllItems)
            {
                IsBackground = true
            };
            // The apartment state can only be set before Start, so this call has to come first.
            tempThread.SetApartmentState(ApartmentState.STA);
            tempThread.Start();
        }

        /// <summary>
        /// Writes each selected pair in a fixed order: OPT then OPA, LST then LSA, then FIT.
        /// </summary>
        private void _WriteAllItems()
        {
            try
            {
                // The writers run one after another inside one try, so an exception in one write
                // skips all the writes after it.
                if (SaveOPTA)
                {
                    // The file sits in a folder named after the job. For example, _jobPath C:\Jobs
                    // and _jobName J1 give C:\Jobs\J1\J1.OPT.
                    string optFile = Path.Combine(_jobPath, _jobName, _jobName + ".OPT");
                    WriteOPTItems(optFile);
                    string opaFile = Path.Combine(_jobPath, _jobName, _jobName + ".OPA");
                    WriteOPAItems(opaFile);
                }
                if (SaveLSTA)
                {
                    string lstFile = Path.Combine(_jobPath, _jobName, _jobName + ".LST");
                    WriteLSTItems(lstFile);
                    string lsaFile = Path.Combine(_jobPath, _jobName, _jobName + ".LSA");
                    WriteLSAItems(lsaFile);
                }
                if (SaveFIT)
                {
                    string fitFile = Path.Combine(_jobPath, _jobName, _jobName + ".FIT");
                    WriteFITItems(fitFile);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("WriteItems EXCEPTION - " + ex.Message);
                // The exception is only logged here, since nothing on the worker thread would
                // catch it and an unhandled exception on a thread ends the process.
            }
        }
    }
}
