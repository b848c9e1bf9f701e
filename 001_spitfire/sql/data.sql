-- Spitfire reference data. Load after spitfire.sql: mariadb spitfire < data.sql (re-runnable).
SET NAMES utf8mb4;

-- Locales: country 1 with language 1 (English, the default) and 2 (Welsh).
REPLACE INTO Country (CountryId, Name) VALUES (1, 'United Kingdom');
REPLACE INTO Language (LanguageId, Name, Culture) VALUES (1, 'English', 'en-GB'), (2, 'Welsh', 'cy-GB');

-- Picklist mappings: internal values (with the code written on export) and import codes.
REPLACE INTO MappingValue (MappingType, Value, ResourceKey, ExportKey, IsDefault, SortOrder) VALUES
  ('Gender', 'M', NULL, 'M', 0, 1), ('Gender', 'F', NULL, 'F', 0, 2), ('Gender', 'U', NULL, 'U', 1, 3),
  ('Title', 'Mr', 'title_mr', 'MR', 0, 1), ('Title', 'Mrs', 'title_mrs', 'MRS', 0, 2), ('Title', 'Miss', 'title_miss', 'MISS', 0, 3),
  ('Title', 'Ms', 'title_ms', 'MS', 0, 4), ('Title', 'Dr', 'title_dr', 'DR', 0, 5),
  ('Ethnicity', 'A', 'ethnicity_a', 'A', 0, 1), ('Ethnicity', 'B', 'ethnicity_b', 'B', 0, 2), ('Ethnicity', 'C', 'ethnicity_c', 'C', 0, 3),
  ('Ethnicity', 'D', 'ethnicity_d', 'D', 0, 4), ('Ethnicity', 'E', 'ethnicity_e', 'E', 0, 5), ('Ethnicity', 'F', 'ethnicity_f', 'F', 0, 6),
  ('Ethnicity', 'G', 'ethnicity_g', 'G', 0, 7), ('Ethnicity', 'H', 'ethnicity_h', 'H', 0, 8), ('Ethnicity', 'J', 'ethnicity_j', 'J', 0, 9),
  ('Ethnicity', 'K', 'ethnicity_k', 'K', 0, 10), ('Ethnicity', 'L', 'ethnicity_l', 'L', 0, 11), ('Ethnicity', 'M', 'ethnicity_m', 'M', 0, 12),
  ('Ethnicity', 'N', 'ethnicity_n', 'N', 0, 13), ('Ethnicity', 'P', 'ethnicity_p', 'P', 0, 14), ('Ethnicity', 'R', 'ethnicity_r', 'R', 0, 15),
  ('Ethnicity', 'S', 'ethnicity_s', 'S', 0, 16), ('Ethnicity', 'Z', 'ethnicity_z', 'Z', 1, 17),
  ('Religion', 'Christian', 'religion_christian', 'C', 0, 1), ('Religion', 'Muslim', 'religion_muslim', 'M', 0, 2),
  ('Religion', 'Jewish', 'religion_jewish', 'J', 0, 3), ('Religion', 'Hindu', 'religion_hindu', 'H', 0, 4),
  ('Religion', 'Sikh', 'religion_sikh', 'S', 0, 5), ('Religion', 'Buddhist', 'religion_buddhist', 'B', 0, 6),
  ('Religion', 'Other', 'religion_other', 'O', 0, 7), ('Religion', 'None', 'religion_none', 'N', 0, 8),
  ('Religion', 'NotStated', 'religion_notstated', 'Z', 1, 9),
  ('MaritalStatus', 'Single', 'maritalstatus_single', 'S', 0, 1), ('MaritalStatus', 'Married', 'maritalstatus_married', 'M', 0, 2),
  ('MaritalStatus', 'Divorced', 'maritalstatus_divorced', 'D', 0, 3), ('MaritalStatus', 'Widowed', 'maritalstatus_widowed', 'W', 0, 4),
  ('MaritalStatus', 'Separated', 'maritalstatus_separated', 'P', 0, 5), ('MaritalStatus', 'NotDisclosed', 'maritalstatus_notdisclosed', 'N', 1, 6),
  ('Disability', 'None', 'disability_none', 'N', 1, 1), ('Disability', 'Physical', 'disability_physical', 'P', 0, 2),
  ('Disability', 'Visual', 'disability_visual', 'V', 0, 3), ('Disability', 'Hearing', 'disability_hearing', 'H', 0, 4),
  ('Disability', 'Learning', 'disability_learning', 'L', 0, 5), ('Disability', 'MentalHealth', 'disability_mentalhealth', 'M', 0, 6),
  ('Disability', 'Other', 'disability_other', 'O', 0, 7),
  ('Relationship', 'Spouse', 'relationship_spouse', 'SP', 0, 1), ('Relationship', 'Partner', 'relationship_partner', 'PA', 0, 2),
  ('Relationship', 'Parent', 'relationship_parent', 'PR', 0, 3), ('Relationship', 'Child', 'relationship_child', 'CH', 0, 4),
  ('Relationship', 'Sibling', 'relationship_sibling', 'SI', 0, 5), ('Relationship', 'Friend', 'relationship_friend', 'FR', 0, 6),
  ('Relationship', 'Carer', 'relationship_carer', 'CA', 0, 7), ('Relationship', 'Other', 'relationship_other', 'OT', 1, 8);

