#region


#endregion

using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Net.Configuration;
using System.Net.Mail;

namespace Common
{
    /// <summary>
    /// Per-account utilities: links, mail, settings and date formats. Failures set ErrorFlag and
    /// ErrorLog and return "", false, 0 or null.
    /// </summary>
    public class clsComman
    {
        private Core.ClsSQLHelper ocSql;
        private bool cErrorFlag;
        private string cErrorLog;

        public clsComman(int AccountId)
        {
            ocSql = new Core.ClsSQLHelper(AccountId);
        }

        public bool ErrorFlag
        {
            get { return cErrorFlag; }
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
        }

        private void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        /// <summary>
        /// Returns the fixed base address, which ends with a double slash.
        /// </summary>
        public string GetURL()
        {
            return "https://sys1.wms-host.example//";
        }

        /// <summary>
        /// The download address of a module's upload folder; AccountId/EmpId/File is appended to it.
        /// </summary>
        public string GetFilePath(string folder)
        {
            return ConfigurationManager.AppSettings["FileURL"] + folder;
        }

        /// <summary>
        /// The page address a notice links to, from the host's setting of that name.
        /// </summary>
        public string GetActionURL(string key)
        {
            ClearErrors();
            string url = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(url))
            {
                cErrorFlag = true;
                cErrorLog = "GetActionURL : no address for " + key;
                return "";
            }
            return url;
        }

        /// <summary>
        /// Sends an HTML mail with the host's mail settings.
        /// </summary>
        public bool MailNotification(string subject, string toAddress, string htmlBody)
        {
            try
            {
                ClearErrors();
                SmtpSection smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                using (MailMessage mail = new MailMessage(smtp.From, toAddress, subject, htmlBody))
                {
                    mail.IsBodyHtml = true;
                    // Mono's SmtpClient does not read the delivery method and pickup folder from the config.
                    SmtpClient client = new SmtpClient();
                    client.DeliveryMethod = smtp.DeliveryMethod;
                    client.PickupDirectoryLocation = smtp.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    client.Send(mail);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "MailNotification : " + ex.Message;
                return false;
            }
        }

        public int GetApprovalFlowStatus(string key)
        {
            try
            {
                ClearErrors();
                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@FlowKey", SqlDbType.VarChar, 100);
                parameters[0].Value = key;
                return Convert.ToInt32(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, "spGetApprovalFlowStatus", parameters));
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetApprovalFlowStatus : " + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// The short date and time pattern of the locale.
        /// </summary>
        public string GetDateFormate(int localeId)
        {
            try
            {
                ClearErrors();
                DateTimeFormatInfo format = new CultureInfo(localeId).DateTimeFormat;
                return format.ShortDatePattern + " " + format.ShortTimePattern;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetDateFormate : " + ex.Message;
                return null;
            }
        }

        public string DisplayDateTimeFormate(int localeId, string format, DateTime value)
        {
            return value.ToString(format, new CultureInfo(localeId));
        }
    }
}
