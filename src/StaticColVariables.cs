/*
 * Declares plain value types for form-style fields and has no methods, constructors or validation,
 * so every rule about these fields is kept by the code that fills and reads them. Most structs are
 * leaves that hold a typed current value in vValue, a value of the same type in vOldValue, and
 * metadata in vDatatype, vName, vRange, isRequired and isOn. A smaller set of composite structs
 * groups leaves into records, and stPerMaster adds three lists of detail records. Assignment and
 * by-value passing copy each field, but List and string members copy only their reference.
 */
using System;
using System.Collections.Generic;


namespace BeldeRix
{
	 /// <summary>
	 /// The leaf layout that most structs below repeat: vValue and vOldValue share one type and the
	 /// other five fields are metadata. Here both values are doubles and start at 0.0, so a fresh
	 /// instance shows no difference between them. stPay embeds this type as OTPayRate.
	 /// </summary>
	 public struct stOTPayRate
    {
        /// <summary>
        /// A double, so an == test against vOldValue is exact: 0.1 + 0.2 gives 0.30000000000000004,
        /// which does not equal a stored 0.3.
        /// </summary>
        public double vValue;
        /// <summary>
        /// Plain text with no link to the CLR type of vValue, so nothing stops it from naming a
        /// different type. Code that branches on this string has to agree with the struct it reads.
        /// </summary>
        public string vDatatype;
        /// <summary>
        /// Starts as null, so it must be assigned before any call on it, such as Length or Trim.
        /// </summary>
        public string vName;
        /// <summary>
        /// An int with no bounds check in this struct; it starts at 0 and accepts any value,
        /// negatives included.
        /// </summary>
        public int vRange;
        /// <summary>
        /// isRequired and isOn are ints rather than bools, so they can hold more than two states;
        /// both start at 0 and nothing here restricts them.
        /// </summary>
        public int isRequired;
        public int isOn;
		/// <summary>
		/// Has the same type as vValue, so copying vValue here before changing it keeps both
		/// readable side by side; struct assignment copies the double itself.
		/// </summary>
		public double vOldValue;
    }
   