-- Every export code is also an import code; a few extra import codes per type.
REPLACE INTO MappingInput (MappingType, Input, Value) SELECT v.MappingType, v.ExportKey, v.Value FROM MappingValue v;
REPLACE INTO MappingInput (MappingType, Input, Value) VALUES
  ('Gender', '1', 'M'), ('Gender', '2', 'F'), ('Gender', '0', 'U'), ('Gender', '9', 'U'),
  ('Gender', 'Male', 'M'), ('Gender', 'Female', 'F'), ('Gender', 'Unknown', 'U'),
  ('Ethnicity', '99', 'Z'), ('MaritalStatus', '8', 'NotDisclosed'), ('Religion', 'X', 'NotStated');

-- Columns whose values are mapped (exports, demographic display, picklists).
REPLACE INTO MappingStrategy (ColumnName, MappingStrategy) VALUES
  ('Sex', 'Spitfire.Domain.Mappings.GenderMappingStrategy, Spitfire'),
  ('Title', 'Spitfire.Domain.Mappings.TitleMappingStrategy, Spitfire'),
  ('EthnicGroup', 'Spitfire.Domain.Mappings.EthnicityMappingStrategy, Spitfire'),
  ('Religion', 'Spitfire.Domain.Mappings.ReligionMappingStrategy, Spitfire'),
  ('CivilState', 'Spitfire.Domain.Mappings.MaritalStatusMappingStrategy, Spitfire'),
  ('Disability', 'Spitfire.Domain.Mappings.DisabilityMappingStrategy, Spitfire'),
  ('NextKinRelationship', 'Spitfire.Domain.Mappings.RelationshipMappingStrategy, Spitfire');

-- Demographic questions. Picklist questions use the keys the code recognises (title, ethnicity, religion, maritalstatus,
-- disability, nextofkinrelationship); keys containing "phone" are number questions; bpOutpatColumnName names the value column.
REPLACE INTO DemographicQuestion (Id, ResourceKey, bpOutpatColumnName, NextStep, ShowInCorrectionSlip, Mandatory, ShowOnBarcodeRoute, SortOrder, Enabled) VALUES
  (1, 'title', 'Title', NULL, 1, 1, 1, 1, 1),
  (2, 'name', 'fname1', NULL, 1, 1, 0, 2, 1),
  (3, 'address', 'Address1', '~/UpdateAddress.aspx?column=Address1', 1, 1, 1, 3, 1),
  (4, 'postcode', 'pcode', NULL, 1, 1, 1, 4, 1),
  (5, 'homephone', 'Telephone', NULL, 1, 0, 1, 5, 1),
  (6, 'mobilephone', 'Mobile1', NULL, 1, 0, 1, 6, 1),
  (7, 'gpname', 'GpName', NULL, 1, 0, 1, 7, 1),
  (8, 'ethnicity', 'EthnicGroup', NULL, 1, 0, 1, 8, 1),
  (9, 'religion', 'Religion', NULL, 1, 0, 1, 9, 1),
  (10, 'maritalstatus', 'CivilState', NULL, 1, 0, 1, 10, 1),
  (11, 'nextofkinrelationship', 'NextKinRelationship', NULL, 1, 0, 1, 11, 1),
  (12, 'nextofkinaddress', 'NextKinAddress1', '~/UpdateAddress.aspx?column=NextKinAddress1', 1, 0, 1, 12, 1),
  (13, 'disability', 'Disability', NULL, 1, 0, 1, 13, 1);

