/*
 * Declares bank-detail, document, assessment, back-pay, report-filter, hours and availability
 * records, mostly as field wrappers that pair a vValue with a vOldValue of the same type beside
 * vDatatype, vName, vRange, isRequired and isOn. Composite structs such as stLiftCandAssessment,
 * stBackpay, stOrgStructure, stNormalHour and stAdditionalInfo nest these wrappers by value, so
 * copying a composite copies every field in it. A few types break the common layout: stAbility and
 * stAvailTime have their own fields, stAge and stCity differ in one field's type or name, and
 * stAdditionalRecId also holds an ArrayList that copies share.
 */
using System;
using System.Collections;

using Core;

namespace BeldeRix
{   
    /// <summary>
    /// This and the five wrappers after it hold strings, so a value such as a number with leading
    /// zeros is kept exactly as entered rather than parsed.
    /// </summary>
    public struct stAccType
    {   
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stAccNo
    {   
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stAccName
    {   
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stBankName
    {   
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stIfsCode
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stBankAdd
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
    /// The document wrapper is string-valued, while stPzp45Consent after it holds an int, so the
    /// two need separate handling.
    /// </summary>
    public struct stPzp45Document
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
    public struct stPzp45Consent
    {        
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }
    public struct stBirthCertiDocument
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
    /// Held as a string, so no date or number parsing happens in this struct.
    /// </summary>
    public struct stBirthCertiVal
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
    /// An int-valued wrapper, so an unset status reads 0.
    /// </summary>
    public struct stCitizenshipStatus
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
    /// Holds an stCode, twenty stInput fields and an int-valued stAbilityLift. As a struct it is
    /// copied whole on assignment, so edits made to a copy taken from a collection must be stored
    /// back.
    /// </summary>
    public struct stLiftCandAssessment
    {
        public stCode Code;
        public stInput Move;
        public stInput Lift;
        public stInput Carry;
        public stInput Push;
        public stInput Pull;
        public stInput HandleChange;
        public stInput StackLoad;
        public stInput Reaching;
        public stInput KneelingCrouch;
        public stInput StraitPosturedMovementHandling;
        public stInput BendingHandChangeHandLea;
        public stInput OverSpreadingMechSkill;
        public stInput UseOfStepLadder;
        public stInput UseOfWheelBarrow;
        public stInput ClimbStepLad;
        public stInput WorkArmRais;
        public stInput HandHeldOperate;
        public stInput ComplexMainTasks;
        public stInput HandHealArmHead;
        public stInput OperatingHittingTools;
        public stAbilityLift EmployeeAbilityLift;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    }

    /// <summary>
    /// Unlike the wrappers, this has no vValue, vOldValue, vName or vDatatype. It holds only the
    /// ints vEmpAbility, vEmpRating, isRequired, isOn and length, all 0 by default.
    /// </summary>
    public struct stAbility
    {
        public int vEmpAbility;
        public int vEmpRating;
        public int isRequired;
        public int isOn;
        public int length;
    }

    public struct stAbilityLift
    {        
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stBackProb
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
    /// Groups eight wrappers: three dates (FDt, TDt, CylDt), a double amount, an int in
    /// BackPayCmmt, a string remark and an int status.
    /// </summary>
    public struct stBackpay
    {
        public stBackPayId BackPayId;
        public stBackPayFDt BackPayFDt;
        public stBackPayTDt BackPayTDt;
        public stBackPayAmt BackPayAmt;
        public stBackPayCylDt BackPayCylDt;
        public stBackPayCmmt BackPayCmmt;
        public stBackPayRemark BackPayRemark;       
        public stBackPayStatus BackPayStatus;
    }

    public struct stBackPayId
    {        
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stBackPayFDt
    {        
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }

    public struct stBackPayTDt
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
    /// The amount is a binary double, so sums can carry rounding error: adding 0.1 and 0.2 gives
    /// 0.30000000000000004, not 0.3.
    /// </summary>
    public struct stBackPayAmt
    {       
       public double vValue;
       public string vDatatype;
       public string vName;
       public int vRange;
       public int isRequired;
       public int isOn;
       public double vOldValue;
    }
    
    public struct stBackPayCylDt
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
    /// Despite sitting beside a string remark, this wrapper is int-valued.
    /// </summary>
    public struct stBackPayCmmt
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stBackPayRemark
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stBackPayStatus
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
    /// Mixes wrappers with plain fields. FilterId is a bare int, and RptType, EmpIds, vSortCol and
    /// vSortOrder are plain strings that are null until set.
    /// </summary>
    public struct stOrgStructure
    {        
        public int FilterId;
        public stFilterEmpStatus EmpStatus;
        public stFilterSalType SalType;
        
        public stDate vDate;
        /// <summary>
        /// Branch is a whole stBranch, which has a BranchName of its own, so this struct holds two
        /// independent branch-name wrappers that nothing here keeps equal.
        /// </summary>
        public stBranch Branch;
        public stBranchName BranchName;
        public string RptType;
        public string EmpIds;
        public string vSortCol;
        public string vSortOrder;

        public stCBranch CBranch;
        public stCBranchName CBranchName;
        public stCDate CDate;

        public stCForm CForm;

        public stFBranch FBranch;
        public stFBranchName FBranchName;

        public stTBranch TBranch;
        public stTBranchName TBranchName;
        public stTDate TDate;
        public stState State;

        public stCity City;

        public stRegId RegId;
        public stRegName RegName;

        public stStatus Status;
        public stFromDate FromDate;
        public stToDate ToDate;
        public stPageCount PageCount;
        public stSrNo SrNo;
        public stVisitOn VisitOn;

        public stHasBeenVisited HasBeenVisited;
        public stSORegId SORegId;
        public stSORegName SORegName;
        public stGraph Graph;
        public stFilterType FilterType;
        public stFilterEmpBranch FilterEmpBranch;

        public stFilterEmpType FilterEmpType;
        public stFilterPayType FilterPayType;
        public stTeamId TeamId;
        /// <summary>
        /// Uses the int-valued stEmpId, while EmpIds above is a single string, so the two are
        /// filled separately.
        /// </summary>
        public stEmpId EmpId;
        public stAccount Account;
    }

    /// <summary>
    /// Groups from and to times, a date, an int id and an OT status as nested wrappers, all copied
    /// with the struct.
    /// </summary>
    public struct stNormalHour
    {
        public stFromTime FromTime;
        public stToTime ToTime;
        public stDate Date;
        public stNHId NHId; 
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
        public stOtStatus OtStatus;
    }

    /// <summary>
    /// The int-valued wrapper used as stNormalHour.NHId.
    /// </summary>
    public struct stNHId
    {   
       public int vValue;
       public string vDatatype;
       public string vName;
       public int vRange;
       public int isRequired;
       public int isOn;
       public int vOldValue;
    }

    public struct stAction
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
    /// A double, so part hours fit: one and a half hours is 1.5.
    /// </summary>
    public struct stAddDeductHours
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    }

    /// <summary>
    /// This and stBlurredVision and stBowelDisorder are int-valued, so an unanswered item reads 0,
    /// the same as a stored 0.
    /// </summary>
    public struct stAngina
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
    /// Held as a string, so the value is kept as entered.
    /// </summary>
    public struct stBloodGrp
    {        
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stBlurredVision
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stBowelDisorder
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
    /// An int-valued wrapper that defaults to 0.
    /// </summary>
    public struct stCheckOT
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
    /// A single string, so more than one entry must be packed into that one text value.
    /// </summary>
    public struct stCntryVisted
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
    /// Days are doubles, so half a day is 0.5. stAllocatedDays below uses the same type, so the two
    /// can be compared or subtracted directly.
    /// </summary>
    public struct stAvailableDays
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    }
    public struct stAllocatedDays
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public double vOldValue;
    }

    /// <summary>
    /// This is not a wrapper. The from and to times are strings that callers must parse, and each
    /// weekday is a separate int that is 0 unless set.
    /// </summary>
    public struct stAvailTime
    {
        public string vFromTime;
        public string vToTime;
        public int vHourId;
        public int vMonday;
        public int vTuesday;
        public int vWednesday;
        public int vThursday;
        public int vFriday;
        public int vSaturday;
        public int vSunday;

    }
    /// <summary>
    /// vValue is an int but vOldValue is a string, so moving the current value into vOldValue needs
    /// a conversion.
    /// </summary>
    public struct stAge
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    /// <summary>
    /// The field in the vDatatype position is named vatatype here, so code that sets vDatatype on
    /// the other wrappers must use this name for stCity.
    /// </summary>
    public struct stCity
    {
        public string vValue;
        public string vatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;

    }

    /// <summary>
    /// A single string wrapper, so several languages would share one text value.
    /// </summary>
    public struct stLanguage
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
    /// Ten nested wrappers. Only AdditionalRecId contains a reference-type member, so copying this
    /// struct shares that one list.
    /// </summary>
    public struct stAdditionalInfo
    {
        public stAdditionalRecId AdditionalRecId;
        public stRefName RefName;
        public stRefCmp RefCmp;
        public stRefMobNo RefMobNo;
        public stRefAdd1 RefAdd1;
        public stRefAdd2 RefAdd2;
        public stRefAdd3 RefAdd3;
        public stRefPcode RefPcode;
        public stRefPostion RefPostion;
        public stRefRelation RefRelation;
    }

    public struct stAdditionalRecId
    {
        public int vValue;
        /// <summary>
        /// The ArrayList is null in a default struct and is shared by every copy of the struct. It
        /// stores objects, so items must be cast when read back.
        /// </summary>
        public ArrayList myArrayList;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    /// <summary>
    /// An int-valued wrapper, so the status is a number that reads 0 when unset.
    /// </summary>
    public struct stMaritalStatus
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
    /// The int-valued wrapper used as stOrgStructure.EmpId.
    /// </summary>
    public struct stEmpId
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
