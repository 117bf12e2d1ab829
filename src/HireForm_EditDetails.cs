namespace BeldeRix
{
    
    /// <summary>
    /// Each struct is a value type, so assigning one to another variable copies every field;
    /// setting vOldValue on the copy leaves the original untouched.
    /// </summary>
    public struct stWeekEndPayRate
    {
        /// <summary>
        /// Existing field comments carry over unchanged across every struct here; vValue and
        /// vOldValue must stay the same type so the two can be compared to detect a change.
        /// </summary>
        public double vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public double vOldValue; //For Detecting change
    }

    public struct stWitnessName
    {
        /// <summary>
        /// String fields default to null, so vValue and vOldValue can both be null on a fresh
        /// struct and code reading them must allow for that.
        /// </summary>
        public string vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public string vOldValue; //For Detecting change
    }

    public struct stWitnessSignDate
    {
        /// <summary>
        /// A default struct holds DateTime.MinValue here, so an unset date and its unset old value
        /// compare equal and show no change.
        /// </summary>
        public System.DateTime vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public System.DateTime vOldValue; //For Detecting change
    }

    public struct stWorkPermit
    {
        /// <summary>
        /// Int fields default to zero, so a fresh struct reads as value 0 with isRequired and isOn
        /// also 0.
        /// </summary>
        public int vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public int vOldValue; //For Detecting change
    }

    public struct stchkECS
    {
        public int vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public int vOldValue; //For Detecting change
    }

    public struct stchkPZP46
    {
        public int vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public int vOldValue; //For Detecting change
    }

    public struct stchkPZPassport
    {
        public int vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public int vOldValue; //For Detecting change
    }

    public struct stchkPZWorkPermit
    {
        public int vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public int vOldValue; //For Detecting change
    }

    public struct stchkStep3Copy1
    {
        public int vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public int vOldValue; //For Detecting change
    }


    public struct stchkStep3Copy2
    {
        public int vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public int vOldValue; //For Detecting change
    }

    /// <summary>
    /// Same layout as stWitnessName; the two differ only by type name, so they cannot be assigned
    /// to each other without copying field by field.
    /// </summary>
    public struct ststateabbreviation
    {
        public string vValue; //Stand for value
        public string vDatatype; //Stand for table name
        public string vName; //Stand for column name
        public int vRange; //Stand for employee range
        public int isRequired; //Stand for Mandotory or Not
        public int isOn; //ActiveOn  - if = 0 then mostly not execute any script
        public string vOldValue; //For Detecting change
    }


}
