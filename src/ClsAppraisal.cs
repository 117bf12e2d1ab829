/*
 * Declares four field wrappers in the shared vValue/vOldValue layout: stCategory, stChkPZP45 and
 * stCheckType hold ints, and stCode holds strings. stCode is the type of the Code field in
 * stLiftCandAssessment, so changing its value type also changes that assessment record.
 */
using System.Data.SqlClient;

using Core;

namespace BeldeRix
{
    public struct stCategory
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stChkPZP45
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stCheckType
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stCode
    {
        public string vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }
}
