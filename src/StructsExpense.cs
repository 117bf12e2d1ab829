/*
 * Declares public value types that only hold data; nothing here has a constructor, method or
 * property. Each leaf struct pairs a typed vValue and a vOldValue of the same type with the
 * strings vDatatype and vName and the ints vRange, isRequired and isOn. Composite structs such as
 * stGAlloWance, stGrievance, stJobRole, stLTS, stLTSDetails, stLeave, stLeaverGrid and stNotesGrid
 * group those leaves into records. Every field starts at its default (0, 0.0, null or
 * DateTime.MinValue) until other code assigns it. Because all of them are structs, assigning or
 * passing one copies every nested leaf inline, while the List fields in stLTS and stLeaverGrid are
 * references that the copies share.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using Validations;
using System.Web.Script.Serialization;
namespace BeldeRix
{
    #region GAlloWance
    /// <summary>
    /// Allowance record built from eight leaf structs held inline. Because the members are value
    /// types, var b = a; b.GAllowAmt.vValue = 5; leaves a.GAllowAmt.vValue at its old value, so a
    /// change made on a copy must be assigned back to reach the original.
    /// </summary>
    public struct stGAlloWance
    {
        /// <summary>
        /// The allowance's own int-valued key, kept apart from GId below, which uses a different
        /// leaf type.
        /// </summary>
        public stGAllowId GAllowId;
        /// <summary>
        /// Typed stGId, whereas stGrievance keeps its GId as stGrievanceId; both wrap an int with
        /// the same seven fields, yet one cannot be assigned to the other without copying field by
        /// field.
        /// </summary>
        public stGId GId;
        public stGAllowStatus GAllowStatus;
        /// <summary>
        /// The member is called GName while its type is stGAllowName, so code that looks members up
        /// by name has to use GName.
        /// </summary>
        public stGAllowName GName;
        /// <summary>
        /// Start and end dates are separate DateTime leaves with no link between them in this
        /// struct, so any ordering between them is left to the code that fills them.
        /// </summary>
        public stGAllowStDate GAllowStDate;
        public stGAllowEndDate GAllowEndDate;
        /// <summary>
        /// Int-valued like GAllowStatus and GAllowId; the struct gives no list of allowed values,
        /// so any int can be stored.
        /// </summary>
        public stGAllowType GAllowType;
        /// <summary>
        /// The only double-valued member of this record.
        /// </summary>
        public stGAllowAmt GAllowAmt;
    }
    /// <summary>
    /// Shares its seven-field layout with every other leaf type in this file: a typed current
    /// value, a second value of the same type, two strings and three ints, all public with no
    /// defaults set. default(stGAllowAmt) therefore has vValue 0.0, vOldValue 0.0, both strings
    /// null and all three ints 0.
    /// </summary>
    public struct stGAllowAmt
    {
        /// <summary>
        /// An unassigned amount reads 0.0, so a real zero amount and a field that was never set
        /// look the same here.
        /// </summary>
        public double vValue;
        /// <summary>
        /// Plain string set by other code; nothing here checks that it matches the double type of
        /// vValue.
        /// </summary>
        public string vDatatype;
        /// <summary>
        /// Starts as null in a default struct, so code that formats or compares it must allow for
        /// null.
        /// </summary>
        public string vName;
        /// <summary>
        /// Stored as an int with no bound applied here; 0 is what a default instance carries.
        /// </summary>
        public int vRange;
        /// <summary>
        /// An int rather than a bool, so values other than 0 and 1 can be stored; how they are read
        /// is up to the code that uses this field.
        /// </summary>
        public int isRequired;
        /// <summary>
        /// Same int-as-flag shape as isRequired, and likewise 0 in a default instance.
        /// </summary>
        public int isOn;
        /// <summary>
        /// Has the same double type as vValue, so the two compare with == without conversion;
        /// double equality is exact, so 0.1 + 0.2 stored here does not equal 0.3 in vValue.
        /// </summary>
        public double vOldValue;
    }
    /// <summary>
    /// DateTime is a non-nullable value type, so an end date that was never set reads as
    /// DateTime.MinValue rather than null.
    /// </summary>
    public struct stGAllowEndDate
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
    /// Int-valued leaf whose default vValue is 0, so a zero id cannot be told apart from an unset
    /// one by this struct alone.
    /// </summary>
    public struct stGAllowId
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
    /// String-valued leaf; vValue and vOldValue both start null, so comparing them with == on a
    /// default instance finds them equal.
    /// </summary>
    public struct stGAllowName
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
    /// Same DateTime layout as stGAllowEndDate but a separate type, so a start value is copied into
    /// an end leaf field by field, not by assignment.
    /// </summary>
    public struct stGAllowStDate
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
    /// Int-valued leaf with the same layout as stGAllowType and stGAllowId; as distinct types, the
    /// compiler rejects a status placed where a type leaf is expected.
    /// </summary>
    public struct stGAllowStatus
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
    /// Int-valued leaf; a default instance has vValue and vOldValue both 0.
    /// </summary>
    public struct stGAllowType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region GAppealDt

    /// <summary>
    /// DateTime leaf used as stGrievance.GAppealDt; default instances carry DateTime.MinValue in
    /// both value slots.
    /// </summary>
    public struct stGAppealDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GAppealLettRec
    /// <summary>
    /// The value is a DateTime, not an int or bool, so only a date and time can be stored in it.
    /// </summary>
    public struct stGAppealLettRec
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GAssignTo
    /// <summary>
    /// Holds an int, and stGrievance stores it beside GAssignToName, a string leaf; nothing keeps
    /// the int and the string in step.
    /// </summary>
    public struct stGAssignTo
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region GAssignToName
    /// <summary>
    /// String counterpart used by stGrievance.GAssignToName; its vOldValue is a string too, so both
    /// sides of a comparison may be null.
    /// </summary>
    public struct stGAssignToName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region GComments
    /// <summary>
    /// String leaf used as stGrievance.Comments; vRange is only an int here, with no link to the
    /// length of vValue in this code.
    /// </summary>
    public struct stGComments
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region GDOFHear
    /// <summary>
    /// DateTime leaf for stGrievance.GDOFHear; copying the parent record copies this value too,
    /// since DateTime is a value type.
    /// </summary>
    public struct stGDOFHear
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GDescription
    /// <summary>
    /// String leaf for stGrievance.GDescription.
    /// </summary>
    public struct stGDescription
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region GDoc
    /// <summary>
    /// String leaf for stGrievance.GDoc; a default instance holds null in both value slots.
    /// </summary>
    public struct stGDoc
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region GFollowDt
    /// <summary>
    /// DateTime leaf used by stGrievance.GFDt, whose member name is shorter than the type name.
    /// </summary>
    public struct stGFollowDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GId
    /// <summary>
    /// Int leaf used as stGAlloWance.GId; stGrievance does not use it, taking stGrievanceId
    /// instead.
    /// </summary>
    public struct stGId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region GLetAcknowledgedDt
    /// <summary>
    /// DateTime leaf used as stGrievance.GLtrAckDt.
    /// </summary>
    public struct stGLetAcknowledgedDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GLetReceivedDt
    /// <summary>
    /// DateTime leaf used as stGrievance.GLtrRecDt; identical in layout to stGLetAcknowledgedDt, so
    /// the two are told apart only by type.
    /// </summary>
    public struct stGLetReceivedDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GOutLetterDt
    /// <summary>
    /// DateTime leaf used as stGrievance.GOutLetterDt.
    /// </summary>
    public struct stGOutLetterDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GOutLetterSent
    /// <summary>
    /// Also DateTime-valued, and stGrievance keeps it beside GOutLetterDt; both slots hold full
    /// date and time values.
    /// </summary>
    public struct stGOutLetterSent
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GReason
    /// <summary>
    /// String leaf used as stGrievance.GReason, stored as free text rather than an int code.
    /// </summary>
    public struct stGReason
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region GStatus
    /// <summary>
    /// Int leaf used as stGrievance.GStatus; the matching text sits in GStatusName, of type
    /// stGStatusNm.
    /// </summary>
    public struct stGStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region GStatusNm
    /// <summary>
    /// String leaf that stGrievance uses for GStatusName.
    /// </summary>
    public struct stGStatusNm
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region GStatusname
    /// <summary>
    /// Same string layout as stGStatusNm but a different type; stGrievance takes stGStatusNm, so a
    /// stGStatusname value cannot be placed in GStatusName without copying its fields.
    /// </summary>
    public struct stGStatusname
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region GiddiFaint
    /// <summary>
    /// Int-valued leaf not referenced by any composite in this file; a default instance holds 0 in
    /// both value slots.
    /// </summary>
    public struct stGiddiFaint
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region Grievance
    /// <summary>
    /// Grievance record made of twenty-two leaf members, all stored inline, so passing it by value
    /// copies every one of them. Assigning a nested field such as g.GStatus.vValue = 2 works on a
    /// local variable or field, but not on a value returned from a property or indexer, because
    /// that value is a temporary copy.
    /// </summary>
    public struct stGrievance
    {
        /// <summary>
        /// Typed stGrievanceId, not stGId as in stGAlloWance.
        /// </summary>
        public stGrievanceId GId;
        public stGReason GReason;
        public stGLetReceivedDt GLtrRecDt;
        public stGLetAcknowledgedDt GLtrAckDt;
        /// <summary>
        /// Int assignee value, with the text form kept separately in GAssignToName; updating one
        /// does not update the other.
        /// </summary>
        public stGAssignTo GAssTo;
        public stGFollowDt GFDt;
        /// <summary>
        /// CBy and COn use leaf types that stJobRole, stLTS, stLeave and stLeaverGrid also use,
        /// under different member names.
        /// </summary>
        public stCreatedBy CBy;
        public stGComments Comments;
        public stCreatedOn COn;
        public stGDOFHear GDOFHear;
        /// <summary>
        /// Int status; GStatusName below holds a string leaf of type stGStatusNm.
        /// </summary>
        public stGStatus GStatus;
        public stGDescription GDescription;
        public stGrievanceDt GrievanceDt;
        /// <summary>
        /// Int-valued type, paired with GrievancetypeName, which is a string leaf.
        /// </summary>
        public stGrievancetype Grievancetype;
        public stGAssignToName GAssignToName;
        public stGStatusNm GStatusName;
        public stGrievancetypeNm GrievancetypeName;
        public stGOutLetterSent GOutLetterSent;
        public stGAppealLettRec GAppealLettRec;
        public stGOutLetterDt GOutLetterDt;
        public stGAppealDt GAppealDt;
        public stGDoc GDoc;
    }
    #endregion
    #region GrievanceDt
    /// <summary>
    /// DateTime leaf used as stGrievance.GrievanceDt.
    /// </summary>
    public struct stGrievanceDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region GrievanceId
    /// <summary>
    /// Int key leaf used only by stGrievance.GId in this file.
    /// </summary>
    public struct stGrievanceId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region Grievancetype
    /// <summary>
    /// Int leaf used as stGrievance.Grievancetype.
    /// </summary>
    public struct stGrievancetype
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region GrievancetypeNm
    /// <summary>
    /// String leaf used as stGrievance.GrievancetypeName.
    /// </summary>
    public struct stGrievancetypeNm
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region HandArmFace
    /// <summary>
    /// Int-valued leaf not used by any composite here.
    /// </summary>
    public struct stHandArmFace
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region HolAllocateDay
    /// <summary>
    /// Int-valued leaf, so a fractional value cannot be stored; compare the double-valued
    /// stHolidayPayRate.
    /// </summary>
    public struct stHolAllocateDay
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region HolStatus
    /// <summary>
    /// Int-valued leaf; the default 0 is stored the same way as an explicit 0.
    /// </summary>
    public struct stHolStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region HolidayId
    /// <summary>
    /// Int-valued id leaf not referenced by a composite in this file.
    /// </summary>
    public struct stHolidayId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region HolidayPayRate
    /// <summary>
    /// Double-valued leaf, so a rate such as 12.5 keeps its fraction.
    /// </summary>
    public struct stHolidayPayRate
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    }
    #endregion
    #region HourlyPayRate
    /// <summary>
    /// Double-valued like stHolidayPayRate, with the same layout but a separate type.
    /// </summary>
    public struct stHourlyPayRate
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    }
    #endregion
    #region stIconPath
    /// <summary>
    /// String leaf holding a path as text; nothing here checks that it names an existing file.
    /// </summary>
    public struct stIconPath
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region IdCardDocument
    /// <summary>
    /// String leaf with the same layout as stNICardDocument and stNaturalizationDocument.
    /// </summary>
    public struct stIdCardDocument
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region IdCardVal
    /// <summary>
    /// String-valued leaf; no format is applied to vValue here.
    /// </summary>
    public struct stIdCardVal
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region Illness
    /// <summary>
    /// Int-valued leaf with no composite in this file referring to it.
    /// </summary>
    public struct stIllness
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stImageDelPath
    /// <summary>
    /// String leaf with the same layout as stImageEdPath and stIconPath.
    /// </summary>
    public struct stImageDelPath
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stImageEdPath
    /// <summary>
    /// String leaf, separate from stImageDelPath although laid out the same.
    /// </summary>
    public struct stImageEdPath
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stInitial
    /// <summary>
    /// String leaf; nothing here limits vValue to any length, whatever vRange holds.
    /// </summary>
    public struct stInitial
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stInterviewDate
    /// <summary>
    /// DateTime leaf used as stLeaverGrid.InterviewDate.
    /// </summary>
    public struct stInterviewDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region stInvestMetDate
    /// <summary>
    /// DateTime leaf; stInvestMetTime keeps its value as a string instead.
    /// </summary>
    public struct stInvestMetDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region stInvestMetTime
    /// <summary>
    /// String-valued, not DateTime, so text in any format can be stored and nothing here parses it.
    /// </summary>
    public struct stInvestMetTime
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stInvestOutcome
    /// <summary>
    /// Int-valued leaf; a default instance holds 0.
    /// </summary>
    public struct stInvestOutcome
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stIsBillable
    /// <summary>
    /// Int-valued leaf rather than bool, so more than two values can be stored.
    /// </summary>
    public struct stIsBillable
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stIsContractShow
    /// <summary>
    /// Int leaf used as stJobRole.isContractShow, whose member name starts in lower case.
    /// </summary>
    public struct stIsContractShow
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stIssuingCountry
    /// <summary>
    /// Int-valued leaf; any int fits, since no range is applied here.
    /// </summary>
    public struct stIssuingCountry
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stJIgnoreBreak
    /// <summary>
    /// Int leaf used by both stJobRole.IgnoreBreak and stLeave.IgnoreBreak, so the two records
    /// share one type here.
    /// </summary>
    public struct stJIgnoreBreak
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stJRFromDt
    /// <summary>
    /// DateTime leaf used as stJobRole.FromDate.
    /// </summary>
    public struct stJRFromDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region stJRGridId
    /// <summary>
    /// Int leaf used as stJobRole.JRGridId.
    /// </summary>
    public struct stJRGridId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stJRToDt
    /// <summary>
    /// DateTime leaf used as stJobRole.ToDate; like FromDate, an unset value reads as
    /// DateTime.MinValue.
    /// </summary>
    public struct stJRToDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region stJSchTotalAllow
    /// <summary>
    /// Int leaf shared by stJobRole.SchTotalAllow and stLeave.SchTotalAllow.
    /// </summary>
    public struct stJSchTotalAllow
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stJobRole
    /// <summary>
    /// Job role record mixing wrapped leaf members with five plain int fields and one plain string
    /// at the end; those plain fields carry no vOldValue or metadata of their own.
    /// </summary>
    public struct stJobRole
    {
        public stJRGridId JRGridId;
        public stJobroleId JobRoleId;
        public stJobRoleName JobRoleName;
        public stJSchTotalAllow SchTotalAllow;
        public stJIgnoreBreak IgnoreBreak;
        public stExcludeSchedule ExcludeSchedule;
        public stDeptId DeptId;
        public stDeptName DeptName;
        public stPay Pay;
        public stJRFromDt FromDate;
        public stJRToDt ToDate;
        public stNightHrExclude NightHrExclude;
        /// <summary>
        /// Member name isContractShow begins in lower case, unlike its neighbours; name-based
        /// lookups have to match it exactly.
        /// </summary>
        public stIsContractShow isContractShow;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
        /// <summary>
        /// Plain int rather than a leaf, so there is no earlier value to compare against after an
        /// edit.
        /// </summary>
        public int IsPrimary;
        /// <summary>
        /// Plain string, whereas stLeave keeps Remarks as the stRemarks leaf; moving a value
        /// between the two means taking it out of or putting it into that leaf's fields.
        /// </summary>
        public string Remarks;
        public int JRStatus;
        /// <summary>
        /// isRequired and isOn sit on the record itself here, in addition to the ones inside each
        /// leaf member.
        /// </summary>
        public int isRequired;
        public int isOn;
        /// <summary>
        /// Plain int with no link enforced to any list or string length in this struct.
        /// </summary>
        public int length;
    }
    #endregion
    #region stJobRoleName
    /// <summary>
    /// String leaf used as stJobRole.JobRoleName.
    /// </summary>
    public struct stJobRoleName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stJobroleId
    /// <summary>
    /// Int leaf used as stJobRole.JobRoleId and stLeave.JobRoleId; the type name's casing differs
    /// from the member name.
    /// </summary>
    public struct stJobroleId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region KeyHolder
    /// <summary>
    /// Int-valued leaf not referenced by a composite in this file.
    /// </summary>
    public struct stKeyHolder
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LTS
    /// <summary>
    /// LTS record: single leaf members for the current state plus LTSDetails, a List of
    /// stLTSDetails. The list starts null in default(stLTS), so it must be created before Add is
    /// called, and a copy of the struct shares the same list: after var b = a; b.LTSDetails.Add(d);
    /// a.LTSDetails also contains d.
    /// </summary>
    public struct stLTS
    {
        public stLTSId LTSId;
        public stLTSAbsenceDt LTSAbsenceDt;
        public stLTSReason LTSReason;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
        public stLTS1stWelfareDt LTS1stWelfareDt;
        public stLTSFollowDt LTSFollowDt;
        public stLTS1stWelfareOut LTS1stWelfareOut;
        public stLTS2stWelfareDt LTS2stWelfareDt;
        public stLTS2stWelfareOut LTS2stWelfareOut;
        public stLTSLtrReqSent LTSLtrReqSent;
        public stLTSReqDocReport LTSReqDocReport;
        public stLTSReportRec LTSReportRec;
        public stLTSReportSummary LTSReportSummary;
        public stLTSAction LTSAction;
        public stLTSStatus LTSStatus;
        /// <summary>
        /// Typed stLTSAssignToName, a string leaf, while the member of the same name on
        /// stLTSDetails is the int leaf stLTSAssignTo; copying between them needs a conversion.
        /// </summary>
        public stLTSAssignToName LTSAssignTo;
        public stLTSComments LTSComments;
        public stLTSDoc LTSDoc;
        /// <summary>
        /// Items are structs, so list[i].LTSStatus.vValue = 1 does not compile; read the item into
        /// a variable, change it and store it back with list[i] = item.
        /// </summary>
        public List<stLTSDetails> LTSDetails;
    }
    #endregion
    #region LTS1stWelfareDt
    /// <summary>
    /// DateTime leaf used by both stLTS and stLTSDetails.
    /// </summary>
    public struct stLTS1stWelfareDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region LTS1stWelfareOut
    /// <summary>
    /// String leaf used by stLTS and stLTSDetails.
    /// </summary>
    public struct stLTS1stWelfareOut
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LTS2stWelfareDt
    /// <summary>
    /// DateTime leaf; same layout as stLTS1stWelfareDt but a separate type.
    /// </summary>
    public struct stLTS2stWelfareDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region LTS2stWelfareOut
    /// <summary>
    /// String leaf used by stLTS and stLTSDetails, like stLTS1stWelfareOut.
    /// </summary>
    public struct stLTS2stWelfareOut
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LTSAbsenceDt
    /// <summary>
    /// DateTime leaf that appears in stLTS but not in stLTSDetails.
    /// </summary>
    public struct stLTSAbsenceDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region LTSAction
    /// <summary>
    /// String-valued leaf shared by stLTS and stLTSDetails.
    /// </summary>
    public struct stLTSAction
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LTSAssignTo
    /// <summary>
    /// Int leaf used only in stLTSDetails; stLTS uses the string leaf stLTSAssignToName under the
    /// same member name.
    /// </summary>
    public struct stLTSAssignTo
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LTSAssignToName
    /// <summary>
    /// String leaf used only in stLTS.
    /// </summary>
    public struct stLTSAssignToName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LTSComments
    /// <summary>
    /// String leaf shared by stLTS and stLTSDetails; a default instance holds null.
    /// </summary>
    public struct stLTSComments
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    #endregion
    #region LTSDetails
    /// <summary>
    /// One entry of stLTS.LTSDetails with fourteen leaf members; all fourteen names also appear on
    /// stLTS, and thirteen share its types, LTSAssignTo being int here but string there. The id,
    /// absence date, reason and creation members exist only on stLTS.
    /// </summary>
    public struct stLTSDetails
    {
        public stLTS1stWelfareDt LTS1stWelfareDt;
        public stLTS1stWelfareOut LTS1stWelfareOut;
        public stLTS2stWelfareDt LTS2stWelfareDt;
        public stLTS2stWelfareOut LTS2stWelfareOut;
        public stLTSLtrReqSent LTSLtrReqSent;
        public stLTSReqDocReport LTSReqDocReport;
        public stLTSReportRec LTSReportRec;
        public stLTSReportSummary LTSReportSummary;
        public stLTSAction LTSAction;
        public stLTSFollowDt LTSFollowDt;
        public stLTSStatus LTSStatus;
        public stLTSAssignTo LTSAssignTo;
        public stLTSComments LTSComments;
        public stLTSDoc LTSDoc;
    }
    #endregion
    #region LTSDoc
    /// <summary>
    /// String leaf shared by stLTS and stLTSDetails.
    /// </summary>
    public struct stLTSDoc
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LTSFollowDt
    /// <summary>
    /// DateTime leaf shared by stLTS and stLTSDetails.
    /// </summary>
    public struct stLTSFollowDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region LTSId
    /// <summary>
    /// Int key leaf present only on stLTS.
    /// </summary>
    public struct stLTSId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LTSLtrReqSent
    /// <summary>
    /// Holds a DateTime; default instances read DateTime.MinValue here too.
    /// </summary>
    public struct stLTSLtrReqSent
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region LTSReason
    /// <summary>
    /// String leaf present only on stLTS.
    /// </summary>
    public struct stLTSReason
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LTSReportRec
    /// <summary>
    /// DateTime leaf shared by both LTS record types.
    /// </summary>
    public struct stLTSReportRec
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region LTSReportSummary
    /// <summary>
    /// String leaf; no length is enforced on vValue here.
    /// </summary>
    public struct stLTSReportSummary
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LTSReqDocReport
    /// <summary>
    /// String-valued leaf, not a date, although it sits among date leaves in stLTS.
    /// </summary>
    public struct stLTSReqDocReport
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LTSStatus
    /// <summary>
    /// Int leaf used as LTSStatus on both stLTS and stLTSDetails.
    /// </summary>
    public struct stLTSStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region Leave
    /// <summary>
    /// Leave record of twenty-six leaf members, including job role leaves reused from the types
    /// stJobRole uses. Hours, minutes, days and cost are separate leaves, and nothing in this
    /// struct computes one from another.
    /// </summary>
    public struct stLeave
    {
        public stLeaveName LeaveName;
        public stColorCode ColorCode;
        public stCode Code;
        public stLeaveId LeaveId;
        public stLeaveReqId LeaveReqId;
        public stLeaveIncludeId LeaveIncludeId;
        public stLeaveFDt FromDate;
        public stLeaveTDt ToDate;
        public stDays Days;
        public stAction Action;
        public stCreatedBy CreatedBy;
        /// <summary>
        /// Member is spelled Createdon, unlike CreatedOn in the other records, so name-based
        /// mapping has to use that exact casing.
        /// </summary>
        public stCreatedOn Createdon;
        public stTotalConEarnHours TotalConHrs;
        public stTotalEarnHours TotalEarnHrs;
        public stSpentHours SpentHours;
        public stAllocatedDays AllocatedDays;
        public stSpentDays SpentDays;
        public stAvailableDays AvailableDays;
        public stLeaveHours LeaveHours;
        /// <summary>
        /// Double-valued minutes kept apart from LeaveHours; no conversion between them is made
        /// here.
        /// </summary>
        public stLeaveMinutes LeaveMinutes;
        public stLeaveCost LeaveCost;
        public stJobroleId JobRoleId;
        public stJSchTotalAllow SchTotalAllow;
        public stJIgnoreBreak IgnoreBreak;
        public stExcludeSchedule ExcludeSchedule;
        /// <summary>
        /// stRemarks leaf here, while stJobRole holds Remarks as a plain string.
        /// </summary>
        public stRemarks Remarks;
    }
    #endregion
    #region LeaveCost
    /// <summary>
    /// Double-valued leaf used as stLeave.LeaveCost.
    /// </summary>
    public struct stLeaveCost
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    }
    #endregion
    #region LeaveFDt
    /// <summary>
    /// DateTime leaf used as stLeave.FromDate; nothing here ties it to ToDate.
    /// </summary>
    public struct stLeaveFDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region LeaveHours
    /// <summary>
    /// Double-valued, so fractional hours such as 7.5 can be stored.
    /// </summary>
    public struct stLeaveHours
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    }
    #endregion
    #region LeaveId
    /// <summary>
    /// Int leaf used as stLeave.LeaveId.
    /// </summary>
    public struct stLeaveId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LeaveIncludeId
    /// <summary>
    /// Int leaf used as stLeave.LeaveIncludeId.
    /// </summary>
    public struct stLeaveIncludeId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LeaveMinutes
    /// <summary>
    /// Double-valued leaf used as stLeave.LeaveMinutes.
    /// </summary>
    public struct stLeaveMinutes
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    }
    #endregion
    #region LeaveName
    /// <summary>
    /// String leaf used as stLeave.LeaveName.
    /// </summary>
    public struct stLeaveName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region LeaveReqId
    /// <summary>
    /// Int leaf used as stLeave.LeaveReqId.
    /// </summary>
    public struct stLeaveReqId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LeaveTDt
    /// <summary>
    /// DateTime leaf used as stLeave.ToDate.
    /// </summary>
    public struct stLeaveTDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
    #region LeaverDetails
    /// <summary>
    /// Int-valued leaf stored in stLeaverGrid.LeaverDetails.
    /// </summary>
    public struct stLeaverDetails
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LeaverDetailsId
    /// <summary>
    /// Int leaf used as stLeaverGrid.LeaverDetailsId; same layout as stLeaverDetails.
    /// </summary>
    public struct stLeaverDetailsId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LeaverGrid
    /// <summary>
    /// Leaver record of thirteen leaf members and one List of stAbility. listAbility starts null in
    /// a default instance and is shared, not duplicated, when the struct is copied.
    /// </summary>
    public struct stLeaverGrid
    {
        public stEmpStatusDate EmpStatusDate;
        public stLeaverDetails LeaverDetails;
        public stEmpStatusNotes EmpStatusNotes;
        public stLeaverNoticeBy LeaverNoticeBy;
        public stLeaverReason LeaverReason;
        public stNoticeDate NoticeDate;
        public stInterviewDate InterviewDate;
        public stReEmployee ReEmployee;
        /// <summary>
        /// Named Status but typed stEmpStatus, so name-based code must use Status.
        /// </summary>
        public stEmpStatus Status;
        public stLeaverLogId LeaverLogId;
        public stLeaverDetailsId LeaverDetailsId;
        /// <summary>
        /// Lower-case member name, unlike the other members of this record.
        /// </summary>
        public List<stAbility> listAbility;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    }
    #endregion
    #region LeaverLogId
    /// <summary>
    /// Int leaf used as stLeaverGrid.LeaverLogId.
    /// </summary>
    public struct stLeaverLogId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LeaverNoticeBy
    /// <summary>
    /// Int leaf used as stLeaverGrid.LeaverNoticeBy.
    /// </summary>
    public struct stLeaverNoticeBy
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region LeaverReason
    /// <summary>
    /// Int-valued, so the reason is kept as a number, while stGReason and stLTSReason keep theirs
    /// as strings.
    /// </summary>
    public struct stLeaverReason
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues1
    /// <summary>
    /// First of ten int leaves stListAQues1 to stListAQues10, all identical in layout; none is
    /// referenced by a composite in this file.
    /// </summary>
    public struct stListAQues1
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues10
    /// <summary>
    /// Declared between stListAQues1 and stListAQues2; declaration order has no effect on the
    /// types.
    /// </summary>
    public struct stListAQues10
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues2
    /// <summary>
    /// Int leaf; a default instance holds 0 in both value slots.
    /// </summary>
    public struct stListAQues2
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues3
    public struct stListAQues3
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues4
    public struct stListAQues4
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues5
    /// <summary>
    /// Int leaf with the same layout as the other stListAQues types, yet not assignable to them.
    /// </summary>
    public struct stListAQues5
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues6
    public struct stListAQues6
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues7
    public struct stListAQues7
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues8
    public struct stListAQues8
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListAQues9
    /// <summary>
    /// Last declared of the ten stListAQues types.
    /// </summary>
    public struct stListAQues9
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListBG1Ques1
    /// <summary>
    /// First of four int leaves in the BG1 set; together with the three BG2 leaves below they share
    /// the same seven-field layout.
    /// </summary>
    public struct stListBG1Ques1
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListBG1Ques2
    public struct stListBG1Ques2
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListBG1Ques3
    public struct stListBG1Ques3
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListBG1Ques4
    public struct stListBG1Ques4
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListBG2Ques1
    /// <summary>
    /// First of three int leaves in the BG2 set.
    /// </summary>
    public struct stListBG2Ques1
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListBG2Ques2
    public struct stListBG2Ques2
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stListBG2Ques3
    public struct stListBG2Ques3
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stLocOfMet
    /// <summary>
    /// String leaf; no format is imposed on vValue.
    /// </summary>
    public struct stLocOfMet
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stLocality
    /// <summary>
    /// String leaf with the same layout as stLocOfMet.
    /// </summary>
    public struct stLocality
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region Manager
    /// <summary>
    /// Int leaf; stManagerName holds a string separately and nothing links the two.
    /// </summary>
    public struct stManager
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region ManagerName
    /// <summary>
    /// String leaf, separate from the int leaf stManager.
    /// </summary>
    public struct stManagerName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region ManagerSign
    /// <summary>
    /// String-valued, so whatever it stores is text; nothing here checks or parses it.
    /// </summary>
    public struct stManagerSign
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region MediDisability
    /// <summary>
    /// Int-valued leaf; stMediDisabilityDet keeps its text separately as a string leaf.
    /// </summary>
    public struct stMediDisability
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region MediDisabilityDet
    public struct stMediDisabilityDet
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region MemoryConf
    /// <summary>
    /// Int-valued leaf; any int fits.
    /// </summary>
    public struct stMemoryConf
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region Merchant
    /// <summary>
    /// String leaf; a default instance holds null.
    /// </summary>
    public struct stMerchant
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region MobileNum
    /// <summary>
    /// String-valued rather than numeric, so leading zeros and symbols are kept as typed.
    /// </summary>
    public struct stMobileNum
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region MrgStatus
    /// <summary>
    /// Int-valued leaf with no range applied here.
    /// </summary>
    public struct stMrgStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region MultiBranchStatus
    /// <summary>
    /// Int leaf; stMultiBranches beside it is a string leaf.
    /// </summary>
    public struct stMultiBranchStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region MultiBranches
    /// <summary>
    /// String-valued leaf; whatever it holds is one text value.
    /// </summary>
    public struct stMultiBranches
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region NICardDocument
    /// <summary>
    /// String leaf with the same layout as stIdCardDocument.
    /// </summary>
    public struct stNICardDocument
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region NICategory
    /// <summary>
    /// Int-valued leaf.
    /// </summary>
    public struct stNICategory
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region NINo
    /// <summary>
    /// String-valued, so letters and digits are both kept; no format check is done here.
    /// </summary>
    public struct stNINo
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region NIcardVal
    /// <summary>
    /// String leaf; nothing here links it to stNICardDocument.
    /// </summary>
    public struct stNIcardVal
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region NameOfInterviewer
    /// <summary>
    /// String leaf, separate from stManagerName though laid out the same.
    /// </summary>
    public struct stNameOfInterviewer
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region NaturalizationDocument
    /// <summary>
    /// String leaf with the same layout as stNICardDocument.
    /// </summary>
    public struct stNaturalizationDocument
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region NaturalizationVal
    /// <summary>
    /// String leaf; no format is applied to vValue.
    /// </summary>
    public struct stNaturalizationVal
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stNightHrExclude
    /// <summary>
    /// Int leaf used as stJobRole.NightHrExclude.
    /// </summary>
    public struct stNightHrExclude
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stNoDayAbs
    /// <summary>
    /// Int-valued, while stNoPeriodsAbs below is string-valued, so the two cannot be compared
    /// without parsing.
    /// </summary>
    public struct stNoDayAbs
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stNoPeriodsAbs
    /// <summary>
    /// String-valued leaf; any number in it is text and is not parsed here.
    /// </summary>
    public struct stNoPeriodsAbs
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stNoteAssignTo
    /// <summary>
    /// Int leaf not used by stNotesGrid, which takes the string leaf stNoteAssignToName instead.
    /// </summary>
    public struct stNoteAssignTo
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stNoteAssignToName
    /// <summary>
    /// String leaf used as stNotesGrid.NoteAssignTo.
    /// </summary>
    public struct stNoteAssignToName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stNoteId
    /// <summary>
    /// Int leaf used as stNotesGrid.NoteId.
    /// </summary>
    public struct stNoteId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stNoteNotes
    /// <summary>
    /// String leaf used as stNotesGrid.NoteNotes.
    /// </summary>
    public struct stNoteNotes
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stNoteStatus
    /// <summary>
    /// Int leaf not used by stNotesGrid, whose NoteStatus member is typed stStatusName.
    /// </summary>
    public struct stNoteStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    #endregion
    #region stNoteSubject
    /// <summary>
    /// String leaf used as stNotesGrid.NoteSubject.
    /// </summary>
    public struct stNoteSubject
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region stNotesGrid
    /// <summary>
    /// Note row record of six leaf members; the status uses stStatusName rather than stNoteStatus,
    /// and the assignee uses the string leaf stNoteAssignToName rather than the int leaf
    /// stNoteAssignTo.
    /// </summary>
    public struct stNotesGrid
    {
        public stNoteId NoteId;
        public stNoteSubject NoteSubject;
        public stNoteNotes NoteNotes;
        /// <summary>
        /// Typed stStatusName even though the member is named NoteStatus, so a stNoteStatus value
        /// cannot be assigned here.
        /// </summary>
        public stStatusName NoteStatus;
        public stNoteAssignToName NoteAssignTo;
        public stCreatedOn CreatedOn;
    }
    #endregion
    #region NotiEmailId
    /// <summary>
    /// String leaf; nothing here checks the form of vValue.
    /// </summary>
    public struct stNotiEmailId
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    #endregion
    #region NoticeDate
    /// <summary>
    /// DateTime leaf used as stLeaverGrid.NoticeDate.
    /// </summary>
    public struct stNoticeDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }
    #endregion
}
