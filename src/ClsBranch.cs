/*
 * Declares the branch record stBranch and three of the wrappers it nests. stBranchId and
 * stBranchStatus hold ints and stBranchName holds a string, each with a vOldValue of the same
 * type. stBranch nests these wrappers and also carries wrapper-style fields directly at its own
 * top level.
 */
using System.Data.SqlClient;
using Core;

namespace BeldeRix
{
    /// <summary>
    /// Besides its nested wrappers, stBranch has its own vDatatype, vName, vRange, isRequired, isOn
    /// and a string vOldValue, so it can be handled like a single wrapper.
    /// </summary>
    public struct stBranch
    {
        public stBranchId Branch;
        public stRowId id;
        public stBranchStatus BranchStatus;
        public stBranchName BranchName;
        public stTBranchCode BranchCode;
        public stCreatedBy CreatedBy;
        public stCreatedOn CreatedOn;
        public stDeviceDuId DuId;
        public stFromDate FromDate;
        public stToDate ToDate;
        public stRegionId RegionId;
        public stRegionName RegionName;
        /// <summary>
        /// IsPrimary is a bare int with no wrapper, so it has no name or required setting of its
        /// own and reads 0 in a default stBranch.
        /// </summary>
        public int IsPrimary;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public string vOldValue;
    }

    public struct stBranchId
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stBranchStatus
    {
        public int vValue;
        public string vDatatype;
        public string vName;
        public int vRange;
        public int isRequired;
        public int isOn;
        public int vOldValue;
    }

    public struct stBranchName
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
