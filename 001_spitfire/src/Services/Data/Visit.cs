/*
 * Holds one visit for a patient, identified by a Guid. Created and VisitDate always hold a value.
 * Each later step's timestamp, from the invites sent through to check-in, is nullable so it can be
 * left empty.
 */
namespace Spitfire.Services.Data
{
    using System;
    using System.Collections.Generic;

    public class Visit
    {
        public Guid VisitId { get; set; }

        public int PatientId { get; set; }

        public string Reference { get; set; }

        public DateTime Created { get; set; }

        public DateTime VisitDate { get; set; }

        public DateTime? EmailInviteSent { get; set; }

        public DateTime? SmsInviteSent { get; set; }

        public DateTime? InviteOpened { get; set; }

        public DateTime? DemographicsChecked { get; set; }

        public DateTime? AdditionalQuestionsChecked { get; set; }

        public DateTime? PreArrived { get; set; }

        public DateTime? CheckedIn { get; set; }

        public IEnumerable<UserData> Appointments { get; set; }

        public Patient Patient { get; set; }
    }
}
