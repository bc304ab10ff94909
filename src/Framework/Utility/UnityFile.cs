/*
 * Saves and loads one object per file with BinaryFormatter under a fixed data directory. The
 * constructor fixes the full path as directory plus name plus a .txt extension, so the name save
 * gives save.txt there. Write and then Read round-trips the object, and Read resolves types
 * through SaveFileBinder.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Framework.Utility
{
    public class UnityFile
    {
        static readonly string path = "C:/Unity/CGS/Data/";

        string filePath;

        string fileType;

        public UnityFile (string fileName)
        {
            this.fileType = "txt";

            filePath = path + fileName + "." + fileType;
        }

        public static string GetPath ()
        {
            return path;
        }

        public string GetFilePath ()
        {
            return filePath;
        }

        public void Write (object data)
        {
            // Create truncates, so a shorter payload leaves no old bytes from a longer one.
            using (FileStream stream = new FileStream (filePath, FileMode.Create)) {
                BinaryFormatter formatter = new BinaryFormatter ();
                formatter.Serialize (stream, data);
                stream.Flush ();
            }
        }

        public DataType Read<DataType> ()
        {
            DataType data = default(DataType);

            // FileMode.Open throws FileNotFoundException when the file is absent, so callers check
            // Exists first.
            using (FileStream stream = new FileStream (filePath, FileMode.Open)) {
                BinaryFormatter formatter = new BinaryFormatter ();
                formatter.Binder = new SaveFileBinder ();
                data = (DataType)formatter.Deserialize (stream);
                stream.Flush ();
            }

            return data;
        }

        public bool Exists ()
        {
            return File.Exists (filePath);
        }
    }
}
