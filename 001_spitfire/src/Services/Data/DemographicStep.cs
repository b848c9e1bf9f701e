/*
 * Identifies a demographic step by question index and step name, with value equality so that equal
 * pairs match in comparisons and hashed collections.
 */
namespace Spitfire.Services.Data
{
    public class DemographicStep
    {
        public int QuestionIndex { get; set; }
        public string Step { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Equality requires the exact same runtime type, so an instance never equals an
            // instance of a derived class.
            if (this.GetType() != obj.GetType())
                return false;

            DemographicStep other = (DemographicStep)obj;

            if (this.QuestionIndex != other.QuestionIndex)
                return false;

            if (this.Step != other.Step)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return QuestionIndex ^ (Step == null ? 0 : Step.GetHashCode());
        }
    }
}
