/*
 * Supplies canned address and GP-practice lists in place of a live lookup, so postcode search can
 * run without an external service. Both search methods choose a fixed list from the first letter
 * of the postcode, then copy each entry and give it an AddressId hashed from its text fields. The
 * two formatting methods turn one QasAddressData into a display string, either comma-separated or
 * pipe-separated. No state is kept between calls: each search builds new arrays, and GetLastError
 * always returns an empty string.
 */
using System.Linq;

using Spitfire.Services.Contracts;
using Spitfire.Services.Data;

using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Services.Implementations.Mocks
{
	/// <summary>
	/// Implements IQasService with fixed data only; each result depends solely on the arguments, so
	/// repeated calls with the same postcode return equal lists within one process.
	/// </summary>
	public class QasService : IQasService
	{
		#region Injectors

		public string _lastError;

		/// <summary>
		/// Always returns an empty string, so a caller checking for an error after a search sees
		/// none, even when the search returned no rows.
		/// </summary>
		public string GetLastError()
		{
			return "";
		}
		#endregion

		/// <summary>
		/// Ignores the moniker and always returns a new empty array, so any drill-down from a
		/// moniker yields no addresses rather than null.
		/// </summary>
		public QasAddressData[] GetByMoniker(string moniker)
		{
			return new QasAddressData[0];
		}

		/// <summary>
		/// Picks one of three fixed lists by the postcode's first letter, compared ignoring case: Z
		/// gives none, A, B or C give 8 entries, and anything else gives 31. A null postcode throws
		/// NullReferenceException at the first StartsWith; an empty string matches no prefix and so
		/// gets the 31-entry list.
		/// </summary>
		public QasAddressData[] GetByPostcode(string postcode)
		{
            QasAddressData[] data = null;

			// Z or z exercises the no-match path; the result is an empty array, not null.
			if (postcode.StartsWith("Z", System.StringComparison.InvariantCultureIgnoreCase))
			{
				data = new QasAddressData[0];
			}
			else if (postcode.StartsWith("A", System.StringComparison.InvariantCultureIgnoreCase)
				|| postcode.StartsWith("B", System.StringComparison.InvariantCultureIgnoreCase)
				|| postcode.StartsWith("C", System.StringComparison.InvariantCultureIgnoreCase))
			{
				// Eight entries: houses 1 to 4 and 6, plus three flats at number 5 that differ
				// only in Address1, so a caller must choose between addresses sharing one street
				// line.
				data = new QasAddressData[]
				{
					new QasAddressData { Address1 = "", Address2 = "1 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "2 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "3 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "4 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Flat 1", Address2 = "5 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Flat 2", Address2 = "5 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Flat 3", Address2 = "5 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "6 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" }
				};
			}
			else
			{
				// Houses 1 to 25, where number 5 has three numbered flats and numbers 10 and 17
				// each have Garden, First Floor and Top Floor flats: 22 single lines plus 9 flat
				// lines gives 31 entries.
				data = new QasAddressData[]
				{
					new QasAddressData { Address1 = "", Address2 = "1 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "2 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "3 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "4 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Flat 1", Address2 = "5 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Flat 2", Address2 = "5 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Flat 3", Address2 = "5 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "6 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "7 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "8 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "9 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Garden Flat", Address2 = "10 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "First Floor Flat", Address2 = "10 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Top Floor Flat", Address2 = "10 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "11 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "12 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "13 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "14 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "15 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "16 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Garden Flat", Address2 = "17 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "First Floor Flat", Address2 = "17 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "Top Floor Flat", Address2 = "17 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "18 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "19 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "20 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "21 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "22 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "23 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "24 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" },
					new QasAddressData { Address1 = "", Address2 = "25 Sample Terrace", Address3 = "Clifton", Address4 = "Bristol", Postcode = "XX1 1XX" }
				};
			}

			// Returns copies rather than the template objects. AddressId is the string hash of the
			// five text fields joined with ", ", e.g. ", 1 Sample Terrace, Clifton, Bristol, XX1
			// 1XX" for house 1, whose Address1 is empty; flats at one house differ in Address1 and
			// so hash different strings. AddressCode is copied as left unset in these lists.
			// String hash codes are not guaranteed to stay the same across runtimes, so these ids
			// are only fit for matching within the running application.
			return data.Select(s => new QasAddressData
			{
				Address1 = s.Address1,
				Address2 = s.Address2,
				Address3 = s.Address3,
				Address4 = s.Address4,
				Postcode = s.Postcode,
				AddressCode = s.AddressCode,
				AddressId = string.Format("{0}, {1}, {2}, {3}, {4}", s.Address1, s.Address2, s.Address3, s.Address4, s.Postcode).GetHashCode().ToString()
			})
			.ToArray();
		}

		/// <summary>
		/// Same first-letter rule as GetByPostcode, but the lists are GP practices with the
		/// practice name in Address1 and AddressCode "G1234": Z gives none, A, B or C give 8
		/// entries, anything else gives 10. A null postcode throws in the same way.
		/// </summary>
		public QasAddressData[] GetGPPracticesByPostcode(string postcode)
		{
			QasAddressData[] data = null;

			// Z or z again yields an empty array rather than null.
			if (postcode.StartsWith("Z", System.StringComparison.InvariantCultureIgnoreCase))
			{
				data = new QasAddressData[0];
			}
			else if (postcode.StartsWith("A", System.StringComparison.InvariantCultureIgnoreCase)
				|| postcode.StartsWith("B", System.StringComparison.InvariantCultureIgnoreCase)
				|| postcode.StartsWith("C", System.StringComparison.InvariantCultureIgnoreCase))
			{
				// Eight practices; every entry carries the same AddressCode, so the code alone
				// does not tell them apart.
				data = new QasAddressData[]
				{
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Clifton Doctors", Address2="Whiteladies Road",Address3="Clifton",Address4="Bristol",Postcode="BS8 2JU"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Dr. Cifton", Address2="Pembroke Road",Address3="Clifton",Address4="Bristol",Postcode="BS8 2LP"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Redland Doctors", Address2="Hampton Road",Address3="Redland",Address4="Bristol",Postcode="BS6 6PI"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Stoke Bishop Doctors", Address2="Parrys Lane",Address3="Stoke Bishop",Address4="Bristol",Postcode="BS9 9TY"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Cotham Doctors", Address2="Cotham Road",Address3="Cotham",Address4="Bristol",Postcode="BS6 7YU"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Another Doctors", Address2="Whiteladies Road",Address3="Clifton",Address4="Bristol",Postcode="BS8 1JU"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Some Doctors", Address2="Park Street",Address3="Clifton",Address4="Bristol",Postcode="BS8 1UQ"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Nice Doctors", Address2="Park Row",Address3="Clifton",Address4="Bristol",Postcode="BS8 7WQ"}
				};
			}
			else
			{
				// The same eight practices plus two more that reuse the street and postcode of the
				// Park Street and Park Row entries and differ only in name.
				data = new QasAddressData[]
				{
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Clifton Doctors", Address2="Whiteladies Road",Address3="Clifton",Address4="Bristol",Postcode="BS8 2JU"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Dr. Cifton", Address2="Pembroke Road",Address3="Clifton",Address4="Bristol",Postcode="BS8 2LP"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Redland Doctors", Address2="Hampton Road",Address3="Redland",Address4="Bristol",Postcode="BS6 6PI"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Stoke Bishop Doctors", Address2="Parrys Lane",Address3="Stoke Bishop",Address4="Bristol",Postcode="BS9 9TY"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Cotham Doctors", Address2="Cotham Road",Address3="Cotham",Address4="Bristol",Postcode="BS6 7YU"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Another Doctors", Address2="Whiteladies Road",Address3="Clifton",Address4="Bristol",Postcode="BS8 1JU"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Some Doctors", Address2="Park Street",Address3="Clifton",Address4="Bristol",Postcode="BS8 1UQ"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Nice Doctors", Address2="Park Row",Address3="Clifton",Address4="Bristol",Postcode="BS8 7WQ"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Not Nice Doctors", Address2="Park Street",Address3="Clifton",Address4="Bristol",Postcode="BS8 1UQ"},
					new QasAddressData{ AddressCode = "G1234",  Address1 ="Very Nice Doctors", Address2="Park Row",Address3="Clifton",Address4="Bristol",Postcode="BS8 7WQ"}
				};
			}

			// The hash input starts with the fixed text "GP1234", e.g. "GP1234, Clifton Doctors,
			// Whiteladies Road, Clifton, Bristol, BS8 2JU", so a practice and an address with
			// identical text fields still hash different strings.
			return data.Select(s => new QasAddressData
			{
				Address1 = s.Address1,
				Address2 = s.Address2,
				Address3 = s.Address3,
				Address4 = s.Address4,
				Postcode = s.Postcode,
				AddressCode = s.AddressCode,
				AddressId = string.Format("{0}, {1}, {2}, {3}, {4}, {5}", "GP1234", s.Address1, s.Address2, s.Address3, s.Address4, s.Postcode).GetHashCode().ToString()
			})
			.ToArray();
		}

		/// <summary>
		/// Joins the code (only when includeCode is set), the non-empty Address1 to Address4, and
		/// the postcode (only when includePostcode is set) with ", ". Each piece is appended after
		/// a separator and the leading one is trimmed at the end; a null address gives an empty
		/// string.
		/// </summary>
		public string GetAddressString(QasAddressData address, bool includePostcode, bool includeCode)
		{
			string data = string.Empty;

			// The code goes first, ahead of the address lines.
			if (includeCode && address != null && !string.IsNullOrEmpty(address.AddressCode))
			{
				data = data + ", " + address.AddressCode;
			}

			if (address != null)
			{
				// Empty or null lines are skipped, so house 1 with an empty Address1 gives "1
				// Sample Terrace, Clifton, Bristol" without an empty slot.
				string[] parts = new[] { address.Address1, address.Address2, address.Address3, address.Address4 };

				foreach (var part in parts)
				{
					if (!string.IsNullOrEmpty(part))
					{
						data = data + ", " + part;
					}
				}

				// An empty postcode is left out even when includePostcode is true.
				if (includePostcode && !string.IsNullOrEmpty(address.Postcode))
				{
					data = data + ", " + address.Postcode;
				}
			}
			// With code G1234, lines Clifton Doctors, Whiteladies Road, Clifton, Bristol, postcode
			// BS8 2JU and both flags set, the built text ", G1234, Clifton Doctors, …, BS8 2JU"
			// becomes "G1234, Clifton Doctors, Whiteladies Road, Clifton, Bristol, BS8 2JU".
			// TrimStart removes every leading comma and space, including any at the start of the
			// first value itself.
			return data.TrimStart(new[] { ',', ' ' });
		}

		/// <summary>
		/// Builds a fixed-position form: each of the four lines is followed by "|" even when empty
		/// or null, so there are always four pipes before the postcode and each field keeps its
		/// position. A null address gives an empty string.
		/// </summary>
		public string GetAddressStringPIPE(QasAddressData address, bool includePostcode, bool includeCode)
		{
			string data = string.Empty;

			if (address != null)
			{
				string[] parts = new[] { address.Address1, address.Address2, address.Address3, address.Address4 };

				foreach (var part in parts)
				{
					// Concatenating a null line adds nothing, so a null line still leaves an empty
					// slot between pipes.
					data = data + part + "|";

				}

				// Without the postcode the string ends in a pipe: house 1 gives "|1 Sample
				// Terrace|Clifton|Bristol|", and with it "|1 Sample Terrace|Clifton|Bristol|XX1
				// 1XX".
				if (includePostcode && !string.IsNullOrEmpty(address.Postcode))
				{
					data += address.Postcode;
				}
			}
			return data;
		}
	}
}
