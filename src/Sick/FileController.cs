/*
 * Saves objects to PlayerPrefs by binary-serializing them and storing the bytes as a Base64
 * string, and reverses this on load. The static methods do the work, and the instance save and
 * load wrap them. Only the instance save also writes PlayerPrefs to disk.
 */
using System;
using UnityEngine;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Sick
{
    /// <summary>
    /// データのシリアライズ化、データのPlayerPrefsへのセーブ、ロードを行う
    /// </summary>
    public class FileController : MonoBehaviour
    {
        /// <summary>
        /// SaveDataをPlayerPrefsに保存
        /// </summary>
        /// <param name="prefKey">PlayerPrefsのキー</param>
        /// <param name="serializableObject">SaveData</param>
        /// <returns>セーブ成功:True / セーブ失敗:False</returns>
        public static bool Save<T>(string prefKey, T serializableObject)
        {
            var memoryStream = new MemoryStream();

            var binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(memoryStream, serializableObject);

            var save_data = Convert.ToBase64String(memoryStream.ToArray());

            // Only the string write is guarded. A type that can't be serialized throws from
            // Serialize above instead of returning false.
            try
            {
                PlayerPrefs.SetString(prefKey, save_data);
            }
            catch (PlayerPrefsException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// PlayerPrefsに保存されているデータを取得
        /// </summary>
        /// <param name="prefKey">PlayerPrefsのキー</param>
        /// <returns>SaveData</returns>
        public static T Load<T>(string prefKey)
        {
            // A missing key gives default(T), which is null for class types, instead of an
            // exception.
            if (!PlayerPrefs.HasKey(prefKey))
                return default(T);

            var binaryFormatter = new BinaryFormatter();
            var save_data = PlayerPrefs.GetString(prefKey);

            var memoryStream = new MemoryStream(Convert.FromBase64String(save_data));
            // The cast throws if the stored data was written as a different type.
            T serializedObject = (T)binaryFormatter.Deserialize(memoryStream);

            return serializedObject;
        }

        public void save<T>(T data, string save_key)
        {
            Save(save_key, data);
            PlayerPrefs.Save();
        }

        public T load<T>(string save_key)
        {
            return Load<T>(save_key);
        }
    }
}
