/*
 * Sorts the piece-item list of one of two list holders in place, picks the holder from the reader
 * type, and then rebuilds the lookup structures that depend on that order. The first, second and
 * third order types each choose part of a chain of LINQ sort keys. The method replaces the stored
 * list with the sorted copy, calls ReloadItems, empties four dictionaries, and repopulates them
 * through ReloadDictionariesLSTA with the same arguments. Any exception is logged and not
 * rethrown, so callers see no failure.
 */
using System;
using System.Linq;
using DorraLor.Core.FPPro;

namespace FppFileManager
{
    public partial class FppFileManagerClass
    {
        /// <summary>
        /// indexValue selects which entry of each item's Values is the final sort key, so it must
        /// be a valid index for every item in the chosen list. LabelList is only passed on to
        /// ReloadDictionariesLSTA.
        /// </summary>
        public void OrderLSTAPieceItems(ItemDataOrderType firstOrderType, ItemDataOrderType secondOrderType, ItemDataOrderType thirdOrderType, int indexValue, FPReaderType readerType, string LabelList = "")
        {
            // ToList runs the whole sort before the assignment. If a key throws, for example when
            // Values[indexValue] is out of range, the stored list keeps its old order, and
            // ReloadItems and the dictionary rebuild are skipped.
            try
            {
                // With ORDER_ITEM no class key is used. With any first order type other than
                // ORDER_ITEM or ORDER_CLASS, or with an unmatched second or third type, no list is
                // sorted, but the reload and rebuild below still run.
                if (firstOrderType == ItemDataOrderType.ORDER_ITEM)
                {
                    // ORDER_UTIL puts usage ahead of the shared chain of series, code, external
                    // treatment text, internal treatment text and then the chosen Values entry.
                    if (secondOrderType == ItemDataOrderType.ORDER_UTIL)
                    {
                        // ORDER_LEN_CRE and ORDER_LEN_DEC differ only in the direction of the last
                        // key. For two items that match on every earlier key, with
                        // Values[indexValue] of 1200 and 800, ascending puts 800 first and
                        // descending puts 1200 first.
                        if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                        {
                            // FPPRO200 sorts _fppLST and FPPROR sorts _fppLSA. Any other reader
                            // type leaves both lists unchanged.
                            if (readerType == FPReaderType.FPPRO200)
                                _fppLST.LSTADataList = _fppLST.LSTADataList.OrderBy(x => x.usage).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenBy(x => x.Values[indexValue]).ToList();
                            else if (readerType == FPReaderType.FPPROR)
                                _fppLSA.LSTADataList = _fppLSA.LSTADataList.OrderBy(x => x.usage).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenBy(x => x.Values[indexValue]).ToList();
                        }
                        else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                        {
                            if (readerType == FPReaderType.FPPRO200)
                                _fppLST.LSTADataList = _fppLST.LSTADataList.OrderBy(x => x.usage).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenByDescending(x => x.Values[indexValue]).ToList();
                            else if (readerType == FPReaderType.FPPROR)
                                _fppLSA.LSTADataList = _fppLSA.LSTADataList.OrderBy(x => x.usage).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenByDescending(x => x.Values[indexValue]).ToList();
                        }
                    }
                    else if (secondOrderType == ItemDataOrderType.ORDER_CODE)
                    {
                        // ORDER_CODE is the same chain as ORDER_UTIL without usage, so it starts
                        // at series.
                        if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                        {
                            if (readerType == FPReaderType.FPPRO200)
                                _fppLST.LSTADataList = _fppLST.LSTADataList.OrderBy<FPProItemData, String>(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenBy(x => x.Values[indexValue]).ToList();
                            else if (readerType == FPReaderType.FPPROR)
                                _fppLSA.LSTADataList = _fppLSA.LSTADataList.OrderBy<FPProItemData, String>(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenBy(x => x.Values[indexValue]).ToList();
                        }
                        else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                        {
                            if (readerType == FPReaderType.FPPRO200)
                                _fppLST.LSTADataList = _fppLST.LSTADataList.OrderBy<FPProItemData, String>(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenByDescending(x => x.Values[indexValue]).ToList();
                            else if (readerType == FPReaderType.FPPROR)
                                _fppLSA.LSTADataList = _fppLSA.LSTADataList.OrderBy<FPProItemData, String>(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenByDescending(x => x.Values[indexValue]).ToList();
                        }
                    }
                }
                else if (firstOrderType == ItemDataOrderType.ORDER_CLASS)
                {
                    // Under ORDER_CLASS, classType comes first. With ORDER_UTIL, ElementType
                    // follows it, and usage is not a key here.
                    if (secondOrderType == ItemDataOrderType.ORDER_UTIL)
                    {
                        if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                        {
                            if (readerType == FPReaderType.FPPRO200)
                                _fppLST.LSTADataList = _fppLST.LSTADataList.OrderBy<FPProItemData, String>(x => x.classType).ThenBy(x => x.ElementType).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenBy(x => x.Values[indexValue]).ToList();
                            // The reader types are mutually exclusive, so a plain if here behaves
                            // the same as the else if used in the other branches.
                            if (readerType == FPReaderType.FPPROR)
                                _fppLSA.LSTADataList = _fppLSA.LSTADataList.OrderBy<FPProItemData, String>(x => x.classType).ThenBy(x => x.ElementType).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenBy(x => x.Values[indexValue]).ToList();
                        }
                        else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                        {
                            if (readerType == FPReaderType.FPPRO200)
                                _fppLST.LSTADataList = _fppLST.LSTADataList.OrderBy<FPProItemData, String>(x => x.classType).ThenBy(x => x.ElementType).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenByDescending(x => x.Values[indexValue]).ToList();
                            if (readerType == FPReaderType.FPPROR)
                                _fppLSA.LSTADataList = _fppLSA.LSTADataList.OrderBy<FPProItemData, String>(x => x.classType).ThenBy(x => x.ElementType).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenByDescending(x => x.Values[indexValue]).ToList();
                        }
                    }
                    else if (secondOrderType == ItemDataOrderType.ORDER_CODE)
                    {
                        // Same as the class and utility ordering but without ElementType:
                        // classType, then series and the rest of the shared chain.
                        if (thirdOrderType == ItemDataOrderType.ORDER_LEN_CRE)
                        {
                            if (readerType == FPReaderType.FPPRO200)
                                _fppLST.LSTADataList = _fppLST.LSTADataList.OrderBy<FPProItemData, String>(x => x.classType).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenBy(x => x.Values[indexValue]).ToList();
                            else if (readerType == FPReaderType.FPPROR)
                                _fppLSA.LSTADataList = _fppLSA.LSTADataList.OrderBy<FPProItemData, String>(x => x.classType).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenBy(x => x.Values[indexValue]).ToList();
                        }
                        else if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                        {
                            if (readerType == FPReaderType.FPPRO200)
                                _fppLST.LSTADataList = _fppLST.LSTADataList.OrderBy<FPProItemData, String>(x => x.classType).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenByDescending(x => x.Values[indexValue]).ToList();
                            if (readerType == FPReaderType.FPPROR)
                                _fppLSA.LSTADataList = _fppLSA.LSTADataList.OrderBy<FPProItemData, String>(x => x.classType).ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString()).ThenByDescending(x => x.Values[indexValue]).ToList();
                        }
                    }
                }
                // ReloadItems runs after the list has been replaced, so it sees the new order.
                ReloadItems();

                // The four dictionaries are emptied so that the rebuild below does not mix old
                // entries with new ones.
                DictByClassCodeLSTA.Clear();
                DictByClassUseLSTA.Clear();
                DictByCodeLSTA.Clear();
                DictByUseLSTA.Clear();

                // ReloadDictionariesLSTA gets the same order types, reader type and index used for
                // sorting, so the rebuilt dictionaries can follow the same choices.
                ReloadDictionariesLSTA(firstOrderType, secondOrderType, thirdOrderType, readerType, indexValue, LabelList);
            }
            catch (Exception ex)
            {
                // Only the message is logged. The exception is swallowed, so the method returns
                // normally even when sorting or rebuilding failed partway.
                FppLogManager.LogManager.WriteLogException("OrderLSTAPieceItems EXCEPTION - " + ex.Message);
            }
        }
    }
}
