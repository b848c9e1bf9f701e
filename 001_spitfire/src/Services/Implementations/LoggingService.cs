/*
 * Writes a LoggingData entry through the checkin_Logging_Add stored procedure and returns the
 * first cell of the first row the procedure yields, or -1 when it yields no row. Entries without a
 * session id, current state or action are rejected before any database work.
 */
using System;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Sql;

namespace Spitfire.Services.Implementations
{
    public class LoggingService : ILoggingService
    {
        public int AddLoggingData(LoggingData data)
        {
            // Only these three are required; PreviousState may be Unknown and the URL and input
            // strings may be null.
            if(data.CheckinSessionId == Guid.Empty || data.CurrentState == CheckinState.Unknown || data.Action == CheckinAction.Unknown)
            {
                throw new ArgumentException("Data.CheckinSessionId and Data.State cannot be null or empty");
            }

            int id = -1;
             
            SqlManager sqlmanager = new SqlManager();
            SqlProcedure sqlProcedure = sqlmanager.GetProcedure("checkin_Logging_Add");

            sqlProcedure["@CheckinSessionId"] = data.CheckinSessionId;
            sqlProcedure["@CurrentState"] = (int)data.CurrentState;
            sqlProcedure["@CurrentUrl"] = data.CurrentUrl;
            sqlProcedure["@Action"] = (int)data.Action;
            sqlProcedure["@DataInput"] = data.DataInput;
            sqlProcedure["@PreviousState"] = (int)data.PreviousState;
            sqlProcedure["@PreviousUrl"] = data.PreviousUrl;
            // MinValue is taken as unset, so the current time is used; either way the value is
            // stored as UTC, e.g. a local 10:00 at UTC+1 is stored as 09:00.
            sqlProcedure["@DateCreated"] = data.DateCreated != DateTime.MinValue ? data.DateCreated.ToUniversalTime() : DateTime.Now.ToUniversalTime();

            // Null or empty codes are not set as parameters at all, rather than being sent as
            // empty values.
            if(!String.IsNullOrEmpty(data.KioskCode))
            {
                sqlProcedure["@KioskCode"] = data.KioskCode;
            }
            if(!String.IsNullOrEmpty(data.AreaCode))
            {
                sqlProcedure["@AreaCode"] = data.AreaCode;
            }
            if (!String.IsNullOrEmpty(data.ClinicCode))
            {
                sqlProcedure["@ClinicCode"] = data.ClinicCode;
            }
             
            var resultTable = sqlProcedure.ExecuteTable();

            if (resultTable.Rows.Count > 0)
            {
                // Passes -1 as the fallback value, the same result as when no row comes back.
                id = SqlGuard.GetSafeValue(resultTable.Rows[0][0], -1);
            }

            return id;
        }
    }
}
