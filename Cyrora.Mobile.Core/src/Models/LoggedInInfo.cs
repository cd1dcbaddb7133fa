/*
 * Carries the id of the member who has just logged in.
 */
namespace Cyrora.Mobile.Core.Models
{
    public class LoggedInInfo
    {
        public int Memberid { get; set; }
    }
}
