/*
 * Declares the appeal record stAppeal and the meeting record stAttMaster with its three detail
 * record types, all built from small field-wrapper structs. Each wrapper holds a vValue and a
 * vOldValue beside vDatatype, vName, vRange, isRequired and isOn, and the two value fields share a
 * type in every wrapper here except stAssToName. Composite records hold their wrappers by value,
 * so assigning a record copies every wrapper in it. The List fields of stAttMaster are references
 * and are shared between copies. Several appeal wrappers are reused as fields of stAttDet2, so
 * changing one of those structs changes both records.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using Core;

namespace BeldeRix
{
  /// <summary>
  /// Every member is a value type, so a default stAppeal has zero ids and flags, null strings and
  /// DateTime.MinValue dates until filled in. An stAppeal read out of a List or array is a copy, so
  /// after changing a field it must be written back to the collection.
  /// </summary>
  public struct stAppeal
    {
        public stAPPId APPId;
        public stAPPReason APPReason;
        public stAPPReceivedDt APPReceivedDt;
        public stAPPLetAcknowledgedDt APPLetAcknowledgedDt;
        public stAPPDt APPDt;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
        public stAPPStatus Status;
        public stAPPFollowDt APPFDt;
        public stAPPInterviewer APPInterviewer;
        public stAPPCmpWitness APPCmpWitness;
        public stAPPEmpWitness APPEmpWitness;
        public stAPPOutcome APPOutcome;
        public stAPPOutComeLetsent APPOutComeLetsent;
        /// <summary>
        /// APPAssignedToname holds a string and APPAssignedTo an int. Nothing here keeps the two in
        /// step, so code that sets one must set the other itself.
        /// </summary>
        public stAssToName APPAssignedToname;
        public stAPPAssignTo APPAssignedTo;
        public stAPPDoc APPDoc;
   }

  /// <summary>
  /// vValue and vOldValue both default to 0, so these fields alone cannot tell a zero id from one
  /// that was never set.
  /// </summary>
  public struct stAPPId
  {        
      public int vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public int vOldValue;
  }

  public struct stAPPReason
  {        
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  /// <summary>
  /// An unassigned DateTime reads as DateTime.MinValue, not null, so a test for "no date entered"
  /// must compare against that value. The same holds for every other DateTime wrapper in this file.
  /// </summary>
  public struct stAPPReceivedDt
  {        
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }
  public struct stAPPLetAcknowledgedDt
  {        
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }
  public struct stAPPDt
  {        
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }
 
  /// <summary>
  /// Status is held as an int, unlike the string-valued reason and outcome wrappers, so it is
  /// compared and stored as a number.
  /// </summary>
  public struct stAPPStatus
  {        
      public int vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public int vOldValue;
  }
  public struct stAPPFollowDt
  {        
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }

  public struct stAPPInterviewer
  {        
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  public struct stAPPCmpWitness
  {        
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  public struct stAPPComments
  {
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  public struct stAPPEmpWitness
  {        
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }
  /// <summary>
  /// APPOutcome in stAppeal is string-valued, while the outcome in stAttDet3 uses the int-valued
  /// stAttAppealOutcome, so the two cannot be copied into each other directly.
  /// </summary>
  public struct stAPPOutcome
  {        
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  public struct stAPPOutComeLetsent
  {
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }

  /// <summary>
  /// This has the same layout as stAttAppealRecDate but is a distinct type, so values move between
  /// the two only field by field.
  /// </summary>
  public struct stAppealRecDate
  {
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }

  /// <summary>
  /// This is also the type of stAttDet2.AppLocation, so a change here changes that detail record
  /// too.
  /// </summary>
  public struct stAppealLocation
  {        
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  /// <summary>
  /// vOldValue is an int here while vValue is a string, and the value pair is not declared next to
  /// each other as in the other wrappers. A previous value must therefore be kept as a number, and
  /// it cannot be compared to vValue without a conversion.
  /// </summary>
  public struct stAssToName
  {
      public string vValue;
      public int vOldValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
  }

  public struct stAPPAssignTo
  {
      public int vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public int vOldValue;
  }

  public struct stAPPDoc
  {
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }
  
  /// <summary>
  /// A meeting record that owns three detail lists. Its scalar fields are wrappers copied by value,
  /// but its lists are shared references.
  /// </summary>
  public struct stAttMaster
  {
      public stAMId AMId;
      public stAttLiveWarn AttLiveWarning;
      public stAttMetDate InvestMetDate;
      public stAttMetTime InvestMetTime;
      public stAttLocOfMet LocationOfMet;
      public stAttNameOfInterviewer NameOfIntr;
      public stAttEmpWitness EmpWitness;
      public stAttCompWitness CompWitness;
      public stCreatedBy CreatedBy;
      public stCreatedOn CreatedOn;

      /// <summary>
      /// The three lists are null in a default stAttMaster, so each needs a new List before
      /// anything is added. A copied master shares the same list objects, so a detail added through
      /// the copy also appears in the original.
      /// </summary>
      public List<stAttDet1> AttDet1;
      public List<stAttDet2> AttDet2;
      public List<stAttDet3> AttDet3;
  }

  /// <summary>
  /// Like the other two detail structs, this holds its own stADId and an stAMId of the same type as
  /// stAttMaster.AMId.
  /// </summary>
  public struct stAttDet1
  {
      public stADId ADId;
      public stAMId AMId;
      /// <summary>
      /// The outcome here is an int-valued wrapper, not a string.
      /// </summary>
      public stAttMeetingOutcome AttMeetingOutcome;
      public stCreatedBy CreatedBy;
      public stCreatedOn CreatedOn;
  }

  /// <summary>
  /// AppInterViwer, AppCompWitness, AppEmpWitness and AppLocation reuse the appeal wrapper types,
  /// so they carry the same string vValue and vOldValue fields as the matching stAppeal members.
  /// </summary>
  public struct stAttDet2
  {
      public stADId ADId;
      public stAMId AMId;
      public stAttAppealRecDate AppRecDate;
      /// <summary>
      /// The meeting date is a DateTime but the meeting time in AppMetTime is a string, so
      /// combining them into one moment requires parsing the time text.
      /// </summary>
      public stAttAppealMetDate AppMetDate;
      public stAttAppealMetTime AppMetTime;
      public stAppealLocation AppLocation;
      public stAPPInterviewer AppInterViwer;
      public stAPPCmpWitness AppCompWitness;
      public stAPPEmpWitness AppEmpWitness;
      public stCreatedBy CreatedBy;
      public stCreatedOn CreatedOn;
  }

  public struct stAttDet3
  {
      public stADId ADId;
      public stAMId AMId;
      /// <summary>
      /// This is int-valued, unlike stAppeal.APPOutcome, which is a string.
      /// </summary>
      public stAttAppealOutcome AttAppealOutcome;
      public stCreatedBy CreatedBy;
      public stCreatedOn CreatedOn;
  }

  /// <summary>
  /// This is the id wrapper shared by all three detail structs. It is int-valued and defaults to 0.
  /// </summary>
  public struct stADId
  {
      public int vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public int vOldValue;
  }

  public struct stAMId
  {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
  }

  /// <summary>
  /// An int-valued wrapper, so the value defaults to 0 in a default stAttMaster.
  /// </summary>
  public struct stAttLiveWarn
  {
      public int vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public int vOldValue;
  }

  /// <summary>
  /// InvestMetDate is a DateTime while InvestMetTime uses the string-valued stAttMetTime, so the
  /// date and time of a meeting are stored in different types.
  /// </summary>
  public struct stAttMetDate
  {        
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }

  public struct stAttMetTime
  {
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  public struct stAttLocOfMet
  {
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  public struct stAttNameOfInterviewer
  {
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  public struct stAttEmpWitness
  {
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  public struct stAttCompWitness
  {
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  /// <summary>
  /// An int-valued wrapper used by stAttDet1. A default row reads 0 here.
  /// </summary>
  public struct stAttMeetingOutcome
  {
      public int vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public int vOldValue;
  }

  public struct stAttAppealRecDate
  {
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }

  public struct stAttAppealMetDate
  {
      public DateTime vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public DateTime vOldValue;
  }

  public struct stAttAppealMetTime
  {
      public string vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public string vOldValue;
  }

  /// <summary>
  /// An int-valued wrapper, so its vOldValue is an int as well.
  /// </summary>
  public struct stAttAppealOutcome
  {
      public int vValue;
      public string vDatatype;
      public string vName;
      public int vRange;
      public int isRequired;
      public int isOn;
      public int vOldValue;
  }

}
