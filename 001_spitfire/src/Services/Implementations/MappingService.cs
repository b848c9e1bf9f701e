/*
 * Maps picklist values for gender, marital status, religion, ethnicity, disability, relationship
 * and title between external import keys, internal values and resource keys, using stored
 * procedures. For each category one procedure is queried three ways: with @Input to turn an import
 * key into the Value column, with @Default = 1 to fetch the default Value, and with @Value to read
 * the import key back from the Input column. A second procedure per category returns every Value
 * with its ResourceKey. Gender has no such method. Every call builds its own SqlManager, so no
 * state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Spitfire.Domain;
using Spitfire.Extensions;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Utilities;
using Spitfire.Sql;

namespace Spitfire.Services.Implementations
{
    public class MappingService : IMappingService
    {
        /// <summary>
        /// Only the first returned row is read. If no row matches, the gender default is used, so
        /// an unknown key gives "" only when no default row exists either.
        /// </summary>
        public string GetGenderValue(string importKey)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_GenderMapping");

            proc["@Input"] = importKey;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                // ToString on a DBNull cell gives "", so a matched row with no Value returns ""
                // rather than the default.
                return rowsQuery.First()["Value"].ToString();
            }
            else return this.GetDefaultGenderValue();
        }
        public string GetDefaultGenderValue()
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_GenderMapping");

            proc["@Default"] = 1;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Unlike the forward lookup, an unmatched value has no default fallback and yields "".
        /// </summary>
        public string GetGenderImportKey(string value)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_GenderMapping");

            proc["@Value"] = value;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Input"].ToString();
            }
            return "";
        }

        // MARITAL STATUS

        public string GetMaritalStatusValue(string importKey)
        {
            // Same pattern as gender: @Input is matched to the Value of the first row, and the
            // marital status default is used when no row is returned.
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_MaritalStatusMapping");

            proc["@Input"] = importKey;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }
            else return this.GetDefaultMaritalStatusValue();
        }
        
        public string GetDefaultMaritalStatusValue()
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_MaritalStatusMapping");

            // @Default = 1 picks the default mapping row. "" is returned when the table holds
            // none.
            proc["@Default"] = 1;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }

            return "";
        }

        public string GetMaritalStatusImportKey(string value)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_MaritalStatusMapping");

            // This is the reverse direction: a value maps back to its Input key. An unmatched
            // value yields "".
            proc["@Value"] = value;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Input"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Builds Value to ResourceKey pairs from a separate procedure that is not used by the
        /// single lookups above.
        /// </summary>
        public Dictionary<string, string> GetAllMaritalStatusMappings()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_AllMaritalStatusResourceMappings");

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            foreach (DataRow row in rowsQuery)
            {
                // Dictionary.Add throws ArgumentException if two rows share a Value, so the
                // procedure must return unique Values. DBNull cells become "".
                result.Add(row["Value"].ToString(), row["ResourceKey"].ToString());
            }

            return result;
        }

        // RELIGION

        public string GetReligionValue(string importKey)
        {
            // Import key to internal religion value. If nothing matches, the religion default is
            // used.
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_ReligionMapping");

            proc["@Input"] = importKey;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }
            else return this.GetDefaultReligionValue();
        }

        public string GetDefaultReligionValue()
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_ReligionMapping");

            proc["@Default"] = 1;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }

            return "";
        }

        public string GetReligionImportKey(string value)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_ReligionMapping");

            // Reverse religion lookup from value to import key. Gives "" when unmatched.
            proc["@Value"] = value;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Input"].ToString();
            }
            return "";
        }

        /// <summary>
        /// As with marital status, a duplicate Value among the rows throws on Add.
        /// </summary>
        public Dictionary<string, string> GetAllReligionMappings()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_AllReligionMappings");

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            foreach (DataRow row in rowsQuery)
            {
                result.Add(row["Value"].ToString(), row["ResourceKey"].ToString());
            }

            return result;
        }

        // ETHNICITY

        public string GetEthnicityValue(string importKey)
        {
            SqlManager sqlManager = new SqlManager();
            // The forward, default and reverse ethnicity lookups all share this one procedure and
            // differ only in which parameter is set.
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_EthnicityResourceMapping");

            proc["@Input"] = importKey;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }
            else return this.GetDefaultEthnicityValue();
        }

        public string GetDefaultEthnicityValue()
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_EthnicityResourceMapping");

            // The default is what EthnicityMappingStrategy falls back to when a key is unknown.
            proc["@Default"] = 1;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }

            return "";
        }

        public string GetEthnicityImportKey(string value)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_EthnicityResourceMapping");

            // EthnicityMappingStrategy.GetExternalRepresentation uses this. "" comes back when no
            // row matches.
            proc["@Value"] = value;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Input"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Keys are stored as returned. The mapping strategies trim the value they look up, so a
        /// stored Value with surrounding spaces would never match.
        /// </summary>
        public Dictionary<string, string> GetAllEthnicityMappings()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_AllEthnicityResourceMappings");

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            foreach (DataRow row in rowsQuery)
            {
                result.Add(row["Value"].ToString(), row["ResourceKey"].ToString());
            }

            return result;
        }

        // DISABILITY

        public string GetDisabilityValue(string importKey)
        {
            // Import key to disability value. An unmatched key yields the disability default.
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_DisabilityResourceMapping");

            proc["@Input"] = importKey;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }
            else return this.GetDefaultDisabilityValue();
        }
        public string GetDefaultDisabilityValue()
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_DisabilityResourceMapping");

            // "" when the procedure returns no default row.
            proc["@Default"] = 1;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }

            return "";
        }
        public string GetDisabilityImportKey(string value)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_DisabilityResourceMapping");

            // Returns the Input column of the first row matching the value, or "".
            proc["@Value"] = value;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Input"].ToString();
            }
            return "";
        }
        /// <summary>
        /// Value to ResourceKey pairs used by DisabilityMappingStrategy.GetResourceKey. Duplicate
        /// Values throw ArgumentException.
        /// </summary>
        public Dictionary<string, string> GetAllDisabilityMappings()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_AllDisabilityResourceMappings");

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            foreach (DataRow row in rowsQuery)
            {
                result.Add(row["Value"].ToString(), row["ResourceKey"].ToString());
            }

            return result;
        }
        /// <summary>
        /// Relationship lookup follows the same three-way pattern. An unknown key yields the
        /// relationship default.
        /// </summary>
        public string GetRelationshipValue(string importKey)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_RelationshipResourceMapping");

            proc["@Input"] = importKey;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }
            else return this.GetDefaultRelationshipValue();
        }
        public string GetDefaultRelationshipValue()
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_RelationshipResourceMapping");

            // The first row's Value is taken, or "" with no default row.
            proc["@Default"] = 1;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }

            return "";
        }
        public string GetRelationshipImportKey(string value)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_RelationshipResourceMapping");

            // Reverse relationship lookup. Gives "" when no row matches.
            proc["@Value"] = value;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Input"].ToString();
            }
            return "";
        }
       
        /// <summary>
        /// GetAllPickListMappings returns this for the "nextkinrelationship" column.
        /// </summary>
        public Dictionary<string, string> GetAllRelationshipMappings()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_AllRelationshipResourceMappings");

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            foreach (DataRow row in rowsQuery)
            {
                result.Add(row["Value"].ToString(), row["ResourceKey"].ToString());
            }

            return result;
        }

        // TITLE

        public string GetTitleValue(string importKey)
        {
            // Import key to title value, falling back to the title default.
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_TitleResourceMapping");

            proc["@Input"] = importKey;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }
            else return this.GetDefaultTitleValue();
        }

        public string GetDefaultTitleValue()
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_TitleResourceMapping");

            // "" when no default title row exists.
            proc["@Default"] = 1;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Value"].ToString();
            }

            return "";
        }

        public string GetTitleImportKey(string value)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_TitleResourceMapping");

            // Reverse title lookup from value to import key. Gives "" when unmatched.
            proc["@Value"] = value;

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            if (rowsQuery.Any())
            {
                return rowsQuery.First()["Input"].ToString();
            }
            return "";
        }
        
        /// <summary>
        /// Value to ResourceKey pairs for titles. Values must be unique or Add throws.
        /// </summary>
        public Dictionary<string, string> GetAllTitleMappings()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_AllTitleResourceMappings");

            IEnumerable<DataRow> rowsQuery = proc.ExecuteTable().AsEnumerable();

            foreach (DataRow row in rowsQuery)
            {
                result.Add(row["Value"].ToString(), row["ResourceKey"].ToString());
            }

            return result;
        }

        /// <summary>
        /// Picks a category's full mapping by column name. The name is lowercased before matching,
        /// so "EthnicGroup" becomes "ethnicgroup" and returns the ethnicity mappings. A null column
        /// throws on ToLower.
        /// </summary>
        public Dictionary<string, string> GetAllPickListMappings(string column)
        {


            switch (column.ToLower())
            {
                // Both "civilstate" and "maritalstatus" return the marital status mappings.
                case "civilstate":
                    return GetAllMaritalStatusMappings();
                case "nextkinrelationship":
                    return this.GetAllRelationshipMappings();
                case "title":
                    return this.GetAllTitleMappings();
                case "religion":
                    return this.GetAllReligionMappings();
                case "disability":
                    return this.GetAllDisabilityMappings();
                case "ethnicgroup":
                    return this.GetAllEthnicityMappings();
                case "maritalstatus":
                    return GetAllMaritalStatusMappings();
            }
            // Any other column, including gender, gets a new empty dictionary.
            return new Dictionary<string, string>();
        }
    }
}
