// Stand-in for UnityEngine.SystemInfo (no engine here): the device id is a GUID kept in Application.persistentDataPath, so it is stable for that folder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private const string FileName = "device-id.txt";

        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, FileName);
                if (File.Exists(file))
                {
                    string stored = File.ReadAllText(file).Trim();
                    if (stored.Length > 0)
                    {
                        return stored;
                    }
                }
                string id = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, id);
                return id;
            }
        }
    }
}
