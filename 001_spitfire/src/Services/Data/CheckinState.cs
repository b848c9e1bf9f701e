namespace Spitfire.Services.Data
{
    /// <summary>
    /// Contains the possible states in which the check in process can be in.  
    /// When adding a new state, make sure the value here matches the Id of the state in the database.
    /// </summary>
    public enum CheckinState
    {
        /// <summary>
        /// Numbers must equal the state ids in the database, so a new state takes its database id.
        /// No member is 0, so default(CheckinState) has no name.
        /// </summary>
        Unknown = -1,

        Start = 1,
        Disclaimer = 2,
        Gender = 3,
        BirthMonth = 4,
        BirthDay = 5,
        Postcode = 6,
        ConfirmDetails = 7,
        Reception = 8,
        AppointmentLetterInstructions = 9,
        LanguageSelect = 10,
        Residency = 11,
        FutureResidency = 12,
        UKArrivalMonth = 13,
        UKArrivalDay = 14,
        WaitingRoom = 15,
        CorrectionSlip = 16,
        SelectEthnicity = 17,
        CountryLanguageSelect = 18,
        CustomQuestions = 19,
        DemographicQuestions = 20,
        HospitalNumber = 21,
        HospitalNumberEntry = 22,
        UpdateAddress = 23,
        UpdateAddressEntry = 24,
        UpdateLandlinePhone = 25,
        UpdateMobilePhone = 26,
        UpdateDisability = 27,
        UpdateGPPractice = 28,
        BirthYear = 29,
        Surname = 30,
        UpdateEmail1 = 31,
        UpdateEmail2 = 32,
        UpdateNOKAddress = 33,
        UpdateNOKRelation = 34,
        UpdateMaritalStatus = 35,
        UpdateNOKTelephone = 36,
        UpdateWorkTelephone = 37,
        UpdateTitle = 38,
        UpdateReligion = 39
    }
}
