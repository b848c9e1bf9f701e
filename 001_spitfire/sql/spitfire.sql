-- Spitfire default database: tables and stored procedures (MariaDB 10.11). Load with: mariadb spitfire < spitfire.sql
SET NAMES utf8mb4;
ALTER DATABASE CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;

-- Imported appointments (checkin_BpOutPat_InsertCommand); column names are the ones the readers use.
CREATE TABLE IF NOT EXISTS BpOutPat (
  Id INT NOT NULL AUTO_INCREMENT, NHSNumber VARCHAR(100), PatientID VARCHAR(100), Title VARCHAR(100),
  fname1 VARCHAR(100), fname2 VARCHAR(100), sname VARCHAR(100), PatientNameSuffix VARCHAR(100),
  dob VARCHAR(100), Sex VARCHAR(100), Telephone VARCHAR(100), Mobile1 VARCHAR(100),
  Mobile2 VARCHAR(100), natpraccode VARCHAR(100), GpName VARCHAR(100), GPSurname VARCHAR(100),
  GPForename1 VARCHAR(100), GPForename2 VARCHAR(100), GPPrefix VARCHAR(100), GPSuffix VARCHAR(100),
  FullGPCode VARCHAR(100), EthnicGroup VARCHAR(100), EthnicGroup_Desc VARCHAR(100), Address1 VARCHAR(100),
  Address2 VARCHAR(100), Address3 VARCHAR(100), Address4 VARCHAR(100), pcode VARCHAR(100),
  AppDate DATETIME, AppointmentID VARCHAR(100), AppDateTime DATETIME, Apptime VARCHAR(100),
  Clinic VARCHAR(100), Clinic_Day VARCHAR(100), Clinic_Period VARCHAR(100), Clinic_Type VARCHAR(100),
  location VARCHAR(100), Visit_Type VARCHAR(100), Consultant_Login_Code VARCHAR(100), Consultant_ID VARCHAR(100),
  Conabbr VARCHAR(100), consultant VARCHAR(100), specialty VARCHAR(100), AttendStatusClinic INT,
  TimeArrival DATETIME, DteUpd DATETIME, DtePosted DATETIME, NotesTime DATETIME,
  ManualTime DATETIME, UpdatedBy VARCHAR(100), Barcode VARCHAR(100), ArrTicket VARCHAR(100),
  Exception INT, ErrorText VARCHAR(255), Services INT NOT NULL DEFAULT 0, LastRTTStatus VARCHAR(100),
  refrl_refno VARCHAR(100), PatientPathwayID VARCHAR(100), OutcomeForm VARCHAR(100), OutcomeFormSub VARCHAR(100),
  DemographicUpdates VARCHAR(255), Exported TINYINT(1) NOT NULL DEFAULT 0, LocationCode VARCHAR(100), AreaCode VARCHAR(100),
  Mobile2Work VARCHAR(100), Religion VARCHAR(100), Religion_Desc VARCHAR(100), CivilState VARCHAR(100),
  CivilState_Desc VARCHAR(100), NextKinName VARCHAR(100), NextKinRelationship VARCHAR(100), NextKinAddress1 VARCHAR(100),
  NextKinAddress2 VARCHAR(100), NextKinAddress3 VARCHAR(100), NextKinAddress4 VARCHAR(100), NextKinPostcode VARCHAR(100),
  NextKinTelephone VARCHAR(100), UKResidency VARCHAR(100), BeforeClinicPreActivity VARCHAR(100), InTouchAppointID VARCHAR(100),
  AttendClinicStatus TINYINT(1), Disability VARCHAR(100), PracticeName VARCHAR(100), PracticeAddressLine1 VARCHAR(100),
  PracticeAddressLine2 VARCHAR(100), PracticeAddressLine3 VARCHAR(100), PracticeAddressLine4 VARCHAR(100), PracticeAddressLine5 VARCHAR(100),
  PracticePostcode VARCHAR(100), ShowDemographicQuestions TINYINT(1) NOT NULL DEFAULT 1, HospitalNumber VARCHAR(100), PatientAlias VARCHAR(100),
  TransportReq VARCHAR(100), IsVulnerable VARCHAR(100), Porter TINYINT(1), Interpreter VARCHAR(100),
  TransportUpdatedBy CHAR(36), PorterUpdatedBy CHAR(36), InterpreterUpdatedBy CHAR(36), LastDemographicCheck DATETIME,
  SourcePAS VARCHAR(100), ReceptionAlert TINYINT(1), ReceptionAlertReason VARCHAR(255), ReceptionAlertUpdatedBy VARCHAR(100),
  SchoolName VARCHAR(100), EmailAddress1 VARCHAR(255), VisuallyImpaired TINYINT(1), VisuallyImpairedUpdatedBy CHAR(36),
  IsVulnerableUpdatedBy VARCHAR(100), NextKinForename1 VARCHAR(100), NextKinForename2 VARCHAR(100), NextKinSurname VARCHAR(100),
  NextKinPrefix VARCHAR(100), NextKinSuffix VARCHAR(100), InsurancePlanId VARCHAR(100), InsuranceCompanyName VARCHAR(100),
  InsuranceCompanyAddress_1 VARCHAR(100), InsuranceCompanyAddress_2 VARCHAR(100), InsuranceCompanyAddress_3 VARCHAR(100), InsuranceCompanyAddress_4 VARCHAR(100),
  InsuranceCompanyAddress_Postcode VARCHAR(100), InsuranceCompanyPhoneNumber VARCHAR(100), InsurancePlanEffectiveDate DATETIME, InsuranceAuthorizationNumber VARCHAR(100),
  InsurancePolicyNumber VARCHAR(100), PatientClass VARCHAR(100), DentistName VARCHAR(100), DentistFirstname VARCHAR(100),
  DentistSurname VARCHAR(100), DentistCode VARCHAR(100), DentistPreffix VARCHAR(100), DentistSuffix VARCHAR(100),
  DentistPracticeName VARCHAR(100), DentistAddress1 VARCHAR(100), DentistAddress2 VARCHAR(100), DentistAddress3 VARCHAR(100),
  DentistAddress4 VARCHAR(100), DentistAddress5 VARCHAR(100), DentistPostcode VARCHAR(100), IsWalkin TINYINT(1),
  ContactViaEmail TINYINT(1) NOT NULL DEFAULT 0, ContactViaSms TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (Id),
  UNIQUE KEY UX_BpOutPat_AppointmentID (AppointmentID),
  KEY IX_BpOutPat_PatientID (PatientID),
  KEY IX_BpOutPat_AppDate (AppDate),
  KEY IX_BpOutPat_AppDateTime (AppDateTime)
);

-- Web check-in patients, created from appointments by anywhere_Patient_UpdateCommand (PatientId internal, PasPatientId = PAS id).
CREATE TABLE IF NOT EXISTS Patient (
  PatientId INT NOT NULL AUTO_INCREMENT, NhsNumber VARCHAR(100), PasPatientId VARCHAR(100), Title VARCHAR(100),
  fname1 VARCHAR(100), fname2 VARCHAR(100), sname VARCHAR(100), PatientNameSuffix VARCHAR(100),
  dob VARCHAR(100), Sex VARCHAR(100), Telephone VARCHAR(100), Mobile1 VARCHAR(100),
  Mobile2 VARCHAR(100), natpraccode VARCHAR(100), GPName VARCHAR(100), GPSurname VARCHAR(100),
  GPForename1 VARCHAR(100), GPForename2 VARCHAR(100), GPPrefix VARCHAR(100), GPSuffix VARCHAR(100),
  FullGPCode VARCHAR(100), EthnicGroup VARCHAR(100), EthnicGroup_Desc VARCHAR(100), Address1 VARCHAR(100),
  Address2 VARCHAR(100), Address3 VARCHAR(100), Address4 VARCHAR(100), pcode VARCHAR(100),
  Barcode VARCHAR(100), Mobile2Work VARCHAR(100), Religion VARCHAR(100), Religion_Desc VARCHAR(100),
  CivilState VARCHAR(100), CivilState_Desc VARCHAR(100), NextKinName VARCHAR(100), NextKinRelationship VARCHAR(100),
  NextKinAddress1 VARCHAR(100), NextKinAddress2 VARCHAR(100), NextKinAddress3 VARCHAR(100), NextKinAddress4 VARCHAR(100),
  NextKinPostcode VARCHAR(100), NextKinTelephone VARCHAR(100), UKResidency VARCHAR(100), Disability VARCHAR(100),
  PracticeName VARCHAR(100), PracticeAddressLine1 VARCHAR(100), PracticeAddressLine2 VARCHAR(100), PracticeAddressLine3 VARCHAR(100),
  PracticeAddressLine4 VARCHAR(100), PracticeAddressLine5 VARCHAR(100), PracticePostcode VARCHAR(100), HospitalNumber VARCHAR(100),
  PatientAlias VARCHAR(100), IsVulnerable VARCHAR(100), SchoolName VARCHAR(100), EmailAddress1 VARCHAR(255),
  VisuallyImpaired TINYINT(1), VisuallyImpairedUpdatedBy CHAR(36), IsVulnerableUpdatedBy VARCHAR(100), NextKinForename1 VARCHAR(100),
  NextKinForename2 VARCHAR(100), NextKinSurname VARCHAR(100), NextKinPrefix VARCHAR(100), NextKinSuffix VARCHAR(100),
  InsurancePlanId VARCHAR(100), InsuranceCompanyName VARCHAR(100), InsuranceCompanyAddress_1 VARCHAR(100), InsuranceCompanyAddress_2 VARCHAR(100),
  InsuranceCompanyAddress_3 VARCHAR(100), InsuranceCompanyAddress_4 VARCHAR(100), InsuranceCompanyAddress_Postcode VARCHAR(100), InsuranceCompanyPhoneNumber VARCHAR(100),
  InsurancePlanEffectiveDate DATETIME, InsuranceAuthorizationNumber VARCHAR(100), InsurancePolicyNumber VARCHAR(100), PatientClass VARCHAR(100),
  DentistName VARCHAR(100), DentistFirstname VARCHAR(100), DentistSurname VARCHAR(100), DentistCode VARCHAR(100),
  DentistPreffix VARCHAR(100), DentistSuffix VARCHAR(100), DentistPracticeName VARCHAR(100), DentistAddress1 VARCHAR(100),
  DentistAddress2 VARCHAR(100), DentistAddress3 VARCHAR(100), DentistAddress4 VARCHAR(100), DentistAddress5 VARCHAR(100),
  DentistPostcode VARCHAR(100), ContactViaEmail TINYINT(1) NOT NULL DEFAULT 0, ContactViaSms TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (PatientId),
  UNIQUE KEY UX_Patient_PasPatientId (PasPatientId)
);

-- Web check-in visits (one per patient and day) and their appointments.
CREATE TABLE IF NOT EXISTS Visit (
  VisitId CHAR(36) NOT NULL, PatientId INT NOT NULL, Reference VARCHAR(20) NOT NULL,
  Created DATETIME NOT NULL, VisitDate DATETIME NOT NULL,
  EmailInviteSent DATETIME, SmsInviteSent DATETIME, InviteOpened DATETIME,
  DemographicsChecked DATETIME, AdditionalQuestionsChecked DATETIME, PreArrived DATETIME,
  PRIMARY KEY (VisitId), UNIQUE KEY UX_Visit_Reference (Reference), KEY IX_Visit_PatientId (PatientId),
  CONSTRAINT FK_Visit_Patient FOREIGN KEY (PatientId) REFERENCES Patient (PatientId)
);

