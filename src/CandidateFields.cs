/*
 * Declares flat value-type records that each hold a current value in vValue beside an earlier
 * value of the same type in vOldValue, plus a name, a datatype string, a range and two int flags.
 * The value type differs between records: int, string or DateTime. The records have no methods, so
 * every rule about them lives in the code that fills and reads them. Being structs, they are
 * copied on assignment, so changing a copy taken from a composite leaves the composite's own field
 * unchanged.
 */
using System;

namespace BeldeRix
{
    // Field records used by the composites of ClsCandidate.cs, in the same shape as the others.

    public struct stInput
    {
        /// <summary>
        /// vValue and vOldValue always share one type within a record, so the two can be compared
        /// or swapped directly. In stInput both are int, and a default instance holds 0 in each.
        /// </summary>
        public int vValue;
        /// <summary>
        /// vDatatype is only a string, and the compiler does not tie it to the real type of vValue.
        /// Keeping the two in agreement is up to the code that fills the record.
        /// </summary>
        public string vDatatype;
        public string vName;
        /// <summary>
        /// vRange is a plain int with no bounds enforced here, so any value can be stored, zero and
        /// negatives included.
        /// </summary>
        public int vRange;
        /// <summary>
        /// isRequired and isOn are int rather than bool, so they accept any int. A default instance
        /// starts with both at 0.
        /// </summary>
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    /// <summary>
    /// stFilterEmpStatus has exactly the fields of stInput, but the two are distinct struct types.
    /// One cannot be assigned to the other without copying field by field.
    /// </summary>
    public struct stFilterEmpStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stFilterSalType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stDate
    {
        /// <summary>
        /// DateTime cannot be null, so a default stDate holds DateTime.MinValue in both vValue and
        /// vOldValue. A date that was never set reads as that value.
        /// </summary>
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }

    /// <summary>
    /// stCBranch holds an int value and stCBranchName holds a string one. They are separate
    /// records, so setting one leaves the other unchanged.
    /// </summary>
    public struct stCBranch
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stCBranchName
    {
        /// <summary>
        /// String fields start as null in a default instance. Calling a member such as Length on
        /// vValue or vOldValue before they are set throws NullReferenceException.
        /// </summary>
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stCDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }

    public struct stCForm
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stFBranch
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stFBranchName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stTBranch
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stTBranchName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stTDate
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }

    public struct stState
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stRegId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stRegName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stPageCount
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stSrNo
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stVisitOn
    {
        public DateTime vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public DateTime vOldValue;
    }

    public struct stHasBeenVisited
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stSORegId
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
    /// stSORegId and stSORegName follow the same int and string pairing as stRegId and stRegName,
    /// again as independent records.
    /// </summary>
    public struct stSORegName
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stGraph
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stFilterType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stFilterEmpBranch
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stFilterEmpType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stFilterPayType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stAccount
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stFromTime
    {
        /// <summary>
        /// vValue here is a string, not DateTime or TimeSpan, so any text is accepted on
        /// assignment. No parsing or range check takes place in this record.
        /// </summary>
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stToTime
    {
        /// <summary>
        /// stToTime mirrors stFromTime field for field, so comparing two of these compares their
        /// text, not a time of day.
        /// </summary>
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stOtStatus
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
