/*
 * Builds one AdditionalQuestion from a single DataRow. It reads the optional UserId and PatientId
 * columns and looks up the question text for ResourceKey through the located localization
 * component. GoToReceptionAnswer is mapped through GetReceptionMode, and QuestionAnswerId through
 * GetIdValue. Answers is left null and AnswerForcesSendToReception is left false, so the row never
 * sets either of them.
 */
using System;
using System.Data;
using Spitfire.Services.Data;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Components.Localization;

namespace Spitfire.Services.Assemblers
{
    public class AdditionalQuestionAssembler
    {
        /// <summary>
        /// Key is the caller's index as a decimal string, so index 3 gives "3". The ResourceKey,
        /// Id, GoToReceptionAnswer and QuestionAnswerId columns are read with no Contains check, so
        /// a row whose table lacks any of them makes the DataRow indexer throw.
        /// </summary>
        public static AdditionalQuestion AdditionalQuestionFromDataRow(DataRow row, int index)
        {
            string bpOutpatId = null;
            // UserId and PatientId are optional columns; when a column is absent its value stays
            // null, and a DBNull value becomes an empty string.
            if (row.Table.Columns.Contains("UserId"))
            {
                bpOutpatId = row["UserId"].ToString();
            }

            string patientId = null;
            if (row.Table.Columns.Contains("PatientId"))
            {
                patientId = row["PatientId"].ToString();
            }

            string resourceKey = row["ResourceKey"].ToString();
            string resourceValue = ComponentLocator.Get<ILocalizationComponent>().Get().GetString(resourceKey);

            return new AdditionalQuestion
            {
                SendToReception = GetReceptionMode(row),
                QuestionResourceKey = resourceKey,
                QuestionResourceValue = resourceValue,
                Answers = null,
                AnswerForcesSendToReception = false,
                Key = index.ToString(),
                BpOutpatId = bpOutpatId,
                QuestionId = row["Id"].ToString(),
                PatientId = patientId,
                QuestionAnswerId = GetIdValue(row, "QuestionAnswerId")
            };
        }

        /// <summary>
        /// Matching ignores case, so "YES" and "No" both map. Empty text, DBNull (which reads as
        /// ""), or any other word gives None.
        /// </summary>
        private static AdditionalQuestionReceptionMode GetReceptionMode(DataRow row)
        {
            string value = row["GoToReceptionAnswer"].ToString();

            if (!String.IsNullOrEmpty(value))
            {
                if (value.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    return AdditionalQuestionReceptionMode.Yes;
                }
                else if (value.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                {
                    return AdditionalQuestionReceptionMode.No;
                }
            }

            return AdditionalQuestionReceptionMode.None;
        }

        /// <summary>
        /// The value is parsed from its string form, so "42" gives 42, while DBNull (which reads as
        /// "") or non-numeric text fails TryParse and gives null.
        /// </summary>
        private static Nullable<int> GetIdValue(DataRow row, string columnName)
        {
            int value = 0;

            if (row[columnName] != null)
            {
                if (int.TryParse(row[columnName].ToString(), out value))
                {
                    return value;
                }
            }

            return null;
        }
    }
}