-- Additional questions and their answer options; answer 1 ("Yes, I need an interpreter") sends the patient to reception.
REPLACE INTO AdditionalQuestion (Id, ResourceKey, GoToReceptionAnswer, SortOrder, Enabled) VALUES
  (1, 'additionalquestion_interpreter', 'yes', 1, 1),
  (2, 'additionalquestion_textreminders', NULL, 2, 1);
REPLACE INTO AdditionalQuestionAnswer (Id, QuestionId, ResourceKey, GoToReceptionAnswer, CodeValue, SortOrder) VALUES
  (1, 1, 'answer_yes', 1, 'Y', 1), (2, 1, 'answer_no', 0, 'N', 2),
  (3, 2, 'answer_yes', 0, 'Y', 1), (4, 2, 'answer_no', 0, 'N', 2);

-- One clinic, one kiosk area (A1) with one kiosk (K1) and one check-in location, and their screen texts.
-- Area and kiosk codes are two characters: CurrentKioskActivator reads exactly two after "Area=" / "KioskId=" in the user agent.
REPLACE INTO Clinic (OutcomeClinic_ID, ClinicCode, Comments, BlockClinic, BlockClinicMessage, Wait_ID, CheckinBeforeDuration,
  CheckinAfterDuration, PreActivityClinic, ValidFrom, ValidTo) VALUES
  (1, 'CLINIC1', 'Outpatients clinic 1', 0, NULL, 1, 60, 30, NULL, NULL, NULL);
REPLACE INTO KioskArea (KioskAreaId, AreaCode, Name) VALUES (1, 'A1', 'Main outpatients');
REPLACE INTO Kiosk (KioskCode, KioskAreaId, Name) VALUES ('K1', 1, 'Main entrance kiosk');
REPLACE INTO KioskAreaLocation (KioskAreaLocationId, KioskAreaId, LocationId, AllowFirstCheckIn, AllowSecondCheckIn, SecondLocationMessage) VALUES
  (1, 1, 1, 1, 1, 'Please take a seat in waiting area 1.');
REPLACE INTO ClinicKioskAreaLocation (OutcomeClinic_ID, KioskAreaLocationId) VALUES (1, 1);
REPLACE INTO ClinicLocation (LocationCode, Location, AreaCode, WaitingAreaText, WaitingAreaImage, DemographicChangeText, DemographicChangeImage) VALUES
  ('LOC1', 'Waiting area 1', 'A1', 'location_loc1_waitingarea', '/images/waitingarea1.png', 'location_loc1_demographicchange', '/images/reception.png');
REPLACE INTO KioskAreaText (AreaCode, CountryCode, LanguageCode, ReceptionMessage, ReceptionImage, ShowDisclaimer, DisclaimerMessage) VALUES
  ('A1', 1, 1, 'Please go to the reception desk.', '/images/reception.png', 1,
   'Your details are used only to check you in for your appointment. Touch Continue to agree.'),
  ('A1', 1, 2, 'Ewch i''r dderbynfa, os gwelwch yn dda.', '/images/reception.png', 1,
   'Defnyddir eich manylion dim ond i''ch cofrestru ar gyfer eich apwyntiad. Cyffyrddwch Parhau i gytuno.');
