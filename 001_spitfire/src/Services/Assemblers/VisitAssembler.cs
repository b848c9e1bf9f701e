/*
 * Converts the rows of a query result table into Visit objects. GetVisitsFromDataTable yields one
 * Visit per row lazily, so each row is parsed only when the sequence is enumerated, and a bad row
 * throws at that point. Each row needs valid VisitId and PatientId text. VisitDate and Created go
 * through GetUtcDateTime with a DateTime.MinValue fallback. The six progress timestamps are
 * assigned only when their column text parses as a date; otherwise they keep whatever the Visit
 * constructor set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Spitfire.Services.Data;
using Spitfire.Sql;

namespace Spitfire.Services.Assemblers
{
    public class VisitAssembler
    {
        public static IEnumerable<Visit> GetVisitsFromDataTable(DataTable results)
        {
            foreach (DataRow visitRow in results.Rows)
            {
                yield return GetVisitFromDataRow(visitRow);
            }
        }

        private static Visit GetVisitFromDataRow(DataRow visitRow)
        {
            Visit visit = new Visit();
            // A DBNull column turns into empty text, so Guid.Parse and Int32.Parse throw a
            // FormatException here rather than skipping the row.
            visit.VisitId = Guid.Parse(visitRow["VisitId"].ToString());
            visit.PatientId = Int32.Parse(visitRow["PatientId"].ToString());
            visit.Reference = visitRow["Reference"].ToString();
            visit.VisitDate = visitRow["VisitDate"].GetUtcDateTime(DateTime.MinValue);
            visit.Created = visitRow["Created"].GetUtcDateTime(DateTime.MinValue);

            DateTime emailInviteSent = DateTime.MinValue;
            // Empty text from a DBNull fails TryParse, leaving the property unassigned. Parsing
            // uses the current culture, and the same pattern repeats for each timestamp below.
            if (DateTime.TryParse(visitRow["EmailInviteSent"].ToString(), out emailInviteSent))
            {
                visit.EmailInviteSent = emailInviteSent;
            }

            DateTime smsInviteSent = DateTime.MinValue;
            if (DateTime.TryParse(visitRow["SmsInviteSent"].ToString(), out smsInviteSent))
            {
                visit.SmsInviteSent = smsInviteSent;
            }

            DateTime inviteOpened = DateTime.MinValue;
            if (DateTime.TryParse(visitRow["InviteOpened"].ToString(), out inviteOpened))
            {
                visit.InviteOpened = inviteOpened;
            }

            DateTime demographicsChecked = DateTime.MinValue;
            if (DateTime.TryParse(visitRow["DemographicsChecked"].ToString(), out demographicsChecked))
            {
                visit.DemographicsChecked = demographicsChecked;
            }

            DateTime additionalQuestionsChecked = DateTime.MinValue;
            if (DateTime.TryParse(visitRow["AdditionalQuestionsChecked"].ToString(), out additionalQuestionsChecked))
            {
                visit.AdditionalQuestionsChecked = additionalQuestionsChecked;
            }

            DateTime preArrived = DateTime.MinValue;
            if (DateTime.TryParse(visitRow["PreArrived"].ToString(), out preArrived))
            {
                visit.PreArrived = preArrived;
            }
            return visit;
        }
    }
}
