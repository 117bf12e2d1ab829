namespace BeldeRix
{
    /// <summary>Actions on an expense or petty-cash claim (Add_Exp.setExpJson).</summary>
    public enum enumApprovalStatus
    {
        Pending = 1,
        Audit = 2,
        Decline = 3,
        Approve = 4,
        Correction = 5,
        Complete = 6
    }

    /// <summary>Actions and flags of a fuel claim (Add_Fuel); some values repeat.</summary>
    public enum EFlag
    {
        New_Request = 1,
        Resubmit = 2,
        Decline = 3,
        Approve = 4,
        Pending = 5,
        WebAppDecline = 6,
        WebAppApprove = 5,
        Delete = 3,
        Approved = 1
    }

    /// <summary>Notice bodies of Add_Exp.NotiMailBody.</summary>
    public enum NotifyTypes
    {
        New_request = 1,
        Resubmit = 2,
        Approved = 2
    }

    public enum AppWebFlag
    {
        WebApp = 1
    }

    /// <summary>Status of a request master.</summary>
    public enum Status
    {
        Approved = 1,
        Declined = 2,
        Reimbursed = 4
    }

    public class ExpFuelEnum
    {
        public enum ReqType
        {
            Expense = 1,
            PettyCash = 2,
            Fuel = 3,
            CarDetails = 4,
            BpNumber = 5,
            CreditCard = 6
        }
    }
}
