/*
 * Pairs a string vValue with a string vOldValue, alongside vDatatype, vName, vRange, isRequired
 * and isOn.
 */
using System.Data.SqlClient;

using Core;

namespace BeldeRix
{
    public struct stColorCode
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
