/*
 * Declares only value-type structs with public fields and no methods or constructors, so all data
 * moves by copy. Most are field structs: a vValue and a vOldValue of one type (int, string, double
 * or DateTime) plus the same five fields vDatatype, vName, vRange, isRequired and isOn. The rest
 * are composite structs that nest field structs, and in two cases hold List fields of other
 * composites. Assigning or passing a composite copies every nested field struct, but a List field
 * copies only its reference, so copies share that list. Nothing here enforces a call order, but a
 * List field must be given a new list before anything is added to it.
 */
namespace BeldeRix
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using Common;

    /// <summary>
    /// Sets the field-struct layout repeated through the namespace, with an int vValue. new
    /// stCompList() or default(stCompList) gives vValue 0, vRange 0, isRequired 0, isOn 0,
    /// vOldValue 0 and null strings. A local declared without an initializer must have every field
    /// assigned before the struct is read, or the compiler rejects it. The struct defines no ==
    /// operator, so two instances compare only through Equals, which ValueType implements field by
    /// field.
    /// </summary>
    public struct stCompList
    {
        /// <summary>
        /// An int defaults to 0, so a freshly built struct cannot tell an unset value from a real
        /// 0.
        /// </summary>
        public int vValue;
        /// <summary>
        /// A string field defaults to null, not "", so string methods called on it throw
        /// NullReferenceException until it is assigned.
        /// </summary>
        public string vDatatype;
        public string vName;
        public int vRange;
        /// <summary>
        /// isRequired and isOn are ints, not bools, so any int fits. A value of 2 passes a test
        /// written as != 0 but fails one written as == 1, so readers of these flags must agree on
        /// one test.
        /// </summary>
        public int isRequired;
        public int isOn;
        /// <summary>
        /// vOldValue has the same type as vValue, so the two compare directly with ==. For example,
        /// vValue 4 and vOldValue 3 differ, while both left at 0 compare equal.
        /// </summary>
        public int vOldValue;
    } // stCompList

    /// <summary>
    /// Same layout as stCompList but with string values. C# == on strings compares content
    /// ordinally and case-sensitively, so "Smith" and "smith" are unequal, and null equals only
    /// null.
    /// </summary>
    public struct stCompWitness
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stCompWitness

    /// <summary>
    /// Here vOldValue is declared right after vValue rather than last. The layout is otherwise the
    /// same, and code that names fields does not depend on their order. Both DateTime fields
    /// default to DateTime.MinValue.
    /// </summary>
    public struct stCompletedOn
    {
        /// <summary>
        /// DateTime == compares Ticks only and ignores Kind, so a Utc and a Local value with the
        /// same ticks compare equal. Any time-of-day part also takes part in the comparison.
        /// </summary>
        public DateTime vValue;
        public DateTime vOldValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
    } // stCompletedOn

    public struct stComplianceId
    {
        /// <summary>
        /// int identifier value that defaults to 0 like the other int fields.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stComplianceId

    public struct stConStrtDate
    {
        /// <summary>
        /// DateTime value. A default instance holds DateTime.MinValue, not the current date, so an
        /// unset start date looks like the earliest date DateTime can hold.
        /// </summary>
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stConStrtDate

    public struct stContHrs
    {
        /// <summary>
        /// double value. == on doubles is exact: 0.1 + 0.2 gives 0.30000000000000004, which is not
        /// equal to 0.3. A tolerance is needed when comparing computed values with vOldValue.
        /// </summary>
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    } // stContHrs

    public struct stContact1
    {
        /// <summary>
        /// int value, same as stCompList's.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stContact1

    public struct stContactGender
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stContactGender

    public struct stContactName
    {
        /// <summary>
        /// String value. Like every string field here it starts as null, and vValue and vOldValue
        /// keep separate references.
        /// </summary>
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stContactName

    public struct stContactTitle
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stContactTitle

    public struct stContactTown
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stContactTown

    public struct stContractFromDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stContractFromDate

    public struct stContractHours
    {
        /// <summary>
        /// vValue is a string here. stContractHr holds an int and stContHrs a double, so the three
        /// cannot be assigned to one another without conversion.
        /// </summary>
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stContractHours

    public struct stContractHr
    {
        /// <summary>
        /// Int value: any fraction is lost if a double such as 7.5 is cast into it, which truncates
        /// to 7.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stContractHr

    public struct stContractToDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stContractToDate

    public struct stContractTypeId
    {
        /// <summary>
        /// Int key. The matching stContractTypeName holds a string, so the two are kept as separate
        /// structs.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stContractTypeId

    public struct stContractTypeName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stContractTypeName

    public struct stCountryName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stCountryName

    public struct stCreatedBy
    {
        /// <summary>
        /// Unlike most field structs, vValue is a string while vOldValue is an int. Comparing the
        /// two needs a conversion such as int.Parse on vValue or ToString on vOldValue, and
        /// int.Parse throws on a non-numeric or null string.
        /// </summary>
        public string vValue;
        public int vOldValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
    } // stCreatedBy

    public struct stCreatedOn
    {
        /// <summary>
        /// Same shape as stCompletedOn: both DateTime fields are declared first and default to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime vValue;
        public DateTime vOldValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
    } // stCreatedOn

    public struct stCriminalConv
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stCriminalConv

    public struct stCriminalConvStatus
    {
        /// <summary>
        /// int status value. stCriminalConv holds a string, so the two are kept as separate
        /// structs.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stCriminalConvStatus

    public struct stDDId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDDId

    public struct stDISAssignTo
    {
        /// <summary>
        /// int value. stDISAssignToName holds a string, and composites here choose one or the
        /// other.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDISAssignTo

    public struct stDISAssignToName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISAssignToName

    public struct stDISCmpWitness
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISCmpWitness

    public struct stDISComments
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISComments

    public struct stDISDisciplinaryDt
    {
        /// <summary>
        /// DateTime value and vOldValue, both defaulting to DateTime.MinValue.
        /// </summary>
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stDISDisciplinaryDt

    public struct stDISDoc
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISDoc

    public struct stDISEmpWitness
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISEmpWitness

    public struct stDISFollowDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stDISFollowDt

    public struct stDISId
    {
        /// <summary>
        /// int key of the shape shared by every Id struct here, defaulting to 0.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDISId

    public struct stDISInterviewer
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISInterviewer

    public struct stDISInvestigationDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stDISInvestigationDt

    public struct stDISInvestigator
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISInvestigator

    public struct stDISOutRelWar
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISOutRelWar

    public struct stDISOutcome
    {
        /// <summary>
        /// vValue is a string here, while stDiscOutcome holds an int, so the two outcome structs
        /// are not interchangeable.
        /// </summary>
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISOutcome

    public struct stDISOutcomeLtrSent
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stDISOutcomeLtrSent

    public struct stDISReason
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDISReason

    public struct stDISStatus
    {
        /// <summary>
        /// Int status. Any range on it is not checked here: vRange is only a stored int and nothing
        /// reads it.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDISStatus

    public struct stDISSuspensionDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stDISSuspensionDt

    public struct stDMId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDMId

    public struct stDMSActionStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDMSActionStatus

    public struct stDMSDoc
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDMSDoc

    public struct stDMSId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDMSId

    public struct stDMSRemark
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDMSRemark

    public struct stDMSTitle
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDMSTitle

    public struct stDMSType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDMSType

    public struct stDMSTypeName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDMSTypeName

    public struct stDOJ
    {
        /// <summary>
        /// DateTime value, kept in the same layout as the other date field structs.
        /// </summary>
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stDOJ

    public struct stDOL
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stDOL

    public struct stDailyPayRate
    {
        /// <summary>
        /// double value. The exact-equality rule noted for stContHrs applies when it is compared
        /// with vOldValue.
        /// </summary>
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    } // stDailyPayRate

    public struct stDays
    {
        /// <summary>
        /// Day counts are stored as a double, so half days such as 0.5 fit, unlike the int fields.
        /// </summary>
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    } // stDays

    public struct stDeduIfAny
    {
        /// <summary>
        /// vValue is an int, so this field holds a number rather than text.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDeduIfAny

    public struct stDeductionAmount
    {
        /// <summary>
        /// double amount. Summing many doubles can drift by tiny fractions, for example 0.1 added
        /// ten times gives 0.9999999999999999, not 1.0.
        /// </summary>
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    } // stDeductionAmount

    public struct stDeductionReason
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDeductionReason

    public struct stDeptId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDeptId

    public struct stDeptName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDeptName

    public struct stDeviceDuId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDeviceDuId

    public struct stDeviceGridId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDeviceGridId

    public struct stDevicePswdApprove
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDevicePswdApprove

    /// <summary>
    /// Composite that nests eight field structs by value, so copying it copies all eight including
    /// their strings' references. Through a local variable a nested value can be set in place, as
    /// req.vDeviceGridId.vValue = 5. That does not compile when the struct is reached through a
    /// property or a List indexer.
    /// </summary>
    public struct stDeviceReq
    {
        /// <summary>
        /// Members of this composite carry a v prefix, unlike the other composites, so access reads
        /// req.vDeviceGridId.vValue.
        /// </summary>
        public stDeviceGridId vDeviceGridId;
        public stDeviceDuId vDeviceDuId;
        /// <summary>
        /// stDeviceStutas is declared after this use, which C# allows because type declaration
        /// order inside a namespace does not matter.
        /// </summary>
        public stDeviceStutas vDeviceStutas;
        /// <summary>
        /// stCreatedBy brings its mixed string and int pair into every composite that embeds it.
        /// </summary>
        public stCreatedBy vCreatedBy;
        public stCreatedOn vCreatedOn;
        public stCompletedOn vCompletedOn;
        public stRequestType vRequestType;
        public stRequestStatus vRequestStatus;
    } // stDeviceReq

    public struct stDeviceStutas
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDeviceStutas

    public struct stDiaVomit
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDiaVomit

    public struct stDiabetes
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDiabetes

    public struct stDisability
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDisability

    public struct stDisabled
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDisabled

    public struct stDisabledNo
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDisabledNo

    /// <summary>
    /// Composite of two int keys, an outcome and the creation pair. Through a local variable each
    /// nested value is reached in two steps, as d.DDId.vValue.
    /// </summary>
    public struct stDiscDet1
    {
        public stDDId DDId;
        public stDMId DMId;
        public stInvestOutcome InvestOutcome;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;

    } // stDiscDet1

    /// <summary>
    /// Same key pair as stDiscDet1 plus date, time, location, interviewer and two witnesses. The
    /// time is kept in the string-valued stDiscMetTime, not in a DateTime.
    /// </summary>
    public struct stDiscDet2
    {
        public stDDId DDId;
        public stDMId DMId;
        public stDiscMetDate DiscMetDate;
        public stDiscMetTime DiscMetTime;
        public stLocOfMet LocationOfMet;
        public stNameOfInterviewer NameOfIntr;
        public stEmpWitness EmpWitness;
        public stCompWitness CompWitness;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    } // stDiscDet2

    public struct stDiscDet3
    {
        public stDDId DDId;
        public stDMId DMId;
        public stDiscOutcome DiscOutcome;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    } // stDiscDet3

    /// <summary>
    /// Reuses stDiscMetDate and stDiscMetTime under the names AppealDate and Appealtime, so the
    /// field name, not the type, tells these apart from stDiscDet2's. Otherwise it matches
    /// stDiscDet2 with AppealRecDate added.
    /// </summary>
    public struct stDiscDet4
    {
        public stDDId DDId;
        public stDMId DMId;
        public stDiscMetDate AppealDate;
        public stDiscMetTime Appealtime;
        public stLocOfMet LocationOfMet;
        public stNameOfInterviewer NameOfIntr;
        public stEmpWitness EmpWitness;
        public stCompWitness CompWitness;
        public stAppealRecDate AppealRecDate;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;

    } // stDiscDet4

    /// <summary>
    /// Same shape as stDiscDet3, with its outcome held in the int-valued stDiscOutcome under the
    /// name AppealOutcome.
    /// </summary>
    public struct stDiscDet5
    {
        public stDDId DDId;
        public stDMId DMId;
        public stDiscOutcome AppealOutcome;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    } // stDiscDet5

    /// <summary>
    /// Master composite that holds scalar field structs by value and five lists of detail
    /// composites by reference. default(stDiscDetMaster) leaves all five lists null. Copying the
    /// master gives two structs that point at the same lists, so an Add through one copy shows
    /// through the other.
    /// </summary>
    public struct stDiscDetMaster
    {
        public stDMId DMId;
        public stDiscReason DiscReason;
        public stDiscLiveWarn DiscLiveWarning;
        public stInvestMetDate InvestMetDate;
        public stInvestMetTime InvestMetTime;
        public stLocOfMet LocationOfMet;
        public stNameOfInterviewer NameOfIntr;
        public stEmpWitness EmpWitness;
        public stCompWitness CompWitness;
        public stSusDate SuspDate;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
        /// <summary>
        /// Must be set with new List&lt;stDiscDet1&gt;() before Add, or Add throws
        /// NullReferenceException. Elements are structs, so list[0].DDId.vValue = 1 does not
        /// compile. Read the element, change it and store it back: var x = list[0]; x.DDId.vValue =
        /// 1; list[0] = x.
        /// </summary>
        public List<stDiscDet1> DiscDet1;
        public List<stDiscDet2> DiscDet2;
        public List<stDiscDet3> DiscDet3;
        public List<stDiscDet4> DiscDet4;
        /// <summary>
        /// The same null-until-assigned and read-modify-write rules apply to each of DiscDet2
        /// through DiscDet5.
        /// </summary>
        public List<stDiscDet5> DiscDet5;
    } // stDiscDetMaster

    public struct stDiscLiveWarn
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDiscLiveWarn

    public struct stDiscMetDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stDiscMetDate

    public struct stDiscMetTime
    {
        /// <summary>
        /// Time is held as a string, not a DateTime or TimeSpan, so it can only be ordered or
        /// compared after parsing. Compared as strings, "9:00" sorts after "10:00".
        /// </summary>
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDiscMetTime

    public struct stDiscOutcome
    {
        /// <summary>
        /// int outcome. stDISOutcome holds a string, so the two outcome structs are not
        /// interchangeable.
        /// </summary>
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDiscOutcome

    public struct stDiscReason
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDiscReason

    /// <summary>
    /// Large composite of field structs plus one list of detail structs. Some member types repeat
    /// in stDisciplinaryDetail, so a value can sit both on the header and in list entries. Both
    /// copies stay independent once stored, because both are held by value.
    /// </summary>
    public struct stDisciplinary
    {
        public stDISId DISId;
        public stDISReason DISReason;
        public stDISOutRelWar DISOutRelWar;
        public stDISInvestigationDt DISInvestigationDt;
        public stDISInvestigator DISInvestigator;
        public stDISSuspensionDt DISSuspensionDt;
        public stDISDisciplinaryDt DISDisciplinaryDt;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;

        /// <summary>
        /// AssTo uses the string-valued stDISAssignToName, whereas stDisciplinaryDetail uses the
        /// int-valued stDISAssignTo, so moving the value between them needs a conversion.
        /// </summary>
        public stDISAssignToName AssTo;
        public stDISFollowDt DISFollowDt;
        public stDISStatus DISStatus;
        public stDISInterviewer DISInterviewer;
        public stDISCmpWitness DISCmpWitness;
        public stDISEmpWitness DISEmpWitness;
        public stDISOutcome DISOutcome;
        public stDISComments DISComments;
        public stDISOutcomeLtrSent DISOutcomeLtrSent;
        /// <summary>
        /// Null until assigned. List entries are struct copies, so changing a detail means
        /// replacing the element at its index. Copying the parent stDisciplinary shares this list
        /// between both copies.
        /// </summary>
        public List<stDisciplinaryDetail> DiscDetailList;
        public stDISDoc DISDoc;

    } // stDisciplinary

    /// <summary>
    /// Holds the follow-up fields that stDisciplinary also carries, so one header can keep a list
    /// of these detail entries. Every member is a field struct held by value.
    /// </summary>
    public struct stDisciplinaryDetail
    {
        public stDISInterviewer DISInterviewer;
        public stDISCmpWitness DISCmpWitness;
        public stDISEmpWitness DISEmpWitness;
        public stDISOutcome DISOutcome;
        public stDISOutcomeLtrSent DISOutcomeLtrSent;
        public stDISFollowDt DISFollowDt;
        public stDISStatus DISStatus;
        public stDISAssignTo DISAssignTo;
        public stDISComments DISComments;
        public stDISDoc DISDoc;

    } // stDisciplinaryDetail

    public struct stDisplayName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDisplayName

    /// <summary>
    /// Composite of document fields followed by four string-valued path field structs. All thirteen
    /// members are copied whenever the struct is assigned.
    /// </summary>
    public struct stDocuments
    {
        public stDMSId DMSId;
        public stDMSActionStatus DMSActionStatus;
        public stDMSTitle DMSTitle;
        public stDMSType DMSType;
        public stDMSTypeName DMSTypeName;
        public stDMSDoc DMSDoc;
        public stDMSRemark DMSRemark;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;

        /// <summary>
        /// Each path member is a separate field struct with its own vValue and vOldValue strings,
        /// each null until assigned.
        /// </summary>
        public stImageEdPath ImageEdPath;
        public stImageDelPath ImageDelPath;
        public stIconPath IconPath;
        public stDwnldIconPath DwnldIconPath;

    } // stDocuments

    public struct stDriverLicense
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDriverLicense

    public struct stDuId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stDuId

    public struct stDwnldIconPath
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stDwnldIconPath

    public struct stECSDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stECSDate

    public struct stEEAPassId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEEAPassId

    public struct stEHAddress
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEHAddress

    public struct stEHDescription
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEHDescription

    public struct stEHEmployerId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEHEmployerId

    public struct stEHEmployerName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEHEmployerName

    public struct stEHFDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stEHFDate

    public struct stEHJobTitle
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEHJobTitle

    public struct stEHLeaveReason
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEHLeaveReason

    public struct stEHSalay
    {
        /// <summary>
        /// double value. Unlike the int and string fields, a default of 0.0 here is a valid amount
        /// rather than an empty marker.
        /// </summary>
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    } // stEHSalay

    public struct stEHTDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stEHTDate

    public struct stETAwareBody
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stETAwareBody

    public struct stETFDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stETFDate

    public struct stETGrade
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stETGrade

    public struct stETId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stETId

    public struct stETInstitution
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stETInstitution

    public struct stETQualification
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stETQualification

    public struct stETTDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stETTDate

    /// <summary>
    /// Composite of seven field structs with no CreatedBy or CreatedOn pair, unlike stExpItemList
    /// and the disciplinary composites. Its from and to dates default to DateTime.MinValue until
    /// set.
    /// </summary>
    public struct stEduTraining
    {
        public stETId ETId;
        public stETQualification ETQualification;
        public stETInstitution ETInstitution;
        public stETAwareBody ETAwareBody;
        public stETFDate ETFDate;
        public stETTDate ETTDate;
        public stETGrade ETGrade;
    } // stEduTraining

    public struct stEffectiveFrom
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stEffectiveFrom

    public struct stEmailId
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmailId

    public struct stEmergencyAdd
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmergencyAdd

    public struct stEmergencyAdd2
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmergencyAdd2

    public struct stEmergencyAdd3
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmergencyAdd3

    public struct stEmergencyPostcode
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmergencyPostcode

    public struct stEmpCode
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmpCode

    public struct stEmpMob
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmpMob

    /// <summary>
    /// With 24 nested field structs this is the widest composite here, and every assignment or
    /// by-value argument copies all of them. Passing it with ref lets a callee's changes reach the
    /// caller's copy, and passing it with in avoids the copy for read-only use.
    /// </summary>
    public struct stEmpOnLeave
    {
        public stLeaveName LeaveName;
        public stColorCode ColorCode;
        public stCode Code;
        public stLeaveId LeaveId;
        public stLeaveReqId LeaveReqId;
        public stLeaveIncludeId LeaveIncludeId;
        public stLeaveFDt FromDate;
        public stLeaveTDt ToDate;
        public stAction Action;
        public stCreatedBy CreatedBy;
        /// <summary>
        /// Spelled Createdon, not CreatedOn as in the other composites. C# member names are
        /// case-sensitive, so code written for the others does not compile against this one.
        /// </summary>
        public stCreatedOn Createdon;

        /// <summary>
        /// These members come from types not shown here, and their value types cannot be read off
        /// this code.
        /// </summary>
        public stTotalConEarnHours TotalConHrs;
        public stTotalEarnHours TotalEarnHrs;
        public stSpentHours SpentHours;
        public stAllocatedDays AllocatedDays;
        public stSpentDays SpentDays;
        public stAvailableDays AvailableDays;
        public stLeaveHours LeaveHours;
        public stLeaveMinutes LeaveMinutes;
        public stLeaveCost LeaveCost;

        public stJobroleId JobRoleId;
        public stJSchTotalAllow SchTotalAllow;
        public stJIgnoreBreak IgnoreBreak;
        /// <summary>
        /// stExcludeSchedule holds an int, so it takes any int and not just 0 and 1.
        /// </summary>
        public stExcludeSchedule ExcludeSchedule;
    } // stEmpOnLeave

    public struct stEmpPhone
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmpPhone

    public struct stEmpSign
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmpSign

    public struct stEmpSignDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stEmpSignDate

    public struct stEmpState
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEmpState

    public struct stEmpStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEmpStatus

    public struct stEmpStatusDate
    {
        /// <summary>
        /// DateTime value with the same DateTime.MinValue default and tick-based equality as the
        /// other date field structs.
        /// </summary>
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stEmpStatusDate

    public struct stEmpStatusNotes
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmpStatusNotes

    public struct stEmpType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEmpType

    public struct stEmpWitness
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stEmpWitness

    public struct stEneInfec
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEneInfec

    public struct stEpilepsy
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEpilepsy

    public struct stEthnicOrigin
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEthnicOrigin

    public struct stExcludeSchedule
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stExcludeSchedule

    public struct stExpDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stExpDate

    public struct stExpDoc
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stExpDoc

    public struct stExpId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stExpId

    public struct stExpItemAmt
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    } // stExpItemAmt

    public struct stExpItemDescr
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stExpItemDescr

    public struct stExpItemId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stExpItemId

    /// <summary>
    /// Composite for an expense line, with the creation pair included. The amount member is
    /// double-valued, so totals built from many lines carry floating-point rounding.
    /// </summary>
    public struct stExpItemList
    {
        public stExpItemId ExpItemId;
        public stExpItemName ExpItemName;
        public stExpItemDescr ExpItemDescr;
        /// <summary>
        /// ExpItemAmt holds a double, so sums of amounts should be compared with a tolerance rather
        /// than ==.
        /// </summary>
        public stExpItemAmt ExpItemAmt;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    } // stExpItemList

    public struct stExpItemName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stExpItemName

    public struct stExpNotes
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stExpNotes

    public struct stEyeEarGum
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stEyeEarGum

    public struct stFitBlackOut
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stFitBlackOut

    public struct stFollowUpDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stFollowUpDate

    public struct stFoodHandler
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stFoodHandler

    public struct stFoodPois
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stFoodPois

    public struct stFrom
    {
        /// <summary>
        /// stFrom holds a string, while stFromDate holds a DateTime, so the two are not
        /// interchangeable without parsing.
        /// </summary>
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stFrom

    public struct stFromDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    } // stFromDate

    public struct stFuelDistFlag
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stFuelDistFlag

    public struct stFuelId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stFuelId

    public struct stFuelTotalDist
    {
        /// <summary>
        /// double total. A default instance reads 0.0, which cannot be told apart from a real zero
        /// distance.
        /// </summary>
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    } // stFuelTotalDist

    public struct stFullPartTime
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    } // stFullPartTime

    /// <summary>
    /// Last field struct, string-valued. It keeps the same seven-field layout as the others, so
    /// shared handling by field name applies to it unchanged.
    /// </summary>
    public struct stGAction
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    } // stGAction
} // BeldeRix
