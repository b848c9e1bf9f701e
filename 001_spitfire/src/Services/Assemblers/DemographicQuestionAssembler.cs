/*
 * Turns one database row, describing a demographic question and a patient's stored answer, into a
 * DemographicQuestion. The row names the column that holds the patient's value. That value, or a
 * pending changed value if one is present, is mapped to display text through the mapping
 * component. The question's resource key is resolved to localized text and also selects the input
 * type. The optional id columns are read only when the row's table has them.
 */
#region

using System.Data;
using Spitfire.Components.Localization;
using Spitfire.Components.Mapping;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Sql;
using TrueClarity.Data.Common;

using TrueClarity.Extensibility.ComponentModel;

#endregion

namespace Spitfire.Services.Assemblers
{
    public class DemographicQuestionAssembler
    {
        #region Public Methods

        public static DemographicQuestion DemographicQuestionFromDataRow(DataRow row)
        {
            // bpOutpatColumnName names another column in the same row, and that column holds the
            // patient's current answer.
            var fieldname = DataGuard.GetSafeValue(row["bpOutpatColumnName"], string.Empty);
            var userAnswer = GetUserFieldValue(row, fieldname);

            var userAnswerDisplayValue =
                ComponentLocator.Get<IMappingComponent>().GetDisplayRepresentation(fieldname,
                                                                                   userAnswer);

            if (!string.IsNullOrWhiteSpace(userAnswerDisplayValue))
            {
                userAnswerDisplayValue = userAnswerDisplayValue.Trim();
            }

            // A non-empty FieldChangedTo replaces the display text computed above. In that case
            // the mapping result is used without the Trim applied to the original answer.
            var changedAnswer = GetUserFieldValue(row, "FieldChangedTo");
            // If there is a change to read out, let's use that, if there is at least something else
            if (!string.IsNullOrEmpty(changedAnswer))
            {
                userAnswerDisplayValue =
                    ComponentLocator.Get<IMappingComponent>().GetDisplayRepresentation(fieldname,
                                                                                       changedAnswer);
            }

            // Set UserId aka bpOutpatId if provided
            string userId = null;
            // The columns are checked first because indexing a DataRow by a column its table lacks
            // throws. Rows from queries that omit UserId or PatientId give null ids.
            if (row.Table.Columns.Contains("UserId"))
            {
                userId = row["UserId"].ToString();
            }

            // Set PatientId if provided
            string patientId = null;
            if (row.Table.Columns.Contains("PatientId"))
            {
                patientId = row["PatientId"].ToString();
            }

            var resourceKey = row["ResourceKey"].ToString();
            var resourceKeyValue = ComponentLocator.Get<ILocalizationComponent>().Get().GetString(resourceKey);

            // Answer is No only when changedAnswer equals the empty string; any other value gives
            // Yes.
            return new DemographicQuestion
                       {
                           Answer =
                               changedAnswer == string.Empty
                                   ? DemographicQuestionAnswer.No
                                   : DemographicQuestionAnswer.Yes,
                           ResourceKey = resourceKey,
                           ResourceValue = resourceKeyValue,
                           NextStep = row["NextStep"].ToString(),
                           UserFieldValue = userAnswer,
                           DisplayValue = userAnswerDisplayValue,
                           QuestionId = row["Id"].ToString(),
                           BpOutpatId = userId,
                           PatientId = patientId,
                           BpoutpatcolumnName = fieldname,
                           ShowInCorrectionSlip = SqlGuard.GetSafeValue(row["ShowInCorrectionSlip"], true),
                           Mandatory = SqlGuard.GetSafeValue(row["Mandatory"], true),
                           DemographicQuestionType = GetDemographicQuestionType(row["ResourceKey"].ToString()),
                           FieldChangedTo = changedAnswer
                       };
        }

        /// <summary>
        /// Returns the value of column col, or an empty string when col is null or empty. A name
        /// that isn't a column of the row's table makes row[col] throw.
        /// </summary>
        private static string GetUserFieldValue(DataRow row, string col)
        {
            if (!string.IsNullOrEmpty(col) && row[col] != null)
            {
                return DataGuard.GetSafeValue(row[col], string.Empty);
            }

            return string.Empty;
        }

        /// <summary>
        /// Picks the input type from the resource key, ignoring case. Keys containing phone become
        /// Number, the seven listed keys become Picklist, and all others stay Text. The switch runs
        /// after the phone check, so a listed key wins over it. For example, MaritalStatus gives
        /// Picklist and HomePhone gives Number.
        /// </summary>
        private static DemographicQuestionType GetDemographicQuestionType(string questionResourceKey)
        {
            var questionType = DemographicQuestionType.Text;

            if (questionResourceKey.ToLower().Contains("phone"))
            {
                questionType = DemographicQuestionType.Number;
            }

            switch (questionResourceKey.ToLower())
            {
                case "civilstate":
                    questionType = DemographicQuestionType.Picklist;
                    break;
                case "nextofkinrelationship":
                    questionType = DemographicQuestionType.Picklist;
                    break;
                case "title":
                    questionType = DemographicQuestionType.Picklist;
                    break;
                case "religion":
                    questionType = DemographicQuestionType.Picklist;
                    break;
                case "disability":
                    questionType = DemographicQuestionType.Picklist;
                    break;
                case "ethnicity":
                    questionType = DemographicQuestionType.Picklist;
                    break;
                case "maritalstatus":
                    questionType = DemographicQuestionType.Picklist;
                    break;
            }

            return questionType;
        }

        #endregion
    }
}
