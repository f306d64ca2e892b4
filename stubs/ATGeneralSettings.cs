// Stand-in for the server framework (CALBEREL.Atlas): the chat behaviour values and the server's
// general settings that the client template uses.
namespace CALBEREL.Atlas
{
    public enum ATChatBehaviourEnum
    {
        InheritFromAdministration = 9
    }

    public static class ATGeneralSettingsManager
    {
        /// <summary>The server's default dashboard address; the administration may change it.</summary>
        public static string UrlDashboardDefault { get; set; } = "http://localhost/dashboard/";
    }
}