CREATE TABLE IF NOT EXISTS VisitAppointment (
  VisitId CHAR(36) NOT NULL, BpoutpatId INT NOT NULL,
  PRIMARY KEY (VisitId, BpoutpatId), KEY IX_VisitAppointment_Bpoutpat (BpoutpatId),
  CONSTRAINT FK_VisitAppointment_Visit FOREIGN KEY (VisitId) REFERENCES Visit (VisitId)
);

-- Check-in (arrival) records, exported by the arrival exporter.
CREATE TABLE IF NOT EXISTS OutPatRec (
  Id INT NOT NULL AUTO_INCREMENT, BpOutPatId INT,
  fname1 VARCHAR(100), fname2 VARCHAR(100), sname VARCHAR(100), dob VARCHAR(100), natpraccode VARCHAR(100),
  fullgpcode VARCHAR(100), ethnic VARCHAR(100), pcode VARCHAR(100), AppointmentID VARCHAR(100), PatientID VARCHAR(100),
  consultant VARCHAR(100), spec VARCHAR(100), clinic VARCHAR(100), AppDate DATETIME, AppTime VARCHAR(10),
  Services INT, Demog VARCHAR(255), HighVis TINYINT(1), TimeArrival DATETIME NOT NULL,
  Completed TINYINT(1) NOT NULL DEFAULT 0, Exported TINYINT(1) NOT NULL DEFAULT 0, DateExported DATETIME,
  PRIMARY KEY (Id), KEY IX_OutPatRec_AppointmentID (AppointmentID), KEY IX_OutPatRec_PatientID (PatientID)
);

-- Where the patient-calling (Activity) system has sent an appointment; written by that system.
CREATE TABLE IF NOT EXISTS AppointmentDestination (
  Id INT NOT NULL AUTO_INCREMENT, AppointmentPK INT NOT NULL, KioskUser VARCHAR(50),
  SentToId INT NOT NULL, SentToEventId INT NOT NULL, SentFromId INT NOT NULL, SendFromEventId INT NOT NULL,
  SentToCheckinId INT NOT NULL, Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (Id), KEY IX_AppointmentDestination_AppointmentPK (AppointmentPK)
);

CREATE TABLE IF NOT EXISTS DemographicQuestion (
  Id INT NOT NULL AUTO_INCREMENT, ResourceKey VARCHAR(100) NOT NULL, bpOutpatColumnName VARCHAR(64),
  NextStep VARCHAR(255), ShowInCorrectionSlip TINYINT(1) NOT NULL DEFAULT 1, Mandatory TINYINT(1) NOT NULL DEFAULT 1,
  ShowOnBarcodeRoute TINYINT(1) NOT NULL DEFAULT 1, SortOrder INT NOT NULL DEFAULT 0, Enabled TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (Id)
);

-- Demographic changes entered by patients (kiosk: BpOutpatId, web: VisitId).
CREATE TABLE IF NOT EXISTS DemographicQuestionAnswer (
  Id INT NOT NULL AUTO_INCREMENT, BpOutpatId INT, VisitId CHAR(36), PatientId VARCHAR(100), QuestionId INT,
  Title VARCHAR(100), FName1 VARCHAR(100), FName2 VARCHAR(100), SName VARCHAR(100), DOB VARCHAR(100), Sex VARCHAR(100), PCode VARCHAR(100),
  FieldChanged VARCHAR(100), FieldChangedFrom VARCHAR(255), FieldChangedTo VARCHAR(255), DateTime DATETIME,
  Exported TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (Id), KEY IX_DQA_Bpoutpat (BpOutpatId, QuestionId), KEY IX_DQA_Visit (VisitId, QuestionId)
);

CREATE TABLE IF NOT EXISTS AdditionalQuestion (
  Id INT NOT NULL AUTO_INCREMENT, ResourceKey VARCHAR(100) NOT NULL, GoToReceptionAnswer VARCHAR(3),
  SortOrder INT NOT NULL DEFAULT 0, Enabled TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (Id)
);

-- The answer options of an additional question.
CREATE TABLE IF NOT EXISTS AdditionalQuestionAnswer (
  Id INT NOT NULL AUTO_INCREMENT, QuestionId INT NOT NULL, ResourceKey VARCHAR(100) NOT NULL,
  GoToReceptionAnswer TINYINT(1) NOT NULL DEFAULT 0, CodeValue VARCHAR(50), SortOrder INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id), KEY IX_AQA_Question (QuestionId)
);

-- The answers patients gave (kiosk: BpOutpatId, web: VisitId).
CREATE TABLE IF NOT EXISTS AdditionalQuestionResponse (
  Id INT NOT NULL AUTO_INCREMENT, BpOutpatId INT, VisitId CHAR(36), PatientId VARCHAR(100), QuestionId INT, QuestionAnswerId INT,
  Title VARCHAR(100), FName1 VARCHAR(100), FName2 VARCHAR(100), SName VARCHAR(100), DOB VARCHAR(100), Sex VARCHAR(100), PCode VARCHAR(100),
  QuestionAsked VARCHAR(1000), ResponseGiven VARCHAR(1000), DateTime DATETIME, Exported TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (Id), KEY IX_AQR_Bpoutpat (BpOutpatId, QuestionId), KEY IX_AQR_Visit (VisitId, QuestionId), KEY IX_AQR_Patient (PatientId)
);

CREATE TABLE IF NOT EXISTS EthnicityUpdate (
  Id INT NOT NULL AUTO_INCREMENT, PatientId VARCHAR(100), PatientName VARCHAR(255), Ethnicity VARCHAR(100), Date DATETIME,
  Exported TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (Id), KEY IX_EthnicityUpdate_Patient (PatientId)
);

CREATE TABLE IF NOT EXISTS ResidencyUpdate (
  Id INT NOT NULL AUTO_INCREMENT, PatientId VARCHAR(100), PatientName VARCHAR(255), Date DATETIME,
  IsUKResidentFor12Months TINYINT(1), IsFutureUKPermanentResident TINYINT(1), UKArrivalMonth INT, UKArrivalDay INT, UKArrivalYear INT,
  Exported TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (Id), KEY IX_ResidencyUpdate_Patient (PatientId)
);

-- Picklist mappings. MappingType: Gender, Title, Ethnicity, Religion, MaritalStatus, Disability, Relationship.
-- MappingValue: the internal values (ExportKey = the code written back on export); MappingInput: import codes -> internal value.
CREATE TABLE IF NOT EXISTS MappingValue (
  MappingType VARCHAR(20) NOT NULL, Value VARCHAR(50) NOT NULL, ResourceKey VARCHAR(100), ExportKey VARCHAR(50),
  IsDefault TINYINT(1) NOT NULL DEFAULT 0, SortOrder INT NOT NULL DEFAULT 0,
  PRIMARY KEY (MappingType, Value)
);

CREATE TABLE IF NOT EXISTS MappingInput (
  MappingType VARCHAR(20) NOT NULL, Input VARCHAR(50) NOT NULL, Value VARCHAR(50) NOT NULL,
  PRIMARY KEY (MappingType, Input)
);

-- Column name -> IMappingStrategy type name (TypeActivator.FindType).
CREATE TABLE IF NOT EXISTS MappingStrategy (
  ColumnName VARCHAR(64) NOT NULL, MappingStrategy VARCHAR(255) NOT NULL,
  PRIMARY KEY (ColumnName)
);

CREATE TABLE IF NOT EXISTS Country (
  CountryId INT NOT NULL, Name VARCHAR(100) NOT NULL,
  PRIMARY KEY (CountryId)
);

CREATE TABLE IF NOT EXISTS Language (
  LanguageId INT NOT NULL, Name VARCHAR(100) NOT NULL, Culture VARCHAR(20),
  PRIMARY KEY (LanguageId)
);

-- Translations; keys are unique per country and language, case-insensitively.
CREATE TABLE IF NOT EXISTS Resources (
  Id INT NOT NULL AUTO_INCREMENT, ResourceKey VARCHAR(200) NOT NULL, ResourceValue TEXT,
  Country INT NOT NULL, Language INT NOT NULL,
  PRIMARY KEY (Id), UNIQUE KEY UX_Resources (ResourceKey, Country, Language)
);

CREATE TABLE IF NOT EXISTS CheckinLogging (
  Id INT NOT NULL AUTO_INCREMENT, CheckinSessionId CHAR(36), CurrentState INT, CurrentUrl VARCHAR(1000), Action INT,
  DataInput VARCHAR(1000), PreviousState INT, PreviousUrl VARCHAR(1000), DateCreated DATETIME,
  KioskCode VARCHAR(255), AreaCode VARCHAR(255), ClinicCode VARCHAR(255),
  PRIMARY KEY (Id)
);

CREATE TABLE IF NOT EXISTS Clinic (
  OutcomeClinic_ID INT NOT NULL AUTO_INCREMENT, ClinicCode VARCHAR(50) NOT NULL, Comments VARCHAR(500),
  BlockClinic TINYINT(1) NOT NULL DEFAULT 0, BlockClinicMessage VARCHAR(500), Wait_ID INT,
  CheckinBeforeDuration INT, CheckinAfterDuration INT, PreActivityClinic INT, ValidFrom DATETIME, ValidTo DATETIME,
  PRIMARY KEY (OutcomeClinic_ID), KEY IX_Clinic_Code (ClinicCode)
);

CREATE TABLE IF NOT EXISTS KioskArea (
  KioskAreaId INT NOT NULL AUTO_INCREMENT, AreaCode VARCHAR(50) NOT NULL, Name VARCHAR(100),
  PRIMARY KEY (KioskAreaId), UNIQUE KEY UX_KioskArea_AreaCode (AreaCode)
);

CREATE TABLE IF NOT EXISTS Kiosk (
  KioskCode VARCHAR(50) NOT NULL, KioskAreaId INT NOT NULL, Name VARCHAR(100),
  PRIMARY KEY (KioskCode)
);

-- Check-in points of an area; LocationId is the Activity system's location id (AppointmentDestination.SentToCheckinId).
CREATE TABLE IF NOT EXISTS KioskAreaLocation (
  KioskAreaLocationId INT NOT NULL AUTO_INCREMENT, KioskAreaId INT NOT NULL, LocationId INT NOT NULL,
  AllowFirstCheckIn TINYINT(1) NOT NULL DEFAULT 1, AllowSecondCheckIn TINYINT(1) NOT NULL DEFAULT 1, SecondLocationMessage VARCHAR(500),
  PRIMARY KEY (KioskAreaLocationId), KEY IX_KioskAreaLocation_Area (KioskAreaId)
);

CREATE TABLE IF NOT EXISTS ClinicKioskAreaLocation (
  OutcomeClinic_ID INT NOT NULL, KioskAreaLocationId INT NOT NULL,
  PRIMARY KEY (OutcomeClinic_ID, KioskAreaLocationId)
);

