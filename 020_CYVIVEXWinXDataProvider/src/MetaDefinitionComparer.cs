/*
 * Compares metadata definitions, their properties and selective lists field by field, recursing
 * from definition lists down to each property's selective list, which decides its own equality
 * through CompareTo. Two nulls count as equal, and a null against a non-null does not. The list
 * overloads require equal counts and match entries by UID rather than by position, and Guid lists
 * are compared as same-sized sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX.DataProvider
{
  internal static class MetaDefinitionComparer
  {
    /// <summary>
    /// Each compare entry is looked up in the source list by UID, and an entry with no match leaves
    /// thisOK false and fails the whole comparison; for example, source [A,B] and compare [B,A] are
    /// equal when the matched pairs are equal.
    /// </summary>
    public static bool AreEqual(IList<IMetaDefinition> metaDefsSource, IList<IMetaDefinition> metaDefsCompare)
    {
      if (metaDefsSource == null)
        return metaDefsCompare == null;
      if (metaDefsCompare == null)
        return false;
      if (metaDefsSource.Count != metaDefsCompare.Count)
        return false;
      foreach (var md0 in metaDefsCompare)
      {
        var thisOK = false;
        foreach (var md1 in metaDefsSource)
          if (md1.UID == md0.UID)
            thisOK = AreEqual(md1, md0);
        if (!thisOK)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Uses the same UID matching as the definition list overload, applied here to properties.
    /// </summary>
    public static bool AreEqual(IList<IMetaProperty> metaPropsSource, IList<IMetaProperty> metaPropsCompare)
    {
      if (metaPropsSource == null)
        return metaPropsCompare == null;
      if (metaPropsCompare == null)
        return false;
      if (metaPropsSource.Count != metaPropsCompare.Count)
        return false;
      foreach (var mp0 in metaPropsCompare)
      {
        var thisOK = false;
        foreach (var mp1 in metaPropsSource)
          if (mp1.UID == mp0.UID)
            thisOK = AreEqual(mp1, mp0);
        if (!thisOK)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Checks classifications, child definition ids, display string, DeleteInfo and then the
    /// property lists, returning false at the first mismatch.
    /// </summary>
    public static bool AreEqual(IMetaDefinition metaDefSource, IMetaDefinition metaDefCompare)
    {
      if (metaDefSource == null)
        return metaDefCompare == null;
      if (metaDefCompare == null)
        return false;
      if (!CompareGuidLists(metaDefSource.Classifications, metaDefCompare.Classifications))
        return false;
      if (!CompareGuidLists(metaDefSource.ChildMetaDefinitions, metaDefCompare.ChildMetaDefinitions))
        return false;
      if (!CompareString(metaDefSource.DisplayString, metaDefCompare.DisplayString))
        return false;
      if (metaDefSource.DeleteInfo != metaDefCompare.DeleteInfo)
        return false;
      if (!AreEqual(metaDefSource.MetaProperties, metaDefCompare.MetaProperties))
        return false;
      return true;
    }

    /// <summary>
    /// Asymmetric: only a non-empty s0 constrains s1, so ("", "x") and (null, "x") return true
    /// while ("x", null) returns false.
    /// </summary>
    public static bool CompareString(string s0, string s1)
    {
      if (!string.IsNullOrEmpty(s0))
      {
        if (string.IsNullOrEmpty(s1))
          return false;
        if (s0 != s1)
          return false;
      }
      return true;
    }

    /// <summary>
    /// this implementation assumes that no guid is contained twice inside a list
    /// </summary>
    public static bool CompareGuidLists(IEnumerable<Guid> ids0, IEnumerable<Guid> ids1)
    {
      if (ids0 == null)
        return ids1 == null;
      if (ids1 == null)
        return false;
      if (ids0.Count() != ids1.Count())
        return false;
      foreach (var id0 in ids0)
        if (!ids1.Contains(id0))
          return false;
      return true;
    }

    /// <summary>
    /// Compares the scalar fields first, then the classifications and finally the selective list,
    /// returning false on any difference.
    /// </summary>
    public static bool AreEqual(IMetaProperty metaPropSource, IMetaProperty metaPropCompare)
    {
      if (metaPropSource == null)
        return metaPropCompare == null;
      if (metaPropCompare == null)
        return false;
      if (metaPropSource.PropertyType != metaPropCompare.PropertyType)
        return false;
      if (!CompareString(metaPropSource.FormatString, metaPropCompare.FormatString))
        return false;
      if (!CompareString(metaPropSource.Name, metaPropCompare.Name))
        return false;
      if (!CompareString(metaPropSource.Description, metaPropCompare.Description))
        return false;
      if (!CompareString(metaPropSource.Unit, metaPropCompare.Unit))
        return false;
      if (!CompareString(metaPropSource.FormatString, metaPropCompare.FormatString))
        return false;
      if (metaPropSource.OrderID != metaPropCompare.OrderID)
        return false;
      if (metaPropSource.Priority != metaPropCompare.Priority)
        return false;
      if (metaPropSource.Lockstatus != metaPropCompare.Lockstatus)
        return false;
      if (metaPropSource.IndexCount != metaPropCompare.IndexCount)
        return false;
      if (metaPropSource.NeedsValidation != metaPropCompare.NeedsValidation)
        return false;
      if (metaPropSource.Visibility != metaPropCompare.Visibility)
        return false;

      if (!CompareGuidLists(metaPropSource.Classifications, metaPropCompare.Classifications))
        return false;
      if (!AreEqual(metaPropSource.SelectiveList, metaPropCompare.SelectiveList))
        return false;
      return true;
    }

    public static bool AreEqual(ISelectiveList selListSource, ISelectiveList selListCompare)
    {
      if (selListSource == null)
        return selListCompare == null;
      if (selListCompare == null)
        return false;
      // After the null checks, equality is decided by ISelectiveList.CompareTo, whose result is
      // used directly as a bool.
      return selListSource.CompareTo(selListCompare);
    }
  }
}
