/*
 * Reads, writes and deletes UTF-8 text files under Application.persistentDataPath. Every exception
 * is caught and logged, and failure is reported through the return value instead of being thrown.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;

public class FileManager
{
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            // File.Create replaces any existing file, so after each write the file holds only the
            // new text.
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            // Callers learn of a failed write only from this false.
            return false;
        }

        return true;
    }

    public static string ReadFile(string FileName)
    {
        string fileName = Application.persistentDataPath + "//" + FileName;

        if (!File.Exists(fileName))
        {
            // A missing file and a read failure both give an empty string, the same as an empty
            // file, so callers cannot tell these cases apart.
            return string.Empty;
        }

        string text = string.Empty;
        try
        {
            using (FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    text = sr.ReadToEnd();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return string.Empty;
        }

        return text;
    }

    public static void DeleteFile(string FileName)
    {
        string fileName = Application.persistentDataPath + "/" + FileName;

        // Deleting a file that does not exist does nothing.
        if(!File.Exists(fileName))
        {
            return;
        }

        try
        {
            File.Delete(fileName);
        }
        catch(Exception e)
        {
            Debug.LogError(e);
        }
    }
}
