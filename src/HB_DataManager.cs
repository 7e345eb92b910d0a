using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace proLoveRollColor
{
    /// <summary>
    /// Keeps the red-packet data as JSON under persistentDataPath; Init reads it once at start and
    /// every panel shares the one data object.
    /// </summary>
    public class HB_DataManager : Singleton<HB_DataManager>
    {
        public HB_JsonData data;
        /// <summary>
        /// Lists are replaced on reading, not added to their defaults.
        /// </summary>
        private static readonly JsonSerializerSettings m_settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
        private string m_path => Path.Combine(Application.persistentDataPath, "HB_JsonData.json");

        public void Init()
        {
            __Init();
        }

        public void SaveByJson()
        {
            __SaveByJson();
        }

        /// <summary>
        /// A fresh copy read from the file; the shared data is not replaced.
        /// </summary>
        public HB_JsonData ReadJsonData()
        {
            return __ReadJsonData();
        }

        /// <summary>
        /// A first launch gets the defaults and a new user id, saved at once.
        /// </summary>
        private void __Init()
        {
            data = __ReadJsonData();
            if (!File.Exists(m_path))
            {
                data.userID = Random.Range(10000000, 100000000);
                __SaveByJson();
            }
        }

        private void __SaveByJson()
        {
            File.WriteAllText(m_path, JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        private HB_JsonData __ReadJsonData()
        {
            if (!File.Exists(m_path))
            {
                return new HB_JsonData();
            }
            return JsonConvert.DeserializeObject<HB_JsonData>(File.ReadAllText(m_path), m_settings);
        }
    }
}
