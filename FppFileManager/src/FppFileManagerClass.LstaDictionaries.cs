/*
 * Rebuilds lookup dictionaries that group FPPro item records of one reader type, after optionally
 * narrowing the shared FpProDataList to a set of codes. The order types choose the nesting: class
 * then code, class then usage then code, usage then code, or code alone, with each leaf list
 * optionally sorted by abovePoint. A group starts when the key changes from the previous item's
 * key. Its members are then gathered by rescanning the whole list, so list order decides where
 * groups begin. Results are added to the DictBy...LSTA dictionaries, which this method does not
 * clear, and failures are only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorraLor.Core.FPPro;
using System.Text.RegularExpressions;
using FppLogManager;


namespace FppFileManager
{
    public partial class FppFileManagerClass
    {

        //ricostruisce dizionario con algoritmo LSTA
        public void ReloadDictionariesLSTA(ItemDataOrderType firstOrderType, ItemDataOrderType secondOrderType, ItemDataOrderType thirdOrderType, FPReaderType readerType, int indexValue, string LabelList = "")
        {
            // Each Dictionary.Add below throws on a key already present. That key can come from an
            // earlier call, since nothing here clears the dictionaries, or from a run of keys that
            // reappears later in the list. The catch then logs and stops, and the entries added so
            // far stay in place.
            try
            {
                // Holds the class type of the run being grouped; its starting value only serves as
                // the first comparison.
                string currClassType = "ciaosonolaprimaclasse";

                // With an empty label list there is no filtering, and every item of the reader
                // type is grouped.
                if (LabelList != "")
                {
                    // Labels are separated by the vertical tab character (\v in .NET regex). Each
                    // piece must match an item code exactly, including case and surrounding
                    // spaces.
                    var words = System.Text.RegularExpressions.Regex.Split(LabelList, @"\v");
                    var tempValList = FpProDataList.Where(lb => words.Contains(lb.code)).ToList();
                    // ToList made a new list, so clearing the old one does not lose the filtered
                    // items. The filter replaces FpProDataList for later calls, and any other
                    // reference to the old list now sees it empty.
                    FpProDataList.Clear();
                    FpProDataList = tempValList;
                }

                // With any first order type other than the two handled here, only the label filter
                // takes effect.
                if (firstOrderType == ItemDataOrderType.ORDER_CLASS)
                {
                    // The loop visits every item, but work happens only when the class type
                    // differs from the previous item's. Each run of one class therefore builds one
                    // entry.
                    foreach (var itemClass in FpProDataList.Where(ic => ic.readerType == readerType))
                    {
                        if (currClassType != itemClass.classType)
                        {
                            currClassType = itemClass.classType;
                            // With a second order type other than code or usage, runs are detected
                            // but nothing is added.
                            if (secondOrderType == ItemDataOrderType.ORDER_CODE)
                            {
                                Dictionary<string, List<FPProItemData>> tempListCode = new Dictionary<string, List<FPProItemData>>();
                                // Compared with each item's composite key so that a group is built
                                // once per run of equal keys. For example, items keyed K, K, L, K
                                // start groups at the first K, at L and again at the last K.
                                string refCode = string.Empty;
                                foreach (var itemProvis in FpProDataList.Where(ip => ip.readerType == readerType && ip.classType == itemClass.classType))
                                { // itero in base alla seriecode e trattamenti                           
                                    List<FPProItemData> tempList = new List<FPProItemData>();

                                    // The key joins class, series, code, external and internal
                                    // treatment with pipes. For example, class C, series S and
                                    // code 100 give "C|S|100|" followed by the two treatments'
                                    // ToString values.
                                    if (refCode != itemClass.classType + "|" + itemProvis.series + "|" + itemProvis.code + "|" + itemProvis.externalTreatment.ToString() + "|" + itemProvis.internalTreatment.ToString())
                                    {
                                        tempList = new List<FPProItemData>();
                                        refCode = itemClass.classType + "|" + itemProvis.series + "|" + itemProvis.code + "|" + itemProvis.externalTreatment.ToString() + "|" + itemProvis.internalTreatment.ToString();
                                        // Each new key rescans the whole list for this machine and class.
                                        // Group contents therefore include non-adjacent matches,
                                        // and only the start of a group depends on adjacency.
                                        foreach (var itemUse in FpProDataList.Where(i => i.readerType == readerType && i.classType == itemClass.classType && i.series == itemProvis.series && i.code == itemProvis.code && i.internalTreatment == itemProvis.internalTreatment && i.externalTreatment == itemProvis.externalTreatment))
                                        {
                                            tempList.Add(itemUse);
                                        }
                                        //gestione caso ORDER_LEN_CRE
                                        if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                                        {

                                            // OrderBy and OrderByDescending are stable, so items
                                            // with equal abovePoint keep their list order. With
                                            // any other third order type the group keeps
                                            // FpProDataList order.
                                            tempList = tempList.OrderBy(n => n.abovePoint).ToList();
                                        }//gestione caso ORDER_LEN_DEC
                                        else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                                        {

                                            tempList = tempList.OrderByDescending(n => n.abovePoint).ToList();
                                        }
                                        // The leaf key is the same pipe-joined string used to
                                        // detect the run.
                                        tempListCode.Add(refCode, tempList);

                                    }
                                }//2° 

                                // The outer key is the class, as in the class/usage branch.
                                DictByClassCodeLSTA.Add(currClassType, tempListCode);

                            }
                            else if (secondOrderType == ItemDataOrderType.ORDER_UTIL)
                            {
                                // Nesting is class, then usage as a string, then a code key, then
                                // the item list.
                                Dictionary<string, Dictionary<string, List<FPProItemData>>> tempListUse = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();

                                // Starts at -1; a usage group opens whenever an item's usage
                                // differs from the previous item's within this class.
                                int refUsage = -1;

                                foreach (var itemUse in FpProDataList.Where(iu => iu.readerType == readerType && iu.classType == itemClass.classType))
                                {
                                    if (itemUse.usage != refUsage)
                                    {
                                        refUsage = itemUse.usage;
                                        // qui occorre iterare gli itemProviso
                                        Dictionary<string, List<FPProItemData>> tempListCode = new Dictionary<string, List<FPProItemData>>();
                                        string refCode = string.Empty;

                                        // Only items of this class and usage are scanned, so the
                                        // code groups nest inside the usage group.
                                        foreach (var itemProvis in FpProDataList.Where(ip => ip.readerType == readerType && ip.classType == itemClass.classType && ip.usage == itemUse.usage))
                                        {
                                            List<FPProItemData> tempList = new List<FPProItemData>();
                                            // Here the key is a plain concatenation without
                                            // separators and ends with the usage. For example,
                                            // series S, code 100 and usage 2 give "S100", then the
                                            // two treatments, then "2".
                                            if (refCode != itemProvis.series + itemProvis.code + itemProvis.externalTreatment.ToString() + itemProvis.internalTreatment.ToString() + itemProvis.usage.ToString())
                                            {
                                                refCode = itemProvis.series + itemProvis.code + itemProvis.externalTreatment.ToString() + itemProvis.internalTreatment.ToString() + itemProvis.usage.ToString();

                                                foreach (var itemUse2 in FpProDataList.Where(i => i.readerType == readerType && i.classType == itemClass.classType && i.series == itemProvis.series && i.code == itemProvis.code && i.internalTreatment == itemProvis.internalTreatment && i.externalTreatment == itemProvis.externalTreatment && i.usage == itemProvis.usage))
                                                {
                                                    tempList.Add(itemUse2);
                                                }
                                                //gestione caso ORDER_LEN_CRE
                                                if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                                                {

                                                    tempList = tempList.OrderBy(n => n.abovePoint).ToList();
                                                }//gestione caso ORDER_LEN_DEC
                                                else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                                                {

                                                    tempList = tempList.OrderByDescending(n => n.abovePoint).ToList();
                                                }
                                                tempListCode.Add(refCode, tempList);
                                            }
                                        }//2° 
                                        // Usage keys are the integer's ToString, so usage 3 is
                                        // stored under "3".
                                        tempListUse.Add(refUsage.ToString(), tempListCode);

                                    }
                                }
                                // Stored under the class type after all of its usage groups are
                                // built.
                                DictByClassUseLSTA.Add(currClassType, tempListUse);

                            }
                        }
                    }
                }
                else if (firstOrderType == ItemDataOrderType.ORDER_ITEM)
                {
                    // Without a class level, grouping covers all items of the reader type,
                    // whatever their class. With a second order type other than usage or code,
                    // nothing is built.
                    if (secondOrderType == ItemDataOrderType.ORDER_UTIL)
                    {
                        // Kept as a string because it doubles as the key in DictByUseLSTA.
                        string refUsage = string.Empty;

                        foreach (var itemUse in FpProDataList.Where(iu => iu.readerType == readerType))
                        {
                            if (refUsage != itemUse.usage.ToString())
                            {
                                refUsage = itemUse.usage.ToString();
                                Dictionary<string, List<FPProItemData>> tempListCode = new Dictionary<string, List<FPProItemData>>();
                                string refCode = string.Empty;
                                // Items of every class with this usage fall into the same code
                                // groups, since class is not filtered here.
                                foreach (var itemProvis in FpProDataList.Where(ip => ip.readerType == readerType && ip.usage == itemUse.usage))
                                {
                                    List<FPProItemData> tempList = new List<FPProItemData>();
                                    // This is the same separator-free key as in the class/usage
                                    // branch, including the usage.
                                    if (refCode != itemProvis.series + itemProvis.code + itemProvis.externalTreatment.ToString() + itemProvis.internalTreatment.ToString() + itemProvis.usage.ToString())
                                    {
                                        refCode = itemProvis.series + itemProvis.code + itemProvis.externalTreatment.ToString() + itemProvis.internalTreatment.ToString() + itemProvis.usage.ToString();

                                        foreach (var itemUse2 in FpProDataList.Where(i => i.readerType == readerType && i.series == itemProvis.series && i.code == itemProvis.code && i.internalTreatment == itemProvis.internalTreatment && i.externalTreatment == itemProvis.externalTreatment && i.usage == itemProvis.usage))
                                        {
                                            tempList.Add(itemUse2);
                                        }
                                        //gestione caso ORDER_LEN_CRE
                                        if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                                        {

                                            tempList = tempList.OrderBy(n => n.abovePoint).ToList();
                                        }//gestione caso ORDER_LEN_DEC
                                        else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                                        {

                                            tempList = tempList.OrderByDescending(n => n.abovePoint).ToList();
                                        }
                                        tempListCode.Add(refCode, tempList);
                                    }
                                }//2° 
                                // Keyed by the usage string alone, with the code groups beneath
                                // it.
                                DictByUseLSTA.Add(refUsage, tempListCode);

                            }
                        }
                    }
                    else if (secondOrderType == ItemDataOrderType.ORDER_CODE)
                    {
                        // Codes are grouped without class or usage, so items differing only in
                        // those fields share one list.
                        string refCode = string.Empty;

                        foreach (var itemProf in FpProDataList.Where(i => i.readerType == readerType))
                        {
                            List<FPProItemData> tempList = new List<FPProItemData>();
                            // Unlike the usage branches, this key leaves out usage.
                            if (refCode != itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString())
                            {
                                refCode = itemProf.series + itemProf.code + itemProf.externalTreatment.ToString() + itemProf.internalTreatment.ToString();

                                // Rescans the whole reader-type list for each new key. This branch
                                // and the others each cost a full pass per group start.
                                foreach (var itemUse in FpProDataList.Where(i => i.readerType == readerType && i.series == itemProf.series && i.code == itemProf.code && i.internalTreatment == itemProf.internalTreatment && i.externalTreatment == itemProf.externalTreatment))
                                {
                                    tempList.Add(itemUse);
                                }
                                //gestione caso ORDER_LEN_CRE
                                if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                                {

                                    tempList = tempList.OrderBy(n => n.abovePoint).ToList();
                                }//gestione caso ORDER_LEN_DEC
                                else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                                {

                                    tempList = tempList.OrderByDescending(n => n.abovePoint).ToList();
                                }
                                // Each key maps directly to its item list, with no intermediate
                                // level.
                                DictByCodeLSTA.Add(refCode, tempList);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace, and the exception is not
                // rethrown. The caller therefore cannot tell a partial rebuild from a complete
                // one.
                LogManager.WriteLogException("ReloadDictionariesLSTA EXCEPTION - " + ex.Message);
            }
        }

  
    }
}