-- Collection points (BpOutPat.LocationCode); texts are resource keys, images URLs.
CREATE TABLE IF NOT EXISTS ClinicLocation (
  LocationCode VARCHAR(50) NOT NULL, Location VARCHAR(100), AreaCode VARCHAR(50),
  WaitingAreaText VARCHAR(255), WaitingAreaImage VARCHAR(255), DemographicChangeText VARCHAR(255), DemographicChangeImage VARCHAR(255),
  PRIMARY KEY (LocationCode)
);

CREATE TABLE IF NOT EXISTS KioskAreaText (
  AreaCode VARCHAR(50) NOT NULL, CountryCode INT NOT NULL, LanguageCode INT NOT NULL,
  ReceptionMessage TEXT, ReceptionImage VARCHAR(255), ShowDisclaimer TINYINT(1) NOT NULL DEFAULT 0, DisclaimerMessage TEXT,
  PRIMARY KEY (AreaCode, CountryCode, LanguageCode)
);

CREATE TABLE IF NOT EXISTS ClinicAreaText (
  Id INT NOT NULL AUTO_INCREMENT, ClinicCode VARCHAR(50) NOT NULL, AreaCode VARCHAR(50) NOT NULL, CountryCode INT NOT NULL, LanguageCode INT NOT NULL,
  DirectionMessage TEXT, DirectionImage VARCHAR(255), AdditionalInformation TEXT, DemographicMessage TEXT, DemographicImage VARCHAR(255),
  ValidFrom DATETIME, ValidTo DATETIME,
  PRIMARY KEY (Id), KEY IX_ClinicAreaText (ClinicCode, AreaCode)
);

CREATE TABLE IF NOT EXISTS InterruptMessage (
  Id INT NOT NULL AUTO_INCREMENT, ClinicCode VARCHAR(50) NOT NULL, CountryCode INT NOT NULL, LanguageCode INT NOT NULL,
  InterruptMessage TEXT, ValidFrom DATETIME, ValidTo DATETIME,
  PRIMARY KEY (Id), KEY IX_InterruptMessage_Clinic (ClinicCode)
);

-- BpOutPat as UserAssembler reads it (A*, E2): dates as "yyyyMMdd" / "yyyyMMddHHmmss" strings, AppTime "HH:mm".
CREATE OR REPLACE VIEW vUserAppointment AS
SELECT DATE_FORMAT(b.AppDate, '%Y%m%d') AS AppDate, DATE_FORMAT(b.AppDateTime, '%Y%m%d%H%i%s') AS AppDateTime,
  b.AppointmentID, b.Apptime AS AppTime, b.Clinic, b.BeforeClinicPreActivity, b.consultant, b.dob, b.EthnicGroup,
  b.fname1, b.fname2, b.GpName AS GPName, b.FullGPCode, b.Sex, b.Id AS ID, b.Mobile1 AS mobile, b.natpraccode AS NatPracCode,
  b.PatientID, b.pcode, b.Services, b.specialty, b.sname, b.Telephone, b.Title, b.Visit_Type, b.DemographicUpdates,
  b.AreaCode, b.AttendStatusClinic, b.Address1, b.Address2, b.Address3, b.Disability, b.NextKinName, b.NextKinRelationship,
  b.NextKinAddress1, b.NextKinAddress2, b.NextKinAddress3, b.PracticeName, b.PracticeAddressLine1, b.PracticeAddressLine2,
  b.PracticeAddressLine3, b.PracticeAddressLine4, b.PracticePostcode, b.ShowDemographicQuestions, b.LastDemographicCheck,
  b.Interpreter, b.location AS Location, b.VisuallyImpaired, b.ReceptionAlert,
  COALESCE(b.AppDateTime, b.AppDate) AS AppointmentDate, b.HospitalNumber, b.Barcode
FROM BpOutPat b;

DELIMITER $$

-- ===== Kiosk: finding the patient (UserAssembler columns, from vUserAppointment) =====

DROP PROCEDURE IF EXISTS checkin_GetUserWithAppointment$$
-- Today's appointments for a date of birth ("00MMdd" = year not asked) plus gender, postcode and surname when given.
CREATE PROCEDURE checkin_GetUserWithAppointment(IN DateOfBirth VARCHAR(255), IN Gender VARCHAR(255), IN Postcode VARCHAR(255),
  IN AppDate VARCHAR(255), IN AppTime VARCHAR(255), IN Surname VARCHAR(255))
BEGIN
  SELECT u.* FROM vUserAppointment u
  WHERE u.AppDate = IFNULL(AppDate, DATE_FORMAT(CURDATE(), '%Y%m%d'))
    AND (u.dob = DateOfBirth OR (LENGTH(DateOfBirth) = 6 AND LEFT(DateOfBirth, 2) = '00' AND RIGHT(u.dob, 4) = RIGHT(DateOfBirth, 4)))
    AND (IFNULL(Gender, '') = '' OR LEFT(u.Sex, 1) = LEFT(Gender, 1))
    AND (IFNULL(Postcode, '') = '' OR REPLACE(u.pcode, ' ', '') = REPLACE(Postcode, ' ', ''))
    AND (IFNULL(Surname, '') = '' OR u.sname = Surname)
  ORDER BY u.AppTime;
END$$

DROP PROCEDURE IF EXISTS checkin_GetUserForSecondaryCheckin$$
-- Today's appointments with this day of birth that the calling system has sent to a second location.
CREATE PROCEDURE checkin_GetUserForSecondaryCheckin(IN DayOfBirth VARCHAR(255))
BEGIN
  SELECT u.* FROM vUserAppointment u
  WHERE u.AppDate = DATE_FORMAT(CURDATE(), '%Y%m%d') AND RIGHT(u.dob, 2) = DayOfBirth
    AND EXISTS (SELECT 1 FROM AppointmentDestination d WHERE d.AppointmentPK = u.ID)
  ORDER BY u.AppTime;
END$$

DROP PROCEDURE IF EXISTS checkin_GetUserByHospitalNumber$$
CREATE PROCEDURE checkin_GetUserByHospitalNumber(IN AppDate VARCHAR(255), IN HospitalNo VARCHAR(255))
BEGIN
  SELECT u.* FROM vUserAppointment u
  WHERE u.AppDate = IFNULL(AppDate, DATE_FORMAT(CURDATE(), '%Y%m%d')) AND u.HospitalNumber = HospitalNo
  ORDER BY u.AppTime;
END$$

DROP PROCEDURE IF EXISTS checkin_GetUserByAppointmentLetterBarcode$$
CREATE PROCEDURE checkin_GetUserByAppointmentLetterBarcode(IN AppDate VARCHAR(255), IN Code VARCHAR(255))
BEGIN
  SELECT u.* FROM vUserAppointment u
  WHERE u.AppDate = IFNULL(AppDate, DATE_FORMAT(CURDATE(), '%Y%m%d')) AND u.Barcode = Code
  ORDER BY u.AppTime;
END$$

DROP PROCEDURE IF EXISTS checkin_GetUserAppointment$$
-- One appointment by BpOutPat.Id, checked against the PAS patient id when given.
CREATE PROCEDURE checkin_GetUserAppointment(IN Patient_ID VARCHAR(255), IN Appointment_ID INT)
BEGIN
  SELECT u.* FROM vUserAppointment u
  WHERE u.ID = Appointment_ID AND (Patient_ID IS NULL OR u.PatientID = Patient_ID);
END$$

DROP PROCEDURE IF EXISTS checkin_GetUserDestination$$
-- Latest destination the calling system gave the appointment.
CREATE PROCEDURE checkin_GetUserDestination(IN AppointmentPK INT)
BEGIN
  SELECT d.KioskUser, d.SentToId, d.SentToEventId, d.SentFromId, d.SendFromEventId, d.SentToCheckinId
  FROM AppointmentDestination d WHERE d.AppointmentPK = AppointmentPK
  ORDER BY d.Created DESC, d.Id DESC LIMIT 1;
END$$

DROP PROCEDURE IF EXISTS checkin_ActivityDB_AppointmentEventUpdate$$
-- Wrapper around the Activity database's AppointmentEventUpdate.
CREATE PROCEDURE checkin_ActivityDB_AppointmentEventUpdate(IN AppointmentEvent_ID INT, IN Event_ID INT, IN Appointment_ID INT,
  IN Location_ID INT, IN Action VARCHAR(255))
BEGIN
  CALL activity.AppointmentEventUpdate(AppointmentEvent_ID, Event_ID, Appointment_ID, Location_ID, Action);
END$$

DROP PROCEDURE IF EXISTS checkin_getKioskAreaLocations$$
-- The check-in locations of a kiosk area (id = area code).
CREATE PROCEDURE checkin_getKioskAreaLocations(IN id VARCHAR(255))
BEGIN
  SELECT l.LocationId AS locationid, l.SecondLocationMessage, l.KioskAreaLocationId
  FROM KioskAreaLocation l JOIN KioskArea a ON a.KioskAreaId = l.KioskAreaId
  WHERE a.AreaCode = id ORDER BY l.KioskAreaLocationId;
END$$

-- ===== Kiosk: check-in records =====

DROP PROCEDURE IF EXISTS sp_Insert_OutPatRec$$
-- Records the arrival for export and marks the appointment as arrived.
CREATE PROCEDURE sp_Insert_OutPatRec(IN fname1 VARCHAR(255), IN fname2 VARCHAR(255), IN sname VARCHAR(255), IN dob VARCHAR(255),
  IN natpraccode VARCHAR(255), IN fullgpcode VARCHAR(255), IN ethnic VARCHAR(255), IN pcode VARCHAR(255), IN AppointmentID VARCHAR(255),
  IN PatientID VARCHAR(255), IN consultant VARCHAR(255), IN spec VARCHAR(255), IN clinic VARCHAR(255), IN AppDate DATETIME,
  IN AppTime VARCHAR(255), IN Services INT, IN Demog VARCHAR(255), IN HighVis TINYINT(1))
BEGIN
  INSERT INTO OutPatRec (BpOutPatId, fname1, fname2, sname, dob, natpraccode, fullgpcode, ethnic, pcode, AppointmentID, PatientID,
    consultant, spec, clinic, AppDate, AppTime, Services, Demog, HighVis, TimeArrival)
  VALUES ((SELECT b.Id FROM BpOutPat b WHERE b.AppointmentID = AppointmentID LIMIT 1), fname1, fname2, sname, dob, natpraccode,
    fullgpcode, ethnic, pcode, AppointmentID, PatientID, consultant, spec, clinic, AppDate, AppTime, Services, Demog, HighVis, NOW());
  UPDATE BpOutPat b SET b.AttendStatusClinic = 1, b.TimeArrival = NOW() WHERE b.AppointmentID = AppointmentID;
END$$

