/*
 * Holds the shared active profile, which Manager's Awake sets.
 */
using EVVOTIA.DataStructure;

namespace EVVOTIA.Managers
{
    public static class ProfileManager
    {
        public static ProfileData _activeProfile;
    }
}
