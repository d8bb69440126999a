/*
 * Treats two XML elements as equal when their Name attributes match and their ancestor chains
 * match level by level. Equals reads each element's own Name and then calls
 * CheckNodeParentAttributes. That method climbs both parent chains in step, comparing ancestors by
 * Name attribute where both have one and by element name otherwise. GetHashCode uses only the Name
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace DorraLor.FpReport.Config
{
    public class XElementComparer : IEqualityComparer<XElement>
    {
        public bool CheckNodeParentAttributes(XElement nodeX, XElement nodeY)
        {
            string nodeGrpX = String.Empty;
            string nodeGrpY = String.Empty;
            string nodeValX = String.Empty;
            string nodeValY = String.Empty;
            bool result = true;
            // If either element has no parent, the strings stay empty and result stays true, so
            // this level counts as matching.
            if (nodeX.Parent != null && nodeY.Parent != null)
            {
                // With both parents named, their Name values are compared and the climb continues.
                // If only one parent is named, the else branch compares element names instead.
                if (nodeX.Parent.Attribute("Name") != null && nodeY.Parent.Attribute("Name") != null)
                {
                    nodeGrpX = nodeX.Parent.Attribute("Name").Value;
                    nodeGrpY = nodeY.Parent.Attribute("Name").Value;
                    result = CheckNodeParentAttributes(nodeX.Parent, nodeY.Parent);
                }
                else
                {
                    // Only X's grandparent is tested here; a missing grandparent on Y is caught by
                    // the parent check at the start of the recursive call.
                    if (nodeX.Parent.Parent != null)
                        result = CheckNodeParentAttributes(nodeX.Parent, nodeY.Parent);
                    nodeValX = nodeX.Parent.Name.ToString();
                    nodeValY = nodeY.Parent.Name.ToString();
                }
            }
            // At each level only one pair of strings is filled, either the Name values or the
            // element names, so the other pair compares empty to empty.
            if (nodeGrpX == nodeGrpY && result && nodeValX == nodeValY)
                return true;
            else
                return false;
        }

        public bool Equals(XElement x, XElement y)
        {
            string nodeNameX = string.Empty;
            string nodeNameY = string.Empty;
            bool isNotEqualResult = true;
            // A missing Name attribute on either element makes Attribute return null and .Value
            // throw, and the catch turns that into false.
            try
            {
                nodeNameX = x.Attribute("Name").Value;
                nodeNameY = y.Attribute("Name").Value;
                isNotEqualResult = CheckNodeParentAttributes(x, y);
            }
            catch (Exception)
            {
                return false;
            }

            if (nodeNameX == nodeNameY && isNotEqualResult)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The hash comes from the element's Name attribute, which equality also requires to
        /// match, so elements that are equal always share the same hash.
        /// </summary>
        public int GetHashCode(XElement x)
        {
            return x.Attribute("Name") != null ? x.Attribute("Name").Value.GetHashCode() : 0;
        }
    }
}
