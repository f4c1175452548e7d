/*
 * Loads and saves the active profile: Awake records this component as instance and sets
 * ProfileManager._activeProfile from the JSON file, or to an empty profile when none exists, and
 * func_saveProfileToJsonFile writes it back, indented, to the same path.
 */
using System.IO;
using UnityEngine;
using EVVOTIA.DataStructure;

namespace EVVOTIA.Managers
{
    public class Manager : MonoBehaviour
    {
        public static Manager instance;

        public static string func_getProfilePath()
        {
            return Path.Combine(Application.persistentDataPath, "profile.json");
        }

        private void Awake()
        {
            instance = this;
            string path = func_getProfilePath();
            ProfileManager._activeProfile = File.Exists(path) ? JsonUtility.FromJson<ProfileData>(File.ReadAllText(path)) : new ProfileData();
        }

        public void func_saveProfileToJsonFile()
        {
            File.WriteAllText(func_getProfilePath(), JsonUtility.ToJson(ProfileManager._activeProfile, true));
        }
    }
}