DROP PROCEDURE IF EXISTS sp_Complete_Checkin$$
-- Marks the appointment's check-in record completed (creating it first if needed).
CREATE PROCEDURE sp_Complete_Checkin(IN fname1 VARCHAR(255), IN fname2 VARCHAR(255), IN sname VARCHAR(255), IN dob VARCHAR(255),
  IN natpraccode VARCHAR(255), IN fullgpcode VARCHAR(255), IN ethnic VARCHAR(255), IN pcode VARCHAR(255), IN AppointmentID VARCHAR(255),
  IN PatientID VARCHAR(255), IN consultant VARCHAR(255), IN spec VARCHAR(255), IN clinic VARCHAR(255), IN AppDate DATETIME,
  IN AppTime VARCHAR(255), IN Services INT, IN Demog VARCHAR(255), IN HighVis TINYINT(1))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM OutPatRec o WHERE o.AppointmentID = AppointmentID) THEN
    CALL sp_Insert_OutPatRec(fname1, fname2, sname, dob, natpraccode, fullgpcode, ethnic, pcode, AppointmentID, PatientID,
      consultant, spec, clinic, AppDate, AppTime, Services, Demog, HighVis);
  END IF;
  UPDATE OutPatRec o SET o.Completed = 1 WHERE o.AppointmentID = AppointmentID;
END$$

DROP PROCEDURE IF EXISTS sp_Insert_DemographicChanges$$
-- Stores the demographic-change flags on the patient's appointments of today.
CREATE PROCEDURE sp_Insert_DemographicChanges(IN patientId VARCHAR(255), IN demograohicUpdates VARCHAR(255))
BEGIN
  UPDATE BpOutPat b SET b.DemographicUpdates = demograohicUpdates
  WHERE b.PatientID = patientId AND b.AppDate >= CURDATE() AND b.AppDate < CURDATE() + INTERVAL 1 DAY;
END$$

DROP PROCEDURE IF EXISTS sp_Insert_EthnicityUpdate$$
CREATE PROCEDURE sp_Insert_EthnicityUpdate(IN patientId VARCHAR(255), IN patientName VARCHAR(255), IN ethnicity VARCHAR(255), IN date DATETIME)
BEGIN
  INSERT INTO EthnicityUpdate (PatientId, PatientName, Ethnicity, Date) VALUES (patientId, patientName, ethnicity, IFNULL(date, NOW()));
END$$

DROP PROCEDURE IF EXISTS sp_Insert_ResidencyUpdate$$
CREATE PROCEDURE sp_Insert_ResidencyUpdate(IN patientId VARCHAR(255), IN patientName VARCHAR(255), IN date DATETIME,
  IN isUKResidentFor12Months TINYINT(1), IN isFutureUKPermanentResident TINYINT(1), IN ukArrivalMonth INT, IN ukArrivalDay INT, IN ukArrivalYear INT)
BEGIN
  INSERT INTO ResidencyUpdate (PatientId, PatientName, Date, IsUKResidentFor12Months, IsFutureUKPermanentResident, UKArrivalMonth, UKArrivalDay, UKArrivalYear)
  VALUES (patientId, patientName, IFNULL(date, NOW()), isUKResidentFor12Months, isFutureUKPermanentResident, ukArrivalMonth, ukArrivalDay, ukArrivalYear);
END$$

-- ===== Kiosk: clinics, locations and screen texts =====

DROP PROCEDURE IF EXISTS checkin_GetClinic$$
-- A clinic location (collection point) by code.
CREATE PROCEDURE checkin_GetClinic(IN LocationCode VARCHAR(255))
BEGIN
  SELECT c.Location, c.LocationCode, c.AreaCode, c.WaitingAreaText, c.WaitingAreaImage, c.DemographicChangeText, c.DemographicChangeImage
  FROM ClinicLocation c WHERE c.LocationCode = LocationCode;
END$$

DROP PROCEDURE IF EXISTS checkin_getClinicByCode$$
-- The clinic valid at dateTime (NULL = now), one row per kiosk area location it is linked to.
CREATE PROCEDURE checkin_getClinicByCode(IN clinicCode VARCHAR(255), IN dateTime DATETIME)
BEGIN
  DECLARE d DATETIME DEFAULT IFNULL(dateTime, NOW());
  SELECT c.OutcomeClinic_ID, c.ClinicCode, c.Comments, c.BlockClinic, c.BlockClinicMessage, c.Wait_ID, c.CheckinBeforeDuration,
    c.CheckinAfterDuration, c.PreActivityClinic, a.AreaCode AS KioskAreaCode, a.KioskAreaId, l.KioskAreaLocationId
  FROM Clinic c
    LEFT JOIN ClinicKioskAreaLocation k ON k.OutcomeClinic_ID = c.OutcomeClinic_ID
    LEFT JOIN KioskAreaLocation l ON l.KioskAreaLocationId = k.KioskAreaLocationId
    LEFT JOIN KioskArea a ON a.KioskAreaId = l.KioskAreaId
  WHERE c.ClinicCode = clinicCode AND (c.ValidFrom IS NULL OR c.ValidFrom <= d) AND (c.ValidTo IS NULL OR c.ValidTo >= d)
  ORDER BY c.OutcomeClinic_ID, l.KioskAreaLocationId;
END$$

DROP PROCEDURE IF EXISTS checkin_getClinicById$$
CREATE PROCEDURE checkin_getClinicById(IN clinicId INT, IN dateTime DATETIME)
BEGIN
  DECLARE d DATETIME DEFAULT IFNULL(dateTime, NOW());
  SELECT c.OutcomeClinic_ID, c.ClinicCode, c.Comments, c.BlockClinic, c.BlockClinicMessage, c.Wait_ID, c.CheckinBeforeDuration,
    c.CheckinAfterDuration, c.PreActivityClinic
  FROM Clinic c
  WHERE c.OutcomeClinic_ID = clinicId AND (c.ValidFrom IS NULL OR c.ValidFrom <= d) AND (c.ValidTo IS NULL OR c.ValidTo >= d);
END$$

DROP PROCEDURE IF EXISTS checkin_getKioskAreaLocationById$$
CREATE PROCEDURE checkin_getKioskAreaLocationById(IN kioskAreaLocationId INT)
BEGIN
  SELECT l.KioskAreaLocationId, l.AllowFirstCheckIn, l.AllowSecondCheckIn FROM KioskAreaLocation l WHERE l.KioskAreaLocationId = kioskAreaLocationId;
END$$

DROP PROCEDURE IF EXISTS checkin_getReceptionMessageAndImage$$
CREATE PROCEDURE checkin_getReceptionMessageAndImage(IN AreaCode VARCHAR(255), IN LanguageCode INT, IN CountryCode INT)
BEGIN
  SELECT t.ReceptionMessage, t.ReceptionImage FROM KioskAreaText t
  WHERE t.AreaCode = AreaCode AND t.LanguageCode = LanguageCode AND t.CountryCode = CountryCode;
END$$

DROP PROCEDURE IF EXISTS checkin_getCustomMessageAndImage$$
-- Clinic- and area-specific directions valid at the appointment time (NULL = now).
CREATE PROCEDURE checkin_getCustomMessageAndImage(IN ClinicCode VARCHAR(255), IN AreaCode VARCHAR(255), IN dateTime DATETIME,
  IN LanguageCode INT, IN CountryCode INT)
BEGIN
  DECLARE d DATETIME DEFAULT IFNULL(dateTime, NOW());
  SELECT t.DirectionMessage, t.DirectionImage, t.AdditionalInformation, t.DemographicMessage, t.DemographicImage FROM ClinicAreaText t
  WHERE t.ClinicCode = ClinicCode AND t.AreaCode = AreaCode AND t.LanguageCode = LanguageCode AND t.CountryCode = CountryCode
    AND (t.ValidFrom IS NULL OR t.ValidFrom <= d) AND (t.ValidTo IS NULL OR t.ValidTo >= d)
  ORDER BY t.Id DESC;
END$$

DROP PROCEDURE IF EXISTS checkin_getDisclaimer$$
CREATE PROCEDURE checkin_getDisclaimer(IN AreaCode VARCHAR(255), IN LanguageCode INT, IN CountryCode INT)
BEGIN
  SELECT t.ShowDisclaimer, t.DisclaimerMessage FROM KioskAreaText t
  WHERE t.AreaCode = AreaCode AND t.LanguageCode = LanguageCode AND t.CountryCode = CountryCode;
END$$

DROP PROCEDURE IF EXISTS checkin_getInterrupt$$
-- The current interrupt message of the appointment's clinic (Id = BpOutPat.Id).
CREATE PROCEDURE checkin_getInterrupt(IN LanguageCode INT, IN CountryCode INT, IN Id INT)
BEGIN
  SELECT m.InterruptMessage FROM InterruptMessage m JOIN BpOutPat b ON b.Clinic = m.ClinicCode
  WHERE b.Id = Id AND m.LanguageCode = LanguageCode AND m.CountryCode = CountryCode
    AND (m.ValidFrom IS NULL OR m.ValidFrom <= NOW()) AND (m.ValidTo IS NULL OR m.ValidTo >= NOW())
  ORDER BY m.Id DESC;
END$$

-- ===== Demographic questions =====

DROP PROCEDURE IF EXISTS checkin_DemographicQuestions_SelectCommand$$
-- Questions for a kiosk appointment (Id = BpOutPat.Id) with its current values (columns named by bpOutpatColumnName) and the latest change.
CREATE PROCEDURE checkin_DemographicQuestions_SelectCommand(IN Id INT, IN BarcodeRoute TINYINT(1))
BEGIN
  SELECT q.Id, q.ResourceKey, q.bpOutpatColumnName, q.NextStep, q.ShowInCorrectionSlip, q.Mandatory, b.Id AS UserId, b.PatientID AS PatientId,
    (SELECT a.FieldChangedTo FROM DemographicQuestionAnswer a WHERE a.BpOutpatId = b.Id AND a.QuestionId = q.Id ORDER BY a.Id DESC LIMIT 1) AS FieldChangedTo,
    b.Title, b.fname1, b.fname2, b.sname, b.dob, b.Sex, b.Telephone, b.Mobile1, b.Mobile2, b.Address1, b.Address2, b.Address3, b.Address4,
    b.pcode, b.GpName, b.natpraccode, b.FullGPCode, b.PracticeName, b.EthnicGroup, b.Religion, b.CivilState, b.Disability, b.NextKinName,
    b.NextKinRelationship, b.NextKinAddress1, b.NextKinAddress2, b.NextKinAddress3, b.NextKinAddress4, b.NextKinPostcode, b.NextKinTelephone,
    b.EmailAddress1
  FROM DemographicQuestion q JOIN BpOutPat b ON b.Id = Id
  WHERE q.Enabled = 1 AND (IFNULL(BarcodeRoute, 0) = 0 OR q.ShowOnBarcodeRoute = 1)
  ORDER BY q.SortOrder, q.Id;
END$$

