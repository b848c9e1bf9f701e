/*
 * Looks up clinics, clinic locations and kiosk area settings through stored procedures and turns
 * result rows into domain objects. Each method creates its own SqlManager, fills the procedure's
 * parameters and runs it as a table. It returns null when the rows do not meet its rule: exactly
 * one row for the location, id and kiosk lookups, and at least one row for the code lookup. No
 * state is shared between calls.
 */
using System.Data;
using System.Linq;

using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Sql;
using Spitfire.Domain;
using Spitfire.Services.Assemblers;

using TrueClarity.Data.Common;
using Spitfire.Utilities;
using System;

namespace Spitfire.Services.Implementations
{
	public class ClinicLocationService : IClinicLocationService
	{
		#region IClinicLocationService Members

		public ClinicLocation GetClinicLocation(string clinicLocationCode)
		{
			// An empty or null code returns null before any database call.
			if (string.IsNullOrEmpty(clinicLocationCode))
				return null;
			SqlManager manager = new SqlManager();
			SqlProcedure procedure = manager.GetProcedure("checkin_GetClinic");
			procedure["@LocationCode"] = clinicLocationCode;

			var clinics = procedure.ExecuteTable().AsEnumerable();

			// Zero rows and several rows both give null, so an ambiguous location code resolves to
			// nothing.
			if (clinics.Count() == 1)
				// Only one collection point for this value, return
				return ClinicLocationAssembler.FromDataRow(clinics.FirstOrDefault());

			return null;
		}

		public Clinic GetClinic(string clinicCode, string areaCode, string atDateTime)
		{
			SqlManager manager = new SqlManager();
			SqlProcedure procedure = manager.GetProcedure("checkin_getClinicByCode");

			procedure["@clinicCode"] = clinicCode;

			var dateTime = AppointmentUtility.ConvertToAppDateFormat(atDateTime);
			
			// @dateTime is set only when the conversion yields a value; otherwise the procedure
			// runs without it.
			if(dateTime!=null)
			   procedure["@dateTime"] = dateTime;


			var clinics = procedure.ExecuteTable().AsEnumerable();

			// Filtering happens in memory after the query and compares KioskAreaCode ignoring
			// case; when several rows remain, the first one is used.
			if (!string.IsNullOrEmpty(areaCode))
			{
				//only collect data for selected area if area is supplied
				clinics = clinics.Where(r => r["KioskAreaCode"].ToString().Equals(areaCode, System.StringComparison.InvariantCultureIgnoreCase));
			}

			if (clinics.Any())
			{
				return ClinicAssembler.FromDataRow(clinics.FirstOrDefault(), true);
			}

			return null;
		}

		public Clinic GetClinicById(int clinicId, string atDateTime)
		{
			SqlManager manager = new SqlManager();
			SqlProcedure procedure = manager.GetProcedure("checkin_getClinicById");

			procedure["@clinicId"] = clinicId;
			// GetDateTime throws if the text cannot be parsed, so a bad date stops the lookup
			// before the query runs.
			procedure["@dateTime"] = GetDateTime(atDateTime);

			var clinics = procedure.ExecuteTable().AsEnumerable();

			if (clinics.Count() == 1)
				// Only one collection point for this value, return
				return ClinicAssembler.FromDataRow(clinics.FirstOrDefault(), false);

			return null;
		}

		public KioskAreaLocation GetKioskAreaLocation(int kioskAreaLocationId)
		{
			SqlManager manager = new SqlManager();
			SqlProcedure procedure = manager.GetProcedure("checkin_getKioskAreaLocationById");

			procedure["@kioskAreaLocationId"] = kioskAreaLocationId;
			var data = procedure.ExecuteTable().AsEnumerable();

			if (data.Count() == 1)
			{
				return new KioskAreaLocation
				{
					FirstCheckinAllowed = DataGuard.GetSafeValue(data.First()["AllowFirstCheckIn"], true),
					SecondCheckinAllowed = DataGuard.GetSafeValue(data.First()["AllowSecondCheckIn"], true),
					KioskAreaLocationId = kioskAreaLocationId
				};
			}

			return null;
		}

		/// <summary>
		/// Parses with Convert.ToDateTime under the current culture; a null string yields
		/// DateTime.MinValue, and unparsable text throws FormatException to the caller.
		/// </summary>
		public DateTime GetDateTime(string dateTime)
		{
			DateTime convertedDateTime = DateTime.MinValue;

			try
			{
				convertedDateTime = Convert.ToDateTime(dateTime);
			}
			catch (Exception) { throw; }

			return convertedDateTime;
		}
		#endregion
	}
}
