/*
 * Pairs a group id with the page URLs that make up one step.
 */
namespace Spitfire.Services.Data
{
    public class NavigationGroup
    {
        public int Id { get; set; }
        public string[] Urls { get; set; }
    }
}