DROP PROCEDURE IF EXISTS anywhere_DemographicQuestion_SelectCommand$$
-- Questions for a web visit with the patient's current values and the visit's latest change.
CREATE PROCEDURE anywhere_DemographicQuestion_SelectCommand(IN VisitId CHAR(36))
BEGIN
  SELECT q.Id, q.ResourceKey, q.bpOutpatColumnName, q.NextStep, q.ShowInCorrectionSlip, q.Mandatory, p.PasPatientId AS PatientId,
    (SELECT a.FieldChangedTo FROM DemographicQuestionAnswer a WHERE a.VisitId = v.VisitId AND a.QuestionId = q.Id ORDER BY a.Id DESC LIMIT 1) AS FieldChangedTo,
    p.Title, p.fname1, p.fname2, p.sname, p.dob, p.Sex, p.Telephone, p.Mobile1, p.Mobile2, p.Address1, p.Address2, p.Address3, p.Address4,
    p.pcode, p.GPName, p.natpraccode, p.FullGPCode, p.PracticeName, p.EthnicGroup, p.Religion, p.CivilState, p.Disability, p.NextKinName,
    p.NextKinRelationship, p.NextKinAddress1, p.NextKinAddress2, p.NextKinAddress3, p.NextKinAddress4, p.NextKinPostcode, p.NextKinTelephone,
    p.EmailAddress1
  FROM Visit v JOIN Patient p ON p.PatientId = v.PatientId JOIN DemographicQuestion q ON q.Enabled = 1
  WHERE v.VisitId = VisitId
  ORDER BY q.SortOrder, q.Id;
END$$

DROP PROCEDURE IF EXISTS checkin_DemographicQuestionAnswers_InsertCommand$$
CREATE PROCEDURE checkin_DemographicQuestionAnswers_InsertCommand(IN BpOutpatId VARCHAR(255), IN Title VARCHAR(255), IN FName1 VARCHAR(255),
  IN FName2 VARCHAR(255), IN SName VARCHAR(255), IN DOB VARCHAR(255), IN Sex VARCHAR(255), IN PCode VARCHAR(255), IN PatientId VARCHAR(255),
  IN QuestionId VARCHAR(255), IN FieldChanged VARCHAR(255), IN FieldChangedFrom VARCHAR(255), IN FieldChangedTo VARCHAR(255), IN DateTime DATETIME)
BEGIN
  INSERT INTO DemographicQuestionAnswer (BpOutpatId, PatientId, QuestionId, Title, FName1, FName2, SName, DOB, Sex, PCode,
    FieldChanged, FieldChangedFrom, FieldChangedTo, DateTime)
  VALUES (NULLIF(BpOutpatId, ''), PatientId, NULLIF(QuestionId, ''), Title, FName1, FName2, SName, DOB, Sex, PCode,
    FieldChanged, FieldChangedFrom, FieldChangedTo, IFNULL(DateTime, NOW()));
END$$

DROP PROCEDURE IF EXISTS anywhere_DemographicQuestionAnswer_InsertCommand$$
CREATE PROCEDURE anywhere_DemographicQuestionAnswer_InsertCommand(IN VisitId CHAR(36), IN Title VARCHAR(255), IN FName1 VARCHAR(255),
  IN FName2 VARCHAR(255), IN SName VARCHAR(255), IN DOB VARCHAR(255), IN Sex VARCHAR(255), IN PCode VARCHAR(255), IN PatientId VARCHAR(255),
  IN QuestionId VARCHAR(255), IN FieldChanged VARCHAR(255), IN FieldChangedFrom VARCHAR(255), IN FieldChangedTo VARCHAR(255), IN DateTime DATETIME)
BEGIN
  INSERT INTO DemographicQuestionAnswer (VisitId, PatientId, QuestionId, Title, FName1, FName2, SName, DOB, Sex, PCode,
    FieldChanged, FieldChangedFrom, FieldChangedTo, DateTime)
  VALUES (VisitId, PatientId, NULLIF(QuestionId, ''), Title, FName1, FName2, SName, DOB, Sex, PCode,
    FieldChanged, FieldChangedFrom, FieldChangedTo, IFNULL(DateTime, NOW()));
END$$

DROP PROCEDURE IF EXISTS sp_Select_DemographicUpdates$$
-- Unexported demographic changes; the column order is the CSV layout.
CREATE PROCEDURE sp_Select_DemographicUpdates()
BEGIN
  SELECT a.Id, a.PatientId, a.Title, a.FName1, a.FName2, a.SName, a.DOB, a.Sex, a.PCode, a.FieldChanged, a.FieldChangedFrom,
    a.FieldChangedTo, a.DateTime
  FROM DemographicQuestionAnswer a WHERE a.Exported = 0 ORDER BY a.Id;
END$$

DROP PROCEDURE IF EXISTS sp_Update_DemographicSetExported$$
CREATE PROCEDURE sp_Update_DemographicSetExported(IN RowId VARCHAR(255))
BEGIN
  UPDATE DemographicQuestionAnswer a SET a.Exported = 1 WHERE a.Id = RowId;
END$$

-- ===== Additional (custom) questions =====

DROP PROCEDURE IF EXISTS checkin_AdditionalQuestions_SelectCommand$$
-- Questions for a kiosk appointment (Id = BpOutPat.Id) with the answer already chosen.
CREATE PROCEDURE checkin_AdditionalQuestions_SelectCommand(IN Id VARCHAR(255))
BEGIN
  SELECT q.Id, q.ResourceKey, q.GoToReceptionAnswer, b.Id AS UserId, b.PatientID AS PatientId,
    (SELECT r.QuestionAnswerId FROM AdditionalQuestionResponse r WHERE r.BpOutpatId = b.Id AND r.QuestionId = q.Id ORDER BY r.Id DESC LIMIT 1) AS QuestionAnswerId
  FROM AdditionalQuestion q JOIN BpOutPat b ON b.Id = Id
  WHERE q.Enabled = 1 ORDER BY q.SortOrder, q.Id;
END$$

DROP PROCEDURE IF EXISTS anywhere_AdditionalQuestion_SelectCommand$$
-- Questions for a web visit with the visit's latest answer.
CREATE PROCEDURE anywhere_AdditionalQuestion_SelectCommand(IN VisitId CHAR(36))
BEGIN
  SELECT q.Id, q.ResourceKey, q.GoToReceptionAnswer, p.PasPatientId AS PatientId,
    (SELECT r.QuestionAnswerId FROM AdditionalQuestionResponse r WHERE r.VisitId = v.VisitId AND r.QuestionId = q.Id ORDER BY r.Id DESC LIMIT 1) AS QuestionAnswerId
  FROM Visit v JOIN Patient p ON p.PatientId = v.PatientId JOIN AdditionalQuestion q ON q.Enabled = 1
  WHERE v.VisitId = VisitId ORDER BY q.SortOrder, q.Id;
END$$

DROP PROCEDURE IF EXISTS checkin_AdditionalQuestionAnswers_SelectCommand$$
-- The answer options of a question.
CREATE PROCEDURE checkin_AdditionalQuestionAnswers_SelectCommand(IN QuestionId VARCHAR(255))
BEGIN
  SELECT a.Id, a.QuestionId, a.ResourceKey, a.GoToReceptionAnswer, a.CodeValue FROM AdditionalQuestionAnswer a
  WHERE a.QuestionId = QuestionId ORDER BY a.SortOrder, a.Id;
END$$

DROP PROCEDURE IF EXISTS checkin_AdditionalQuestionAnswers_InsertCommand$$
CREATE PROCEDURE checkin_AdditionalQuestionAnswers_InsertCommand(IN BpOutpatId VARCHAR(255), IN Title VARCHAR(255), IN FName1 VARCHAR(255),
  IN FName2 VARCHAR(255), IN SName VARCHAR(255), IN DOB VARCHAR(255), IN Sex VARCHAR(255), IN PCode VARCHAR(255), IN PatientId VARCHAR(255),
  IN QuestionId VARCHAR(255), IN QuestionAsked VARCHAR(1000), IN ResponseGiven VARCHAR(1000), IN QuestionAnswerId VARCHAR(255), IN DateTime DATETIME)
BEGIN
  INSERT INTO AdditionalQuestionResponse (BpOutpatId, PatientId, QuestionId, QuestionAnswerId, Title, FName1, FName2, SName, DOB, Sex, PCode,
    QuestionAsked, ResponseGiven, DateTime)
  VALUES (NULLIF(BpOutpatId, ''), PatientId, NULLIF(QuestionId, ''), NULLIF(QuestionAnswerId, ''), Title, FName1, FName2, SName, DOB, Sex, PCode,
    QuestionAsked, ResponseGiven, IFNULL(DateTime, NOW()));
END$$

DROP PROCEDURE IF EXISTS anywhere_AdditionalQuestionAnswer_InsertCommand$$
CREATE PROCEDURE anywhere_AdditionalQuestionAnswer_InsertCommand(IN VisitId CHAR(36), IN Title VARCHAR(255), IN FName1 VARCHAR(255),
  IN FName2 VARCHAR(255), IN SName VARCHAR(255), IN DOB VARCHAR(255), IN Sex VARCHAR(255), IN PCode VARCHAR(255), IN PatientId VARCHAR(255),
  IN QuestionId VARCHAR(255), IN QuestionAsked VARCHAR(1000), IN ResponseGiven VARCHAR(1000), IN QuestionAnswerId VARCHAR(255), IN DateTime DATETIME)
BEGIN
  INSERT INTO AdditionalQuestionResponse (VisitId, PatientId, QuestionId, QuestionAnswerId, Title, FName1, FName2, SName, DOB, Sex, PCode,
    QuestionAsked, ResponseGiven, DateTime)
  VALUES (VisitId, PatientId, NULLIF(QuestionId, ''), NULLIF(QuestionAnswerId, ''), Title, FName1, FName2, SName, DOB, Sex, PCode,
    QuestionAsked, ResponseGiven, IFNULL(DateTime, NOW()));
END$$

DROP PROCEDURE IF EXISTS sp_Select_AdditionalQuestionUpdates$$
-- Unexported answers; the column order is the CSV layout.
CREATE PROCEDURE sp_Select_AdditionalQuestionUpdates()
BEGIN
  SELECT r.PatientId, r.Title, r.FName1, r.FName2, r.SName, r.DOB, r.Sex, r.PCode, r.QuestionAsked, r.ResponseGiven, a.CodeValue, r.DateTime
  FROM AdditionalQuestionResponse r LEFT JOIN AdditionalQuestionAnswer a ON a.Id = r.QuestionAnswerId
  WHERE r.Exported = 0 ORDER BY r.Id;
END$$

DROP PROCEDURE IF EXISTS sp_Update_AdditionalQuestionSetExported$$
CREATE PROCEDURE sp_Update_AdditionalQuestionSetExported(IN PatientId VARCHAR(255))
BEGIN
  UPDATE AdditionalQuestionResponse r SET r.Exported = 1 WHERE r.PatientId = PatientId AND r.Exported = 0;
END$$

-- ===== Web (anywhere) visits and patients =====

DROP PROCEDURE IF EXISTS anywhere_Visit_SelectCommand$$
-- Visits by reference and/or internal patient id; both NULL = all visits.
CREATE PROCEDURE anywhere_Visit_SelectCommand(IN Reference VARCHAR(255), IN PatientId INT)
BEGIN
  SELECT v.VisitId, v.PatientId, v.Reference, v.Created, v.VisitDate, v.EmailInviteSent, v.SmsInviteSent, v.InviteOpened,
    v.DemographicsChecked, v.AdditionalQuestionsChecked, v.PreArrived
  FROM Visit v
  WHERE (Reference IS NULL OR v.Reference = Reference) AND (PatientId IS NULL OR v.PatientId = PatientId)
  ORDER BY v.VisitDate, v.Created;
