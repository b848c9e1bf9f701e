/*
 * Derives from UserData and adds no members; the constructor only runs the base constructor.
 */
namespace Spitfire.Services.Data
{
    public class ExtendedUserData : UserData
    {
        public ExtendedUserData() : base()
        {
        }
    }
}
