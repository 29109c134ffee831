/*
 * Static helpers that store and read whole objects with BinaryFormatter, in files named relative
 * to Application.persistentDataPath. Save creates or overwrites the file and serializes into it.
 * Load returns the deserialized object, or null when the file is absent or deserialization throws
 * a SerializationException, which is only logged. Callers cast Load's result back to the type they
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class FileIO : MonoBehaviour
{
    public static object Load(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        object loadData = null;

        if (File.Exists(path))
        {
            FileStream file = File.Open(path, FileMode.Open);

            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                loadData = formatter.Deserialize(file);
            }
            catch (System.Runtime.Serialization.SerializationException serializationReason)
            {
                Debug.Log("Failed to deserialize. Reason: " + serializationReason.Message);
            }
            finally
            {
                // Closing in finally releases the file even when an exception other than
                // SerializationException escapes Deserialize.
                file.Close();
            }
        }
        return loadData;
    }

    public static bool Exists(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        return File.Exists(path);
    }

    public static void Save(object writeData, string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        // File.Create replaces any existing content before serializing begins.
        FileStream file = File.Create(path);
        BinaryFormatter formatter = new BinaryFormatter();

        try
        {
            formatter.Serialize(file, writeData);
        }
        catch (System.Runtime.Serialization.SerializationException serializationReason)
        {
            Debug.Log("Failed to serialize. Reason: " + serializationReason.Message);
        }
        finally
        {
            // Runs whether or not Serialize succeeded, so the stream is released after a logged
            // failure too.
            file.Close();
            file.Dispose();
        }
    }
}
