/*
 * Lists site page URLs in seven numbered navigation groups, 0 to 6, and defines a small Interrupt
 * type that holds a message string.
 */
namespace Spitfire.Services.Data
{
	public static class Workflow
	{
		/// <summary>
		/// Being an expression-bodied property, every read builds a fresh array of new groups, so
		/// changing the returned array or its groups does not affect later readers.
		/// </summary>
		public static NavigationGroup[] NavigationGroups => new[] 
		{
			new NavigationGroup()
			{
				// Ids run from 0 to 6 in array order, so each group's Id equals its position; URLs
				// are lower-case rooted paths with no query strings.
				Id = 0,
				Urls = new[]
				{
					"/languagestart.aspx",
					"/langselect.aspx"
				}
			},
			new NavigationGroup()
			{
				Id = 1,
				Urls = new[]
				{
					"/disclaimer.aspx"
				}
			},
			new NavigationGroup()
			{
				Id = 2,
				Urls = new[]
				{
					"/appointmentletterinstructions.aspx",
					"/start.aspx",
					"/gender.aspx",
					"/birthmonth.aspx",
					"/birthday.aspx",
					"/postcode.aspx",
					"/hospitalnumber.aspx",
					"/hospitalnumber-entry.aspx",
					"/birthyear.aspx",
					"/surname.aspx"
				}
			},
			new NavigationGroup()
			{
				Id = 3,
				Urls = new[]
				{
					"/demographics.aspx",
					"/ethnicity.aspx",
					"/updateaddress.aspx",
					"/updateaddress-select.aspx",
					"/updateaddress-freetext.aspx",
					"/updatephone.aspx",
					"/updateemail.aspx",
					"/updatedisability.aspx",
					"/updategppractice.aspx",
					"/checkdemographicsq.aspx",
					"/interrupt.aspx",
					"/updatefrompicklist.aspx"
				}
			},
			new NavigationGroup()
			{
				Id = 4,
				Urls = new[]
				{
					"/customquestions.aspx"
				}
			},
			new NavigationGroup()
			{
				Id = 5,
				Urls = new[]
				{
					"/residency.aspx",
					"/futureresidency.aspx",
					"/ukarrivalmonth.aspx",
					"/ukarrivalday.aspx"
				}
			},
			new NavigationGroup()
			{
				Id = 6,
				Urls = new[]
				{
					"/waitingroom.aspx",
					"/receptiondesk.aspx",
					"/correctionslip.aspx"
				}
			}
		};
	}

	public class Interrupt
	{
		public string InterruptMessage { get; set; }
	}
}
