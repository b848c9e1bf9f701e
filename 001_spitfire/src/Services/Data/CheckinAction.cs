namespace Spitfire.Services.Data
{
    /// <summary>
    /// These are the various actions that the user takes on each state
    /// and we keep track of these events in the CheckinStateLog table.
    /// </summary>
    public enum CheckinAction
    {
        /// <summary>
        /// Values are logged to CheckinStateLog, so keep the numbers fixed. No member is 0, so
        /// default(CheckinAction) has no name.
        /// </summary>
        Unknown = -1,

        InputDataOrButton = 1,
        Finished = 2,
        RedirectedToReception = 3,
        Restarted = 4,
        Timeout = 5,
        NotFound = 6,
        CheckinSuccess = 7,
        FoundInvalidAppointment = 8,
        FoundAppointment = 9,
        ChangeLanguage = 10,
        IncorrectArea = 11,
        PaginateNext = 12,
        PaginatePrev = 13,
        ClinicBlocked = 14,
        LocationNotFound = 15,
        ClinicNotFound = 16,
        AreaNotFound = 17,
        FirstCheckinNotAllowed = 18,
        SecondCheckinNotAllowed = 19,
        NotCalledForSecondCheckIn = 20,
        SkipDemographicCheck = 21,
        HighVisSelected = 22

    }
}