REPLACE INTO ClinicAreaText (Id, ClinicCode, AreaCode, CountryCode, LanguageCode, DirectionMessage, DirectionImage, AdditionalInformation,
  DemographicMessage, DemographicImage, ValidFrom, ValidTo) VALUES
  (1, 'CLINIC1', 'A1', 1, 1, 'You are checked in. Please take a seat in waiting area 1.', '/images/waitingarea1.png',
   'You will be called when the clinic is ready for you.', 'Please tell the reception desk about the changes to your details.', '/images/reception.png', NULL, NULL),
  (2, 'CLINIC1', 'A1', 1, 2, 'Rydych wedi cofrestru. Eisteddwch yn ardal aros 1.', '/images/waitingarea1.png',
   'Cewch eich galw pan fydd y clinig yn barod.', 'Dywedwch wrth y dderbynfa am y newidiadau i''ch manylion.', '/images/reception.png', NULL, NULL);
REPLACE INTO InterruptMessage (Id, ClinicCode, CountryCode, LanguageCode, InterruptMessage, ValidFrom, ValidTo) VALUES
  (1, 'CLINIC1', 1, 1, 'Clinic 1 is running about 20 minutes late today.', NULL, NULL),
  (2, 'CLINIC1', 1, 2, 'Mae Clinig 1 yn rhedeg tua 20 munud yn hwyr heddiw.', NULL, NULL);

