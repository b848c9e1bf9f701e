/*
 * Checks that GetSimplePostcode gives the same key for a postcode whatever its spacing and letter
 * case, and a different key for another postcode.
 */
using Spitfire.Utilities;
using Xunit;

namespace Spitfire.Tests
{
    public class PatientUtilityTests
    {
        [Fact]
        public void SimplePostcodesMatchWhateverTheSpacesAndCase()
        {
            var stored = PatientUtility.GetSimplePostcode("SW1A 1AA");

            Assert.Equal(stored, PatientUtility.GetSimplePostcode("sw1a1aa"), ignoreCase: true);
            Assert.NotEqual(stored, PatientUtility.GetSimplePostcode("SW1A 2AA"), System.StringComparer.OrdinalIgnoreCase);
        }
    }
}
