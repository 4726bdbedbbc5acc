/*
 * Stores one string per file under Application.persistentDataPath/directory/filename. The string
 * is written with BinaryWriter and read with BinaryReader, so it is length-prefixed.
 */
using UnityEngine;
using System.IO;

public class StandaloneSaveDataHandler:MonoBehaviour
{
    /// <summary>
    /// Returns null when the file is missing; otherwise reads the first length-prefixed string, as
    /// written by Save.
    /// </summary>
    public static string Load(string directory, string filename)
    {
        string path = Application.persistentDataPath + "/" + directory + "/" + filename;
        if(File.Exists(path))
        {
            using (FileStream file = new FileStream(path, FileMode.Open))
            {
                BinaryReader reader = new BinaryReader(file);
                return reader.ReadString();
            }
        }

        return null;
    }

    public static void Save(string data, string directory, string filename)
    {
        FileStream file;

        string directoryPath = Application.persistentDataPath + "/" + directory;
        string filePath = Application.persistentDataPath + "/" + directory + "/" + filename;

        // The directory is created only when the file is missing. FileMode.Create on an existing
        // file truncates it, so no old bytes remain after the new string.
        if (!File.Exists(filePath))
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            file = File.Create(filePath);
        }
        else
        {
            file = new FileStream(filePath, FileMode.Create);
        }

        BinaryWriter bw = new BinaryWriter(file);
        bw.Write(data);
        file.Close();
    }

    /// <summary>
    /// A missing file is ignored.
    /// </summary>
    public static void Delete(string directory, string filename)
    {
        string path = Application.persistentDataPath + "/" + directory + "/" + filename;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