-- Translations: English (language 1) for every key the data uses; Welsh (language 2) for a handful.
REPLACE INTO Resources (ResourceKey, ResourceValue, Country, Language) VALUES
  ('welcome', 'Welcome', 1, 1),
  ('title', 'Is your title correct?', 1, 1),
  ('name', 'Is your name correct?', 1, 1),
  ('address', 'Is your address correct?', 1, 1),
  ('postcode', 'Is your postcode correct?', 1, 1),
  ('homephone', 'Is your home telephone number correct?', 1, 1),
  ('mobilephone', 'Is your mobile telephone number correct?', 1, 1),
  ('gpname', 'Is the name of your GP correct?', 1, 1),
  ('ethnicity', 'Is your ethnic group correct?', 1, 1),
  ('religion', 'Is your religion correct?', 1, 1),
  ('maritalstatus', 'Is your marital status correct?', 1, 1),
  ('nextofkinrelationship', 'Is your next of kin''s relationship to you correct?', 1, 1),
  ('nextofkinaddress', 'Is your next of kin''s address correct?', 1, 1),
  ('disability', 'Is your disability information correct?', 1, 1),
  ('additionalquestion_interpreter', 'Do you need an interpreter for your appointment?', 1, 1),
  ('additionalquestion_textreminders', 'Would you like appointment reminders by text message?', 1, 1),
  ('answer_yes', 'Yes', 1, 1),
  ('answer_no', 'No', 1, 1),
  ('location_loc1_waitingarea', 'Please take a seat in waiting area 1.', 1, 1),
  ('location_loc1_demographicchange', 'Please go to the reception desk to update your details.', 1, 1),
  ('title_mr', 'Mr', 1, 1), ('title_mrs', 'Mrs', 1, 1), ('title_miss', 'Miss', 1, 1), ('title_ms', 'Ms', 1, 1), ('title_dr', 'Dr', 1, 1),
  ('ethnicity_a', 'White - British', 1, 1), ('ethnicity_b', 'White - Irish', 1, 1), ('ethnicity_c', 'White - any other White background', 1, 1),
  ('ethnicity_d', 'Mixed - White and Black Caribbean', 1, 1), ('ethnicity_e', 'Mixed - White and Black African', 1, 1),
  ('ethnicity_f', 'Mixed - White and Asian', 1, 1), ('ethnicity_g', 'Mixed - any other mixed background', 1, 1),
  ('ethnicity_h', 'Asian or Asian British - Indian', 1, 1), ('ethnicity_j', 'Asian or Asian British - Pakistani', 1, 1),
  ('ethnicity_k', 'Asian or Asian British - Bangladeshi', 1, 1), ('ethnicity_l', 'Asian or Asian British - any other Asian background', 1, 1),
  ('ethnicity_m', 'Black or Black British - Caribbean', 1, 1), ('ethnicity_n', 'Black or Black British - African', 1, 1),
  ('ethnicity_p', 'Black or Black British - any other Black background', 1, 1), ('ethnicity_r', 'Other ethnic groups - Chinese', 1, 1),
  ('ethnicity_s', 'Other ethnic groups - any other ethnic group', 1, 1), ('ethnicity_z', 'Not stated', 1, 1),
  ('religion_christian', 'Christian', 1, 1), ('religion_muslim', 'Muslim', 1, 1), ('religion_jewish', 'Jewish', 1, 1),
  ('religion_hindu', 'Hindu', 1, 1), ('religion_sikh', 'Sikh', 1, 1), ('religion_buddhist', 'Buddhist', 1, 1),
  ('religion_other', 'Other religion', 1, 1), ('religion_none', 'No religion', 1, 1), ('religion_notstated', 'Prefer not to say', 1, 1),
  ('maritalstatus_single', 'Single', 1, 1), ('maritalstatus_married', 'Married or civil partner', 1, 1),
  ('maritalstatus_divorced', 'Divorced', 1, 1), ('maritalstatus_widowed', 'Widowed', 1, 1),
  ('maritalstatus_separated', 'Separated', 1, 1), ('maritalstatus_notdisclosed', 'Prefer not to say', 1, 1),
  ('disability_none', 'No disability', 1, 1), ('disability_physical', 'Physical disability', 1, 1),
  ('disability_visual', 'Visual impairment', 1, 1), ('disability_hearing', 'Hearing impairment', 1, 1),
  ('disability_learning', 'Learning disability', 1, 1), ('disability_mentalhealth', 'Mental health condition', 1, 1),
  ('disability_other', 'Other disability', 1, 1),
  ('relationship_spouse', 'Spouse', 1, 1), ('relationship_partner', 'Partner', 1, 1), ('relationship_parent', 'Parent', 1, 1),
  ('relationship_child', 'Child', 1, 1), ('relationship_sibling', 'Brother or sister', 1, 1), ('relationship_friend', 'Friend', 1, 1),
  ('relationship_carer', 'Carer', 1, 1), ('relationship_other', 'Other', 1, 1),
  ('welcome', 'Croeso', 1, 2),
  ('title', 'Ydy eich teitl yn gywir?', 1, 2),
  ('name', 'Ydy eich enw yn gywir?', 1, 2),
  ('additionalquestion_interpreter', 'Oes angen cyfieithydd arnoch ar gyfer eich apwyntiad?', 1, 2),
  ('answer_yes', 'Ie', 1, 2),
  ('answer_no', 'Na', 1, 2);

-- Texts of the kiosk example page (001_spitfire/Example/Default.aspx).
REPLACE INTO Resources (ResourceKey, ResourceValue, Country, Language) VALUES
  ('kiosk_english', 'English', 1, 1), ('kiosk_welsh', 'Cymraeg', 1, 1),
  ('kiosk_loading', 'Loading...', 1, 1), ('kiosk_loading', 'Yn llwytho...', 1, 2),
  ('kiosk_scanletter', 'Please scan the barcode on your appointment letter.', 1, 1),
  ('kiosk_scanletter', 'Sganiwch y cod bar ar eich llythyr apwyntiad, os gwelwch yn dda.', 1, 2),
  ('kiosk_checkingin', 'Checking you in...', 1, 1), ('kiosk_checkingin', 'Yn eich cofrestru...', 1, 2),
  ('kiosk_checkedin', 'You are checked in, {0}.', 1, 1), ('kiosk_checkedin', 'Rydych wedi cofrestru, {0}.', 1, 2),
  ('kiosk_notfound', 'We could not find your appointment. Please go to the reception desk.', 1, 1),
  ('kiosk_notfound', 'Ni allwn ddod o hyd i''ch apwyntiad. Ewch i''r dderbynfa, os gwelwch yn dda.', 1, 2);
