// Stand-ins for the host server's services that it hands the manager: its user directory and its
// licence service.
using System.Collections.Generic;
using System.Linq;

namespace CALBEREL.Atlas.User
{
    /// <summary>The server's user directory: users with their branch and configuration group, filled by the host.</summary>
    public class ATUserDirectory
    {
        private readonly List<(ATGuid user, ATGuid branch, ATGuid configGroup)> m_users = new List<(ATGuid, ATGuid, ATGuid)>();

        public void AddUser(ATGuid a_userGuid, ATGuid a_branchGuid, ATGuid a_configGroupGuid)
        {
            m_users.Add((a_userGuid, a_branchGuid, a_configGroupGuid));
        }

        public List<ATGuid> GetUsers()
        {
            return m_users.Select(u => u.user).ToList();
        }

        public List<ATGuid> GetUsersOfBranch(ATGuid a_branchGuid)
        {
            return m_users.Where(u => u.branch.Equals(a_branchGuid)).Select(u => u.user).ToList();
        }

        public List<ATGuid> GetUsersOfConfigGroup(ATGuid a_configGroupGuid)
        {
            return m_users.Where(u => u.configGroup.Equals(a_configGroupGuid)).Select(u => u.user).ToList();
        }
    }
}

namespace CALBEREL.Atlas.License
{
    /// <summary>The server's licence service. It always refuses: no features.</summary>
    public class ATLicenseService
    {
        public List<ATFeature> GetFeatures(ATGuid a_userGuid, User.ATUserIncludeFlag a_userIncludeFlag)
        {
            return new List<ATFeature>();
        }
    }
}