END$$

DROP PROCEDURE IF EXISTS anywhere_VisitAppointment_SelectCommand$$
CREATE PROCEDURE anywhere_VisitAppointment_SelectCommand(IN VisitId CHAR(36))
BEGIN
  SELECT u.* FROM VisitAppointment va JOIN vUserAppointment u ON u.ID = va.BpoutpatId
  WHERE va.VisitId = VisitId ORDER BY u.AppDateTime;
END$$

DROP PROCEDURE IF EXISTS anywhere_Visit_InsertCommand$$
-- Returns an error text (no result on success) when the VisitId or Reference is taken, so the caller retries.
CREATE PROCEDURE anywhere_Visit_InsertCommand(IN VisitId CHAR(36), IN PatientId INT, IN Reference VARCHAR(255), IN Created DATETIME, IN VisitDate DATETIME)
BEGIN
  DECLARE EXIT HANDLER FOR 1062 SELECT 'Duplicate VisitId or Reference' AS Error;
  INSERT INTO Visit (VisitId, PatientId, Reference, Created, VisitDate)
  VALUES (VisitId, PatientId, Reference, IFNULL(Created, NOW()), IFNULL(VisitDate, CURDATE()));
END$$

DROP PROCEDURE IF EXISTS anywhere_Visit_UpdateCommand$$
CREATE PROCEDURE anywhere_Visit_UpdateCommand(IN VisitId CHAR(36), IN VisitDate DATETIME, IN Created DATETIME, IN InviteOpened DATETIME,
  IN EmailInviteSent DATETIME, IN SmsInviteSent DATETIME, IN DemographicsChecked DATETIME, IN AdditionalQuestionsChecked DATETIME, IN PreArrived DATETIME)
BEGIN
  UPDATE Visit v SET v.VisitDate = IFNULL(VisitDate, v.VisitDate), v.Created = IFNULL(Created, v.Created), v.InviteOpened = InviteOpened,
    v.EmailInviteSent = EmailInviteSent, v.SmsInviteSent = SmsInviteSent, v.DemographicsChecked = DemographicsChecked,
    v.AdditionalQuestionsChecked = AdditionalQuestionsChecked, v.PreArrived = PreArrived
  WHERE v.VisitId = VisitId;
END$$

DROP PROCEDURE IF EXISTS anywhere_VisitAppointment_InsertCommand$$
CREATE PROCEDURE anywhere_VisitAppointment_InsertCommand(IN VisitId CHAR(36), IN BpoutpatId INT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM VisitAppointment va WHERE va.VisitId = VisitId AND va.BpoutpatId = BpoutpatId) THEN
    INSERT INTO VisitAppointment (VisitId, BpoutpatId) VALUES (VisitId, BpoutpatId);
  END IF;
END$$

DROP PROCEDURE IF EXISTS anywhere_VisitAppointment_DeleteCommand$$
CREATE PROCEDURE anywhere_VisitAppointment_DeleteCommand(IN VisitId CHAR(36), IN BpoutpatId INT)
BEGIN
  DELETE va FROM VisitAppointment va WHERE va.VisitId = VisitId AND va.BpoutpatId = BpoutpatId;
END$$

DROP PROCEDURE IF EXISTS anywhere_Patient_SelectCommand$$
-- A patient by internal id or by PAS id.
CREATE PROCEDURE anywhere_Patient_SelectCommand(IN PatientId INT, IN PasPatientId VARCHAR(255))
BEGIN
  SELECT p.PatientId, p.PasPatientId, p.dob, p.fname1, p.fname2, p.GPName, p.FullGPCode, p.Sex, p.Mobile1 AS mobile, p.natpraccode AS NatPracCode,
    p.pcode, p.sname, p.Telephone, p.Title, p.Address1, p.Address2, p.Address3, p.Disability, p.NextKinName, p.NextKinRelationship,
    p.NextKinAddress1, p.NextKinAddress2, p.NextKinAddress3, p.PracticeName, p.PracticeAddressLine1, p.PracticeAddressLine2,
    p.PracticeAddressLine3, p.PracticeAddressLine4, p.PracticePostcode, p.VisuallyImpaired, p.EmailAddress1, p.ContactViaEmail, p.ContactViaSms
  FROM Patient p WHERE p.PatientId = PatientId OR p.PasPatientId = PasPatientId;
END$$

DROP PROCEDURE IF EXISTS anywhere_Patient_UpdateCommand$$
-- Upsert keyed by PasPatientId.
CREATE PROCEDURE anywhere_Patient_UpdateCommand(
  IN NhsNumber VARCHAR(255), IN PasPatientId VARCHAR(255), IN Title VARCHAR(255), IN fname1 VARCHAR(255),
  IN fname2 VARCHAR(255), IN sname VARCHAR(255), IN PatientNameSuffix VARCHAR(255), IN dob VARCHAR(255),
  IN Sex VARCHAR(255), IN Telephone VARCHAR(255), IN Mobile1 VARCHAR(255), IN Mobile2 VARCHAR(255),
  IN natpraccode VARCHAR(255), IN GPName VARCHAR(255), IN GPSurname VARCHAR(255), IN GPForename1 VARCHAR(255),
  IN GPForename2 VARCHAR(255), IN GPPrefix VARCHAR(255), IN GPSuffix VARCHAR(255), IN FullGPCode VARCHAR(255),
  IN EthnicGroup VARCHAR(255), IN EthnicGroup_Desc VARCHAR(255), IN Address1 VARCHAR(255), IN Address2 VARCHAR(255),
  IN Address3 VARCHAR(255), IN Address4 VARCHAR(255), IN pcode VARCHAR(255), IN Barcode VARCHAR(255),
  IN Mobile2Work VARCHAR(255), IN Religion VARCHAR(255), IN Religion_Desc VARCHAR(255), IN CivilState VARCHAR(255),
  IN CivilState_Desc VARCHAR(255), IN NextKinName VARCHAR(255), IN NextKinRelationship VARCHAR(255), IN NextKinAddress1 VARCHAR(255),
  IN NextKinAddress2 VARCHAR(255), IN NextKinAddress3 VARCHAR(255), IN NextKinAddress4 VARCHAR(255), IN NextKinPostcode VARCHAR(255),
  IN NextKinTelephone VARCHAR(255), IN UKResidency VARCHAR(255), IN Disability VARCHAR(255), IN PracticeName VARCHAR(255),
  IN PracticeAddressLine1 VARCHAR(255), IN PracticeAddressLine2 VARCHAR(255), IN PracticeAddressLine3 VARCHAR(255), IN PracticeAddressLine4 VARCHAR(255),
  IN PracticeAddressLine5 VARCHAR(255), IN PracticePostcode VARCHAR(255), IN HospitalNumber VARCHAR(255), IN PatientAlias VARCHAR(255),
  IN IsVulnerable VARCHAR(255), IN SchoolName VARCHAR(255), IN EmailAddress1 VARCHAR(255), IN VisuallyImpaired TINYINT(1),
  IN VisuallyImpairedUpdatedBy CHAR(36), IN IsVulnerableUpdatedBy VARCHAR(255), IN NextKinForename1 VARCHAR(255), IN NextKinForename2 VARCHAR(255),
  IN NextKinSurname VARCHAR(255), IN NextKinPrefix VARCHAR(255), IN NextKinSuffix VARCHAR(255), IN InsurancePlanId VARCHAR(255),
  IN InsuranceCompanyName VARCHAR(255), IN InsuranceCompanyAddress_1 VARCHAR(255), IN InsuranceCompanyAddress_2 VARCHAR(255), IN InsuranceCompanyAddress_3 VARCHAR(255),
  IN InsuranceCompanyAddress_4 VARCHAR(255), IN InsuranceCompanyAddress_Postcode VARCHAR(255), IN InsuranceCompanyPhoneNumber VARCHAR(255), IN InsurancePlanEffectiveDate DATETIME,
  IN InsuranceAuthorizationNumber VARCHAR(255), IN InsurancePolicyNumber VARCHAR(255), IN PatientClass VARCHAR(255), IN DentistName VARCHAR(255),
  IN DentistFirstname VARCHAR(255), IN DentistSurname VARCHAR(255), IN DentistCode VARCHAR(255), IN DentistPreffix VARCHAR(255),
  IN DentistSuffix VARCHAR(255), IN DentistPracticeName VARCHAR(255), IN DentistAddress1 VARCHAR(255), IN DentistAddress2 VARCHAR(255),
  IN DentistAddress3 VARCHAR(255), IN DentistAddress4 VARCHAR(255), IN DentistAddress5 VARCHAR(255), IN DentistPostcode VARCHAR(255),
  IN ContactViaEmail TINYINT(1), IN ContactViaSms TINYINT(1))
BEGIN
  DECLARE v_id INT DEFAULT (SELECT p.PatientId FROM Patient p WHERE p.PasPatientId = PasPatientId LIMIT 1);
  IF v_id IS NULL THEN
    INSERT INTO Patient (PasPatientId) VALUES (PasPatientId);
    SET v_id = LAST_INSERT_ID();
  END IF;
  UPDATE Patient p SET
    p.NhsNumber = NhsNumber, p.Title = Title, p.fname1 = fname1,
    p.fname2 = fname2, p.sname = sname, p.PatientNameSuffix = PatientNameSuffix,
    p.dob = dob, p.Sex = Sex, p.Telephone = Telephone,
    p.Mobile1 = Mobile1, p.Mobile2 = Mobile2, p.natpraccode = natpraccode,
    p.GPName = GPName, p.GPSurname = GPSurname, p.GPForename1 = GPForename1,
    p.GPForename2 = GPForename2, p.GPPrefix = GPPrefix, p.GPSuffix = GPSuffix,
    p.FullGPCode = FullGPCode, p.EthnicGroup = EthnicGroup, p.EthnicGroup_Desc = EthnicGroup_Desc,
    p.Address1 = Address1, p.Address2 = Address2, p.Address3 = Address3,
    p.Address4 = Address4, p.pcode = pcode, p.Barcode = Barcode,
    p.Mobile2Work = Mobile2Work, p.Religion = Religion, p.Religion_Desc = Religion_Desc,
    p.CivilState = CivilState, p.CivilState_Desc = CivilState_Desc, p.NextKinName = NextKinName,
    p.NextKinRelationship = NextKinRelationship, p.NextKinAddress1 = NextKinAddress1, p.NextKinAddress2 = NextKinAddress2,
    p.NextKinAddress3 = NextKinAddress3, p.NextKinAddress4 = NextKinAddress4, p.NextKinPostcode = NextKinPostcode,
    p.NextKinTelephone = NextKinTelephone, p.UKResidency = UKResidency, p.Disability = Disability,
    p.PracticeName = PracticeName, p.PracticeAddressLine1 = PracticeAddressLine1, p.PracticeAddressLine2 = PracticeAddressLine2,
    p.PracticeAddressLine3 = PracticeAddressLine3, p.PracticeAddressLine4 = PracticeAddressLine4, p.PracticeAddressLine5 = PracticeAddressLine5,
    p.PracticePostcode = PracticePostcode, p.HospitalNumber = HospitalNumber, p.PatientAlias = PatientAlias,
    p.IsVulnerable = IsVulnerable, p.SchoolName = SchoolName, p.EmailAddress1 = EmailAddress1,
    p.VisuallyImpaired = VisuallyImpaired, p.VisuallyImpairedUpdatedBy = VisuallyImpairedUpdatedBy, p.IsVulnerableUpdatedBy = IsVulnerableUpdatedBy,
    p.NextKinForename1 = NextKinForename1, p.NextKinForename2 = NextKinForename2, p.NextKinSurname = NextKinSurname,
    p.NextKinPrefix = NextKinPrefix, p.NextKinSuffix = NextKinSuffix, p.InsurancePlanId = InsurancePlanId,
    p.InsuranceCompanyName = InsuranceCompanyName, p.InsuranceCompanyAddress_1 = InsuranceCompanyAddress_1, p.InsuranceCompanyAddress_2 = InsuranceCompanyAddress_2,
    p.InsuranceCompanyAddress_3 = InsuranceCompanyAddress_3, p.InsuranceCompanyAddress_4 = InsuranceCompanyAddress_4, p.InsuranceCompanyAddress_Postcode = InsuranceCompanyAddress_Postcode,
    p.InsuranceCompanyPhoneNumber = InsuranceCompanyPhoneNumber, p.InsurancePlanEffectiveDate = InsurancePlanEffectiveDate, p.InsuranceAuthorizationNumber = InsuranceAuthorizationNumber,
    p.InsurancePolicyNumber = InsurancePolicyNumber, p.PatientClass = PatientClass, p.DentistName = DentistName,
    p.DentistFirstname = DentistFirstname, p.DentistSurname = DentistSurname, p.DentistCode = DentistCode,
    p.DentistPreffix = DentistPreffix, p.DentistSuffix = DentistSuffix, p.DentistPracticeName = DentistPracticeName,
    p.DentistAddress1 = DentistAddress1, p.DentistAddress2 = DentistAddress2, p.DentistAddress3 = DentistAddress3,
    p.DentistAddress4 = DentistAddress4, p.DentistAddress5 = DentistAddress5, p.DentistPostcode = DentistPostcode,
    p.ContactViaEmail = IFNULL(ContactViaEmail, 0), p.ContactViaSms = IFNULL(ContactViaSms, 0)
  WHERE p.PatientId = v_id;
