/*
 * Saves and loads whole objects as BinaryFormatter streams under Application.persistentDataPath,
 * so the saved object graph has to be serializable.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveHelper
{
    public static void Save(string fileName, object savingObject)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        using (FileStream fileStream = File.Open(path, FileMode.OpenOrCreate))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(fileStream, savingObject);
        }            
    }

    /// <summary>
    /// Without a file, the default object itself is returned, not a copy. A file holding another
    /// type makes the cast to T throw.
    /// </summary>
    public static T Load<T>(string fileName, object defaultObject)
    {
        object result;

        string path = Path.Combine(Application.persistentDataPath, fileName);
        if (File.Exists(path))
        {
            using (var fileStream = File.Open(path, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                result = binaryFormatter.Deserialize(fileStream);
            }
        }
        else
        {
            result = defaultObject;
        }

        return (T)result;
    }
}