     /// <summary>
     /// Integer variant of the leaf layout. Both values start at 0, so a stored 0 cannot be told
     /// apart from a field that was never set.
     /// </summary>
     public struct stOldContractId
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
	/// DateTime variant: an unset vValue or vOldValue equals DateTime.MinValue, so code that needs
	/// to detect an absent date has to test for that value explicitly.
	/// </summary>
	public struct stOldContractStartDate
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
	    /// Identical field for field to stOldContractStartDate, yet a separate type, so one cannot
	    /// be assigned to the other without copying each field.
	    /// </summary>
	    public struct stOnLeave
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
     public struct stOptOutPension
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
	 /// stOtherDoc holds an int while stOtherDocument below holds a string; the similar names do
	 /// not share a value type.
	 /// </summary>
	 public struct stOtherDoc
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
    /// String variant: vValue and vOldValue start as null, not empty, so vValue.Length on a fresh
    /// instance throws NullReferenceException; string.IsNullOrEmpty covers both the unset case and
    /// the empty case.
    /// </summary>
    public struct stOtherDocument
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		/// <summary>
		/// Strings are immutable, so later assignments to vValue never alter the text held here.
		/// </summary>
		public string vOldValue;
    }
    public struct stOtherName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		 public string vOldValue;
    }
    public struct stOtherVal
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stP45
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stP45Document
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stP46
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stP60Document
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
    /// stPDId and stPMId are integer leaves that stPerDet1, stPerDet2 and stPerDet3 each embed
    /// together, while stPerMaster embeds stPMId alone.
    /// </summary>
    public struct stPDId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stPMId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stPSP45
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPSP46
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPZSSPQuali
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public double vOldValue;
    }
    public struct stPassDocument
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
    /// stPassExpireDate and stPassIssueDate are separate DateTime leaves. Nothing here requires the
    /// issue date to come first, and both start at DateTime.MinValue.
    /// </summary>
    public struct stPassExpireDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stPassIssueDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stPassport
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPassportNumber
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPassword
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
    /// A composite of ten pay leaves with no metadata of its own. Assignment copies nested structs
    /// by value: after a = b; a.PayRate.vValue = 12.5; the value in b.PayRate.vValue is unchanged.
    /// </summary>
    public struct stPay
    {
      
        public stPayRate PayRate;
        public stHourlyPayRate HourlyPayRate;
        public stDailyPayRate DailyPayRate;
        public stPayPatternId PayPatternId;
        public stPayPattern PayPattern;
        /// <summary>
        /// PayFromDate and PayToDate are independent and no order between them is enforced; when
        /// both are untouched they hold the same DateTime.MinValue.
        /// </summary>
        public stPayFromDt PayFromDate;
        public stPayToDt PayToDate;
        public stWeekEndPayRate WeekEndPayRate;
        public stHolidayPayRate HolidayPayRate;
        /// <summary>
        /// Uses stOTPayRate, whose layout matches stPayRate field for field.
        /// </summary>
        public stOTPayRate OTPayRate;

    }
    public struct stPayFromDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stPayPattern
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
    /// An integer leaf that stPay holds next to the string-valued stPayPattern; nothing here keeps
    /// the two consistent.
    /// </summary>
    public struct stPayPatternId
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
    /// A double leaf embedded as stPay.PayRate. It has the same fields as stOTPayRate but is a
    /// distinct type, so the two cannot be swapped by assignment.
    /// </summary>
    public struct stPayRate
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public double vOldValue;
    }
   
    public struct stPayToDt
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
    /// stPaymentMethod and stPmtMtd further down share this integer layout but are distinct types,
    /// so values move between them only field by field.
    /// </summary>
    public struct stPaymentMethod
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
    /// Kept as a string, so leading zeros and non-digit characters survive unchanged, which an int
    /// field would not allow.
    /// </summary>
    public struct stPayrollNum
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPerAppCompWitness
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPerAppEmpWitness
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPerAppNameOfInterviewer
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPerAppealLocOfMet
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
    /// stPerDet2 pairs this date with stPerAppealMetTime, whose value is a string, so any combined
    /// date and time has to come from parsing that string onto this date.
    /// </summary>
    public struct stPerAppealMetDate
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
    /// Time held as free text with no format check. With the default null value, TimeSpan.Parse
    /// throws ArgumentNullException, and an empty string throws FormatException, so test before
    /// parsing.
    /// </summary>
    public struct stPerAppealMetTime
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
    /// An integer code; this struct records no meaning for any particular number.
    /// </summary>
    public struct stPerAppealOutcome
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stPerAppealRecDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stPerCompWitness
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
    /// A detail record that pairs a stPDId and a stPMId with one outcome plus CreatedBy and
    /// CreatedOn. Nothing here checks that its PMId matches the PMId of the stPerMaster whose list
    /// holds it.
    /// </summary>
    public struct stPerDet1
    {

        public stPDId PDId;
        public stPMId PMId;
        public stPerMeetingOutcome PerMeetingOutcome;
        public stCreatedBy CreatedBy;
         public stCreatedOn CreatedOn;
    }
    /// <summary>
    /// Field names differ from their types here: PerRecDate is a stPerAppealRecDate, PerMetDate is
    /// a stPerAppealMetDate and PerInterViwer is a stPerAppNameOfInterviewer. Map data in or out by
    /// the type.
    /// </summary>
    public struct stPerDet2
    {
        public stPDId PDId;
        public stPMId PMId;
        public stPerAppealRecDate PerRecDate;
        public stPerAppealMetDate PerMetDate;
        public stPerAppealMetTime PerMetTime;
        public stPerAppealLocOfMet PerLocation;
        public stPerAppNameOfInterviewer PerInterViwer;
        public stPerAppCompWitness PerCompWitness;
        public stPerAppEmpWitness PerEmpWitness;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    }
    /// <summary>
    /// The third detail shape: the same two identifiers plus a single integer stPerAppealOutcome.
    /// </summary>
    public struct stPerDet3
    {
        public stPDId PDId;
        public stPMId PMId;
        public stPerAppealOutcome PerAppealOutcome;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    }
    public struct stPerEmpWitness
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPerLiveWarn
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stPerLocOfMet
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
    /// The top-level record: scalar leaves plus three detail lists. The lists are null in a default
    /// instance, so each needs new List&lt;...&gt;() before Add. Copying a stPerMaster copies only
    /// the list references, so both copies then see the same items.
    /// </summary>
    public struct stPerMaster
    {
        public stPMId PMId;
        /// <summary>
        /// PerLiveWarning wraps an int leaf. The fields below use the stPer* types, not the
        /// stPerAppeal* ones found in stPerDet2.
        /// </summary>
        public stPerLiveWarn PerLiveWarning;
        public stPerMetDate InvestMetDate;
        public stPerMetTime InvestMetTime;
        public stPerLocOfMet LocationOfMet;
        public stPerNameOfInterviewer NameOfIntr;
        public stPerEmpWitness EmpWitness;
        public stPerCompWitness CompWitness;
        /// <summary>
        /// SuspDate is a stPerSusDate, which has the same layout as the separate stSusDate type.
        /// </summary>
        public stPerSusDate SuspDate;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
        /// <summary>
        /// The List&lt;T&gt; indexer returns a copy of a struct, so PerDet1[0].PDId.vValue = 5 does
        /// not compile. Read the item into a local, change it, then write it back with PerDet1[0] =
        /// item.
        /// </summary>
        public List<stPerDet1> PerDet1;
        /// <summary>
        /// PerDet2 and PerDet3 follow the same rule: read the item out, change it, then write it
        /// back.
        /// </summary>
        public List<stPerDet2> PerDet2;
        public List<stPerDet3> PerDet3;
    }
    public struct stPerMeetingOutcome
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
    /// Used as stPerMaster.InvestMetDate. Its companion InvestMetTime is the string-valued
    /// stPerMetTime, the same split of a date and a text time as the stPerAppealMet pair.
    /// </summary>
    public struct stPerMetDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stPerMetTime
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPerNameOfInterviewer
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPerSusDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stPermit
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
    /// stPhyMentConditn holds an int while stPhyMentConditnDet below holds a string; the same
    /// int-and-string pairing recurs in stPreMedi with stPreMediDet and in stSufIllness with
    /// stSufIllnessDet.
    /// </summary>
    public struct stPhyMentConditn
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stPhyMentConditnDet
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPmtMtd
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
    /// Kept as a string, so spacing and letters are stored exactly as entered; nothing here
    /// normalises case or whitespace.
    /// </summary>
    public struct stPostcode
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stPreMedi
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stPreMediDet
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
    /// stPrevEmp is an int leaf, stPrevEmployeement is a string leaf and stPrevEmployment is a
    /// composite; only the last groups several fields.
    /// </summary>
    public struct stPrevEmp
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stPrevEmployeement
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
    /// A record of nine EH-prefixed fields with no metadata of its own. Each field name matches its
    /// type name without the st prefix.
    /// </summary>
    public struct stPrevEmployment
    {
        public stEHEmployerId EHEmployerId;
        public stEHEmployerName EHEmployerName;
        public stEHJobTitle EHJobTitle;
        public stEHAddress EHAddress;
        public stEHFDate EHFDate;
        public stEHTDate EHTDate;
        public stEHSalay EHSalay;
        public stEHDescription EHDescription;
        public stEHLeaveReason EHLeaveReason;
    }
    public struct stPrevSurName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stProbationEDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stPwdAppr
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
    /// stRFId is string-valued while stRId just below is an int; the close names do not share a
    /// type.
    /// </summary>
    public struct stRFId
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stReEmployee
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stRecDiaVomit
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stRecSkin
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
    /// stRefAdd1 to stRefAdd3 are three string leaves with identical layouts. An unused line stays
    /// null by default, not empty.
    /// </summary>
    public struct stRefAdd1
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRefAdd2
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRefAdd3
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRefCmp
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRefMobNo
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRefName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRefPcode
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRefPostion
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
    /// stRefRec1 and stRefRec2 are int leaves, unlike the string-valued stRef* fields around them.
    /// </summary>
    public struct stRefRec1
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stRefRec2
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stRefRelation
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stReference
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
    /// stRegionId (int) and stRegionName (string) both appear in stTransfer; nothing here keeps the
    /// id and the name in step.
    /// </summary>
    public struct stRegionId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stRegionName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRelation
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stReligion
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stRemarks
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
    /// stRequestStatus and stRequestType are strings rather than ints, so == compares them by
    /// exact, case-sensitive text.
    /// </summary>
    public struct stRequestStatus
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRequestType
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRequiredDoc
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stReturnUk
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
    /// A composite with two int identifiers, RewardId and RId, plus status, name, dates, type and a
    /// double amount. RName holds a stRewardName despite its shorter field name.
    /// </summary>
    public struct stReward
    {
        public stRewardId RewardId;
        public stRId RId;
        public stRewardStatus RewardStatus;
        public stRewardName RName;
        /// <summary>
        /// RewardStDate and RewardEndDate are independent dates; an end date earlier than the start
        /// date is not rejected here.
        /// </summary>
        public stRewardStDate RewardStDate;
        public stRewardEndDate RewardEndDate;
        public stRewardType RewardType;
        /// <summary>
        /// A double, so sums can drift: adding 0.1 ten times gives 0.9999999999999999, not 1. Round
        /// amounts before displaying them.
        /// </summary>
        public stRewardAmt RewardAmt;
    }
    public struct stRewardAmt
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public double vOldValue;
    }
    public struct stRewardBenefitDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stRewardDesc
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRewardEndDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stRewardId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stRewardName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stRewardStDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stRewardStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stRewardType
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
    /// A second reward-shaped record that shares stRewardId with stReward but carries a benefit
    /// date and a description instead; RewardDescc holds a stRewardDesc.
    /// </summary>
    public struct stRewards
    {
        public stRewardId RewardId;
        public stRewardBenefitDt RewardBenefitDt;
        public stRewardDesc RewardDescc;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
    }
    public struct stRoleId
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
    /// An integer leaf that stTransfer embeds under the lower-case field name id.
    /// </summary>
    public struct stRowId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stSocRollNo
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
    /// A string value, so a code that begins with zero keeps that digit; an int field would turn
    /// "012" into 12.
    /// </summary>
    public struct stSortCode
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stSpecialNeed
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
    /// stSpentDays and stSpentHours hold doubles, so fractions such as 1.5 are kept. Casting to int
    /// truncates toward zero, so 1.5 becomes 1.
    /// </summary>
    public struct stSpentDays
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public double vOldValue;
    }
    public struct stSpentHours
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public double vOldValue;
    }
    public struct stStatusName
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
    /// stStep2Ques1 to stStep2Ques6 are six distinct types with the same int layout, so they cannot
    /// share one typed array or one non-generic method without copying their fields.
    /// </summary>
    public struct stStep2Ques1
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stStep2Ques2
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stStep2Ques3
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stStep2Ques4
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stStep2Ques5
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stStep2Ques6
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stStudentLoan
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stSufIllness
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stSufIllnessDet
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
    /// Same layout as stPerSusDate, yet a separate type.
    /// </summary>
    public struct stSusDate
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
    /// Within these structs, only stTransfer embeds it, as BranchCode.
    /// </summary>
    public struct stTBranchCode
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
    /// Kept as a string, so letters and digits are stored exactly as given; no pattern is checked
    /// here.
    /// </summary>
    public struct stTaxCode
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
    /// stTeamId (int), stTeamName (string) and stTeamStartDate (DateTime) share one field layout;
    /// only the types of vValue and vOldValue change.
    /// </summary>
    public struct stTeamId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stTeamName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stTeamStartDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stTeleNo
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stTempAddress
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
    /// stTo is a string leaf, distinct from the DateTime-valued stToDate that follows.
    /// </summary>
    public struct stTo
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stToDate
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
    /// stTotalConEarnHours and stTotalEarnHours are double leaves, so compare vValue with vOldValue
    /// using a tolerance rather than ==.
    /// </summary>
    public struct stTotalConEarnHours
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public double vOldValue;
    }
    public struct stTotalEarnHours
    {
        public double vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public double vOldValue;
    }
    public struct stTown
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
    /// A mixed record: nested leaves for branch, region, dates and status, plus its own vDatatype,
    /// vName, vRange, isRequired, isOn and a string vOldValue, but no vValue. Code that treats each
    /// struct here as a value with metadata must handle this one separately.
    /// </summary>
    public struct stTransfer
    {
        public stBranchId Branch;
        /// <summary>
        /// id and status are lower-case, unlike the other fields; reflection or serialisation that
        /// matches names case-sensitively sees them that way.
        /// </summary>
        public stRowId id;
        public stBranchStatus BranchStatus;
        public stBranchName BranchName;
        public stTBranchCode BranchCode;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
        public stDeviceDuId DuId;
        /// <summary>
        /// FromDate and ToDate are independent and nothing here orders them; TransferDate is a
        /// third, separate date.
        /// </summary>
        public stFromDate FromDate;
        public stToDate ToDate;
        public stRegionId RegionId;
        public stRegionName RegionName;
        public stTransferDate TransferDate;
        public stTransferDeviceReq DeviceReq;
        public stTransferReqComp DeviceReqComp;
        public stStatusName status;
        /// <summary>
        /// A bare int rather than a leaf struct, so it carries no metadata or previous value; it
        /// starts at 0.
        /// </summary>
        public int IsPrimary;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		/// <summary>
		/// A string even though the struct has no vValue to pair it with.
		/// </summary>
		public string vOldValue;
    }
    public struct stTransferDate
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
    /// stTransferDeviceReq and stTransferReqComp are DateTime leaves, embedded in stTransfer as
    /// DeviceReq and DeviceReqComp.
    /// </summary>
    public struct stTransferDeviceReq
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stTransferReqComp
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
    /// A composite whose v-prefixed fields hold whole leaf structs, not plain values. It adds its
    /// own isRequired, isOn and a length int, but no vName, vDatatype or vRange.
    /// </summary>
    public struct stUniform
    {
        public stUnifromId vUnifromId;
        public stUnifromName vUnifromName;
        public stUnifromIssueDt vUnifromIssueDt;
        public stUnifromReturnDt vUnifromReturnDt;
        /// <summary>
        /// vUnifromNOFIssue and vUnifromNOFReturn hold separate ints, and vUnifromAgreedDiff is a
        /// third int; none is computed from the others in this struct.
        /// </summary>
        public stUnifromNOFIssue vUnifromNOFIssue;
        public stUnifromNOFReturn vUnifromNOFReturn;
        public stUnifromAgreedDiff vUnifromAgreedDiff;
        public stUniformStatus vUniformStatus;
        public int isRequired;
        public int isOn;
        /// <summary>
        /// Starts at 0, and nothing in this struct updates it.
        /// </summary>
        public int length;
    }
    /// <summary>
    /// stUniformReturned and stUniformString are leaves that stUniform does not embed.
    /// </summary>
    public struct stUniformReturned
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stUniformStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stUniformString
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
    /// The Unifrom spelling is part of seven type names from here on, so a search for Uniform
    /// misses them.
    /// </summary>
    public struct stUnifromAgreedDiff
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stUnifromId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stUnifromIssueDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stUnifromNOFIssue
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stUnifromNOFReturn
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stUnifromName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stUnifromReturnDt
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stUploadDoc
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stVehName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public string vOldValue;
    }
    public struct stVehType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public int vOldValue;
    }
    public struct stVisaDocument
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
    /// stVisaExpireDate and stVisaIssueDate are independent DateTime leaves; no order between them
    /// is checked.
    /// </summary>
    public struct stVisaExpireDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stVisaIssueDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
		public DateTime vOldValue;
    }
    public struct stVisaNumber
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
    /// stVisaType is an int leaf while stVisaNumber above is a string.
    /// </summary>
    public struct stVisaType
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
    /// The last integer leaf; as with the others, 0 is both the default and a storable value.
    /// </summary>
    public struct stWTDOption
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