END$$

DROP PROCEDURE IF EXISTS anywhere_BpOutPat_SelectCommand$$
-- All appointment columns for appointments between StartDate and EndDate.
CREATE PROCEDURE anywhere_BpOutPat_SelectCommand(IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
  SELECT b.* FROM BpOutPat b
  WHERE (StartDate IS NULL OR b.AppDateTime >= StartDate) AND (EndDate IS NULL OR b.AppDateTime <= EndDate)
  ORDER BY b.AppDateTime, b.Id;
END$$

DROP PROCEDURE IF EXISTS anywhere_DataReset_DeleteCommand$$
-- Wipes the web check-in data: visits, their answers and patients.
CREATE PROCEDURE anywhere_DataReset_DeleteCommand()
BEGIN
  DELETE va FROM VisitAppointment va;
  DELETE a FROM DemographicQuestionAnswer a WHERE a.VisitId IS NOT NULL;
  DELETE r FROM AdditionalQuestionResponse r WHERE r.VisitId IS NOT NULL;
  DELETE v FROM Visit v;
  DELETE p FROM Patient p;
END$$

-- ===== Appointment import =====

DROP PROCEDURE IF EXISTS checkin_BpOutPat_InsertCommand$$
-- Upsert of an imported appointment keyed by AppointmentID.
CREATE PROCEDURE checkin_BpOutPat_InsertCommand(
  IN NHSNumber VARCHAR(255), IN PatientID VARCHAR(255), IN Title VARCHAR(255), IN FirstName VARCHAR(255),
  IN SecondName VARCHAR(255), IN SurName VARCHAR(255), IN DateOfBirth VARCHAR(255), IN Sex VARCHAR(255),
  IN HomeTelephone VARCHAR(255), IN MobileTelephone VARCHAR(255), IN GpName VARCHAR(255), IN FullGpCode VARCHAR(255),
  IN EthnicGroup VARCHAR(255), IN PostCode VARCHAR(255), IN AppointmentID VARCHAR(255), IN AppointmentDateTime DATETIME,
  IN Clinic VARCHAR(255), IN ConsultantName VARCHAR(255), IN Speciality VARCHAR(255), IN Barcode VARCHAR(255),
  IN LocationCode VARCHAR(255), IN Location VARCHAR(255), IN AreaCode VARCHAR(255), IN Address1 VARCHAR(255),
  IN Address2 VARCHAR(255), IN Address3 VARCHAR(255), IN Address4 VARCHAR(255), IN Mobile2Work VARCHAR(255),
  IN VisitType VARCHAR(255), IN LastRTTStatus VARCHAR(255), IN ReferralRefNo VARCHAR(255), IN PatientPathwayID VARCHAR(255),
  IN Religion VARCHAR(255), IN CivilState VARCHAR(255), IN NextKinName VARCHAR(255), IN NextKinAddress1 VARCHAR(255),
  IN NextKinAddress2 VARCHAR(255), IN NextKinAddress3 VARCHAR(255), IN NextKinAddress4 VARCHAR(255), IN NextKinPostcode VARCHAR(255),
  IN NextKinTelephone VARCHAR(255), IN BeforeClinicPreActivity VARCHAR(255), IN TransportReq VARCHAR(255), IN IsVulnerable VARCHAR(255),
  IN Disability VARCHAR(255), IN HospitalNumber VARCHAR(255), IN ShowDemographicQuestions TINYINT(1), IN NextKinRelation VARCHAR(255),
  IN PracticeName VARCHAR(255), IN AppointmentDate DATETIME, IN AppointmentTime VARCHAR(255), IN ClinicType VARCHAR(255),
  IN ConsultantID VARCHAR(255), IN Conabbr VARCHAR(255), IN DateUpdated DATETIME, IN Demog VARCHAR(255),
  IN Services INT, IN ClinicDay VARCHAR(255), IN ClinicPeriod VARCHAR(255), IN ConsultantLogin VARCHAR(255),
  IN DatePosted DATETIME, IN ManualTime DATETIME, IN Exception INT, IN OutcomeForm VARCHAR(255),
  IN OutcomeFormSub VARCHAR(255), IN InTouchAppointID VARCHAR(255), IN SourcePAS VARCHAR(255))
BEGIN
  DECLARE v_id INT DEFAULT (SELECT b.Id FROM BpOutPat b WHERE b.AppointmentID = AppointmentID LIMIT 1);
  IF v_id IS NULL THEN
    INSERT INTO BpOutPat (AppointmentID) VALUES (AppointmentID);
    SET v_id = LAST_INSERT_ID();
  END IF;
  UPDATE BpOutPat b SET
    b.NHSNumber = NHSNumber, b.PatientID = PatientID, b.Title = Title,
    b.fname1 = FirstName, b.fname2 = SecondName, b.sname = SurName,
    b.dob = DateOfBirth, b.Sex = Sex, b.Telephone = HomeTelephone,
    b.Mobile1 = MobileTelephone, b.GpName = GpName, b.FullGpCode = FullGpCode,
    b.EthnicGroup = EthnicGroup, b.pcode = PostCode, b.AppDateTime = AppointmentDateTime,
    b.Clinic = Clinic, b.consultant = ConsultantName, b.specialty = Speciality,
    b.Barcode = Barcode, b.LocationCode = LocationCode, b.location = Location,
    b.AreaCode = AreaCode, b.Address1 = Address1, b.Address2 = Address2,
    b.Address3 = Address3, b.Address4 = Address4, b.Mobile2Work = Mobile2Work,
    b.Visit_Type = VisitType, b.LastRTTStatus = LastRTTStatus, b.refrl_refno = ReferralRefNo,
    b.PatientPathwayID = PatientPathwayID, b.Religion = Religion, b.CivilState = CivilState,
    b.NextKinName = NextKinName, b.NextKinAddress1 = NextKinAddress1, b.NextKinAddress2 = NextKinAddress2,
    b.NextKinAddress3 = NextKinAddress3, b.NextKinAddress4 = NextKinAddress4, b.NextKinPostcode = NextKinPostcode,
    b.NextKinTelephone = NextKinTelephone, b.BeforeClinicPreActivity = BeforeClinicPreActivity, b.TransportReq = TransportReq,
    b.IsVulnerable = IsVulnerable, b.Disability = Disability, b.HospitalNumber = HospitalNumber,
    b.ShowDemographicQuestions = IFNULL(ShowDemographicQuestions, 1), b.NextKinRelationship = NextKinRelation, b.PracticeName = PracticeName,
    b.AppDate = AppointmentDate, b.Apptime = AppointmentTime, b.Clinic_Type = ClinicType,
    b.Consultant_ID = ConsultantID, b.Conabbr = Conabbr, b.DteUpd = DateUpdated,
    b.DemographicUpdates = IFNULL(Demog, b.DemographicUpdates), b.Services = IFNULL(Services, 0), b.Clinic_Day = ClinicDay,
    b.Clinic_Period = ClinicPeriod, b.Consultant_Login_Code = ConsultantLogin, b.DtePosted = DatePosted,
    b.ManualTime = ManualTime, b.Exception = Exception, b.OutcomeForm = OutcomeForm,
    b.OutcomeFormSub = OutcomeFormSub, b.InTouchAppointID = InTouchAppointID, b.SourcePAS = SourcePAS
  WHERE b.Id = v_id;
END$$

-- ===== Exports =====

DROP PROCEDURE IF EXISTS checkin_NewOutPatArrivals_SelectCommand$$
-- Unexported arrivals; the column order is the CSV layout.
CREATE PROCEDURE checkin_NewOutPatArrivals_SelectCommand()
BEGIN
  SELECT o.Id, o.PatientID AS PatientId, o.AppointmentID, o.TimeArrival, b.DemographicUpdates
  FROM OutPatRec o LEFT JOIN BpOutPat b ON b.Id = o.BpOutPatId
  WHERE o.Exported = 0 ORDER BY o.Id;
END$$

DROP PROCEDURE IF EXISTS checkin_NewOutPatArrivals_UpdateCommand$$
CREATE PROCEDURE checkin_NewOutPatArrivals_UpdateCommand(IN patientId VARCHAR(255), IN Id VARCHAR(255))
BEGIN
  UPDATE OutPatRec o SET o.Exported = 1, o.DateExported = NOW()
  WHERE o.Id = Id AND (patientId IS NULL OR o.PatientID = patientId);
END$$

DROP PROCEDURE IF EXISTS sp_Select_EthnicityUpdates$$
-- Unexported ethnicity updates (EthnicGroup is mapped to the PAS code by the exporter).
CREATE PROCEDURE sp_Select_EthnicityUpdates()
BEGIN
  SELECT e.PatientId, e.PatientName, e.Ethnicity AS EthnicGroup, e.Date FROM EthnicityUpdate e WHERE e.Exported = 0 ORDER BY e.Id;
END$$

DROP PROCEDURE IF EXISTS sp_Update_EthnicitySetExported$$
CREATE PROCEDURE sp_Update_EthnicitySetExported(IN patientId VARCHAR(255))
BEGIN
  UPDATE EthnicityUpdate e SET e.Exported = 1 WHERE e.PatientId = patientId AND e.Exported = 0;
END$$

DROP PROCEDURE IF EXISTS sp_Select_ResidencyUpdates$$
CREATE PROCEDURE sp_Select_ResidencyUpdates()
BEGIN
  SELECT r.PatientId, r.PatientName, r.IsUKResidentFor12Months, r.IsFutureUKPermanentResident, r.UKArrivalMonth, r.UKArrivalDay,
    r.UKArrivalYear, r.Date
  FROM ResidencyUpdate r WHERE r.Exported = 0 ORDER BY r.Id;
END$$

DROP PROCEDURE IF EXISTS sp_Update_ResidencySetExported$$
CREATE PROCEDURE sp_Update_ResidencySetExported(IN patientId VARCHAR(255))
BEGIN
  UPDATE ResidencyUpdate r SET r.Exported = 1 WHERE r.PatientId = patientId AND r.Exported = 0;
END$$

-- ===== Mappings: each single-mapping procedure gets one of Input (import code -> value), Default = 1, or Value (value -> export code) =====

DROP PROCEDURE IF EXISTS sp_Select_GenderMapping$$
CREATE PROCEDURE sp_Select_GenderMapping(IN Input VARCHAR(255), IN `Default` INT, IN Value VARCHAR(255))
BEGIN
  SELECT i.Input, i.Value FROM MappingInput i WHERE i.MappingType = 'Gender' AND i.Input = Input
  UNION ALL
  SELECT v.ExportKey, v.Value FROM MappingValue v WHERE v.MappingType = 'Gender' AND Input IS NULL
    AND ((`Default` = 1 AND v.IsDefault = 1) OR (`Default` IS NULL AND v.Value = Value));
END$$

DROP PROCEDURE IF EXISTS sp_Select_MaritalStatusMapping$$
CREATE PROCEDURE sp_Select_MaritalStatusMapping(IN Input VARCHAR(255), IN `Default` INT, IN Value VARCHAR(255))
BEGIN
  SELECT i.Input, i.Value FROM MappingInput i WHERE i.MappingType = 'MaritalStatus' AND i.Input = Input
  UNION ALL
  SELECT v.ExportKey, v.Value FROM MappingValue v WHERE v.MappingType = 'MaritalStatus' AND Input IS NULL
    AND ((`Default` = 1 AND v.IsDefault = 1) OR (`Default` IS NULL AND v.Value = Value));
END$$

DROP PROCEDURE IF EXISTS sp_Select_ReligionMapping$$
CREATE PROCEDURE sp_Select_ReligionMapping(IN Input VARCHAR(255), IN `Default` INT, IN Value VARCHAR(255))
BEGIN
  SELECT i.Input, i.Value FROM MappingInput i WHERE i.MappingType = 'Religion' AND i.Input = Input
  UNION ALL
  SELECT v.ExportKey, v.Value FROM MappingValue v WHERE v.MappingType = 'Religion' AND Input IS NULL
    AND ((`Default` = 1 AND v.IsDefault = 1) OR (`Default` IS NULL AND v.Value = Value));
END$$

DROP PROCEDURE IF EXISTS sp_Select_EthnicityResourceMapping$$
CREATE PROCEDURE sp_Select_EthnicityResourceMapping(IN Input VARCHAR(255), IN `Default` INT, IN Value VARCHAR(255))
BEGIN
  SELECT i.Input, i.Value FROM MappingInput i WHERE i.MappingType = 'Ethnicity' AND i.Input = Input
  UNION ALL
  SELECT v.ExportKey, v.Value FROM MappingValue v WHERE v.MappingType = 'Ethnicity' AND Input IS NULL
    AND ((`Default` = 1 AND v.IsDefault = 1) OR (`Default` IS NULL AND v.Value = Value));
END$$

DROP PROCEDURE IF EXISTS sp_Select_DisabilityResourceMapping$$
CREATE PROCEDURE sp_Select_DisabilityResourceMapping(IN Input VARCHAR(255), IN `Default` INT, IN Value VARCHAR(255))
BEGIN
  SELECT i.Input, i.Value FROM MappingInput i WHERE i.MappingType = 'Disability' AND i.Input = Input
  UNION ALL
  SELECT v.ExportKey, v.Value FROM MappingValue v WHERE v.MappingType = 'Disability' AND Input IS NULL
    AND ((`Default` = 1 AND v.IsDefault = 1) OR (`Default` IS NULL AND v.Value = Value));
END$$

DROP PROCEDURE IF EXISTS sp_Select_RelationshipResourceMapping$$
CREATE PROCEDURE sp_Select_RelationshipResourceMapping(IN Input VARCHAR(255), IN `Default` INT, IN Value VARCHAR(255))
BEGIN
  SELECT i.Input, i.Value FROM MappingInput i WHERE i.MappingType = 'Relationship' AND i.Input = Input
  UNION ALL
  SELECT v.ExportKey, v.Value FROM MappingValue v WHERE v.MappingType = 'Relationship' AND Input IS NULL
    AND ((`Default` = 1 AND v.IsDefault = 1) OR (`Default` IS NULL AND v.Value = Value));
END$$

DROP PROCEDURE IF EXISTS sp_Select_TitleResourceMapping$$
CREATE PROCEDURE sp_Select_TitleResourceMapping(IN Input VARCHAR(255), IN `Default` INT, IN Value VARCHAR(255))
BEGIN
  SELECT i.Input, i.Value FROM MappingInput i WHERE i.MappingType = 'Title' AND i.Input = Input
  UNION ALL
  SELECT v.ExportKey, v.Value FROM MappingValue v WHERE v.MappingType = 'Title' AND Input IS NULL
    AND ((`Default` = 1 AND v.IsDefault = 1) OR (`Default` IS NULL AND v.Value = Value));
END$$

-- The "All" procedures return each internal value once with its resource key.

DROP PROCEDURE IF EXISTS sp_Select_AllMaritalStatusResourceMappings$$
CREATE PROCEDURE sp_Select_AllMaritalStatusResourceMappings()
BEGIN
  SELECT v.Value, v.ResourceKey FROM MappingValue v WHERE v.MappingType = 'MaritalStatus' ORDER BY v.SortOrder, v.Value;
END$$

DROP PROCEDURE IF EXISTS sp_Select_AllReligionMappings$$
CREATE PROCEDURE sp_Select_AllReligionMappings()
BEGIN
  SELECT v.Value, v.ResourceKey FROM MappingValue v WHERE v.MappingType = 'Religion' ORDER BY v.SortOrder, v.Value;
END$$

DROP PROCEDURE IF EXISTS sp_Select_AllEthnicityResourceMappings$$
CREATE PROCEDURE sp_Select_AllEthnicityResourceMappings()
BEGIN
  SELECT v.Value, v.ResourceKey FROM MappingValue v WHERE v.MappingType = 'Ethnicity' ORDER BY v.SortOrder, v.Value;
END$$

DROP PROCEDURE IF EXISTS sp_Select_AllDisabilityResourceMappings$$
CREATE PROCEDURE sp_Select_AllDisabilityResourceMappings()
BEGIN
  SELECT v.Value, v.ResourceKey FROM MappingValue v WHERE v.MappingType = 'Disability' ORDER BY v.SortOrder, v.Value;
END$$

DROP PROCEDURE IF EXISTS sp_Select_AllRelationshipResourceMappings$$
CREATE PROCEDURE sp_Select_AllRelationshipResourceMappings()
BEGIN
  SELECT v.Value, v.ResourceKey FROM MappingValue v WHERE v.MappingType = 'Relationship' ORDER BY v.SortOrder, v.Value;
END$$

DROP PROCEDURE IF EXISTS sp_Select_AllTitleResourceMappings$$
CREATE PROCEDURE sp_Select_AllTitleResourceMappings()
BEGIN
  SELECT v.Value, v.ResourceKey FROM MappingValue v WHERE v.MappingType = 'Title' ORDER BY v.SortOrder, v.Value;
END$$

DROP PROCEDURE IF EXISTS mappingStrategies_get$$
CREATE PROCEDURE mappingStrategies_get()
BEGIN
  SELECT s.ColumnName, s.MappingStrategy FROM MappingStrategy s ORDER BY s.ColumnName;
END$$

-- ===== Localisation resources =====

DROP PROCEDURE IF EXISTS resources_GetAll$$
CREATE PROCEDURE resources_GetAll(IN CountryId INT, IN LanguageId INT)
BEGIN
  SELECT r.ResourceKey, r.ResourceValue FROM Resources r WHERE r.Country = CountryId AND r.Language = LanguageId ORDER BY r.ResourceKey;
END$$

DROP PROCEDURE IF EXISTS resources_GetResource$$
CREATE PROCEDURE resources_GetResource(IN ResourceKey VARCHAR(255), IN Country INT, IN Language INT)
BEGIN
  SELECT r.Country, r.Language, r.ResourceKey, r.ResourceValue FROM Resources r
  WHERE r.ResourceKey = ResourceKey AND r.Country = Country AND r.Language = Language;
END$$

DROP PROCEDURE IF EXISTS resources_Insert$$
-- Insert or update one translation.
CREATE PROCEDURE resources_Insert(IN ResourceKey VARCHAR(255), IN ResourceValue TEXT, IN Country INT, IN Language INT)
BEGIN
  IF ResourceKey IS NOT NULL AND Country IS NOT NULL AND Language IS NOT NULL THEN
    INSERT INTO Resources (ResourceKey, ResourceValue, Country, Language) VALUES (ResourceKey, ResourceValue, Country, Language)
    ON DUPLICATE KEY UPDATE Resources.ResourceValue = ResourceValue;
  END IF;
END$$

-- ===== Kiosk logging =====

DROP PROCEDURE IF EXISTS checkin_Logging_Add$$
-- Adds a log row and returns its id (INT) as the first cell.
CREATE PROCEDURE checkin_Logging_Add(IN CheckinSessionId CHAR(36), IN CurrentState INT, IN CurrentUrl VARCHAR(1000), IN Action INT,
  IN DataInput VARCHAR(1000), IN PreviousState INT, IN PreviousUrl VARCHAR(1000), IN DateCreated DATETIME, IN KioskCode VARCHAR(255),
  IN AreaCode VARCHAR(255), IN ClinicCode VARCHAR(255))
BEGIN
  INSERT INTO CheckinLogging (CheckinSessionId, CurrentState, CurrentUrl, Action, DataInput, PreviousState, PreviousUrl, DateCreated,
    KioskCode, AreaCode, ClinicCode)
  VALUES (CheckinSessionId, CurrentState, CurrentUrl, Action, DataInput, PreviousState, PreviousUrl, IFNULL(DateCreated, UTC_TIMESTAMP()),
    KioskCode, AreaCode, ClinicCode);
  SELECT l.Id FROM CheckinLogging l WHERE l.Id = LAST_INSERT_ID();
END$$

DELIMITER ;
